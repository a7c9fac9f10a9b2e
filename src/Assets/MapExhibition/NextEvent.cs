/*
 * Runs a one-shot event when the player is inside this trigger area and a condition holds.
 * OnTriggerEnter shows the shared action prompt above the player when needButton is set, and
 * OnTriggerExit and OnDisable hide it. OnTriggerStay checks on each physics step. Without
 * needButton it fires on the first matching player state. With needButton it fires on a Fire1
 * release. StartEvent can reset stamina and run the camera, then hides the prompt and deactivates
 * this GameObject, which stops further trigger callbacks.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class NextEvent : MonoBehaviour
{
    [Header("true 면 버튼누를시 액션")]
    public bool needButton;
    [Header("시작시 스테미너 모두 소모")]
    public bool needConsumeStamina;
    [Header("해당되는 시네머신 카메라")]
    public CamMoveInfo startCamera;
    [Header("점프시 넘어가기")]
    public bool needJump;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void StartEvent()
    {
        // Stamina is set to a fixed 20 rather than reduced, whatever its current value.
        if (needConsumeStamina)
        {
            ManagerClass.Instance.currentGameInfo.currentMap
                .instance_player.current_stamina = 20f;
        }
        
            if (startCamera)
            {
                startCamera.RunCam();
            }
        ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(false);
        // Deactivating the object ends this area's trigger callbacks and, through OnDisable, hides
        // the prompt again.
        gameObject.SetActive(false);
    }
    private void OnTriggerEnter(Collider other)
    {
        //에리어 등장시 버튼 나옴
        if (other.tag == "Player")
        {
            if (needButton)
            {
                ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(true);
                // The prompt goes 3.5 units above the entering player, not above this area.
                ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.transform.position
               = other.transform.position + new Vector3(0, 3.5f, 0);
                ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.GetComponent<TextMesh>().text
               = "?";
            }
            
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(false);
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            
            // The checks run in order, and the first match fires the event. When an earlier state
            // matches, later branches are skipped, including the NPC release.
            if (!needButton)
            {
                if (ManagerClass.Instance.currentGameInfo.currentMap
                    .instance_player.GetComponent<Animator>()
                    .GetCurrentAnimatorStateInfo(0).IsName("GroundedNonbattle"))
                {
                    StartEvent();
                }
            //아이템 무기만 들었을시
                else if (ManagerClass.Instance.playerUi
                    .GetComponent<UI>()
                    .SkillUi.GetComponent<SkillMenu>()
                    .skill2.gameObject.activeSelf)
                {
                    StartEvent();
                }
                //일반무기 무기만 들었을시
                else if (ManagerClass.Instance.playerUi
                    .GetComponent<UI>()
                    .SkillUi.GetComponent<SkillMenu>()
                    .skill3.gameObject.activeSelf)
                {
                    StartEvent();
                }
                //잡력중일시
                else if (ManagerClass.Instance.currentGameInfo.currentMap.instance_player
                    .m_Animator.GetCurrentAnimatorStateInfo(0)
                    .IsName("GroundedHold")
                    )
                {
                    // In the GroundedHold state, the held girl NPC is released before the event
                    // starts.
                    ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc
                        .Release();
                    StartEvent();
                }
                //마지막에 점프하기 도전시
                else if (needJump)
                {
                    StartEvent();
                }
            }
            else if (ManagerClass.Instance.GetFixedButtonUp("Fire1"))
            {
                // If the player carries a sub-weapon item, the event fires only once that item's
                // object is inactive. With no item, the release alone is enough.
                if (other.GetComponent<Player>().current_subWeapon_item != null)
                {
                    //활은 쏘여야 넘어감
                    if (!other.GetComponent<Player>()
                        .current_subWeapon_item.gameObject.activeSelf)
                    {
                        StartEvent();
                    }
                }
                else
                {
                    StartEvent();
                }
            }
        }
    }
    private void OnDisable()
    {
        // Instance is checked because OnDisable also runs during teardown, when ManagerClass may
        // already be gone.
        if (ManagerClass.Instance != null)
        {
            ManagerClass.Instance.playerUi.GetComponent<UI>().action_ui.SetActive(false);
        }
    }
}
