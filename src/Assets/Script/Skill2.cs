/*
 * Skill in which the girl NPC carries the player downward while spending fly points. Use places
 * the NPC 4 units behind the player, disables the player's input and gravity, and turns the
 * player. Update then lowers the NPC each frame and pins the player to its hand. When the fly
 * points run out, Update calls ClearSkill, which restores the player and camera and hides this
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
public class Skill2 : MonoBehaviour
{

    // Start is called before the first frame update
    public Text nameUi;
    public Text textUi;

    public GameObject selectButton;
    public Npc1 girlNpc;
    private Player player;

    public GameObject mp_bar;

 
    
    void Start()
    {
 
    }

    void barUpdate()
    {

        // The fraction of fly points left, shown on the slider; OnGUI may call this several times
        // per frame.
        float nMaxHp = girlNpc.currentFlypoint / girlNpc.MaxFlyPoint;

        // HPの値を更新
        mp_bar.GetComponent<Slider>().value = nMaxHp;
        mp_bar.SetActive(true);


    }

    void OnGUI()
    {
        
        barUpdate();


    }

    public void ClearSkill(){
        
        Time.timeScale = 1.0f;
        Debug.Log("clearSkill2");
        if(girlNpc){
            girlNpc.currentFlypoint = 0;
            girlNpc.originPos = girlNpc.transform.position;
             // Clearing girlNpc stops the carrying branch in Update.
             girlNpc.Release(); girlNpc = null;
             ManagerClass.Instance.playerUi.GetComponent<UI>().player.gameObject.GetComponent<Rigidbody>().useGravity = true;
             ManagerClass.Instance.playerUi.GetComponent<UI>().player.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = true;
             ManagerClass.Instance.playerUi.GetComponent<UI>().player.gameObject.GetComponent<RagDollManager>().RagDollTimer(0.01f);
          

            ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().isFixedUpdate =false;
            ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().noDelay = false;
            this.gameObject.SetActive(false);
        }

    }

    public void Use()
    {

        ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().noDelay = true;

        girlNpc = ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc;

        girlNpc.wing_anim.SetBool("standFly5", true);
        player = ManagerClass.Instance.currentGameInfo.currentMap.instance_player;
        // Places the NPC 4 units behind the player, along the player's facing.
        girlNpc.transform.position = player.transform.position - player.transform.forward * 4;




        player.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = false;

        player.gameObject.GetComponent<Rigidbody>().useGravity = false;
        player.gameObject.GetComponent<ThirdPersonUserControl>().Turn(100, girlNpc.transform.position);
        // After Turn, the player is given a half turn about the Y axis.
        player.transform.Rotate(new Vector3(0, 180, 0));

    }
    // Update is called once per frame
    public void Update()
    {


        if (girlNpc)
        {

            // Translate uses the NPC's local axes, so the NPC moves 2 units per second along its
            // own down direction.
            girlNpc.transform.Translate(new Vector3(0, -2 * Time.deltaTime, 0));
            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.position = girlNpc.hand.position;
            ManagerClass.Instance.currentGameInfo.currentMap.instance_player.transform.rotation = girlNpc.hand.rotation;


            // Drains 1 fly point per second; once consumeFlyPoint reports failure, the skill ends.
            if (girlNpc.consumeFlyPoint(1 * Time.deltaTime) == false)
            {
                ClearSkill();
            }

        }

    }
}
