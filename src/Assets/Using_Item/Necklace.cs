/*
 * Drives the effects of an item tied to the girl NPC's mp. While that mp is above 10, Update turns
 * on the teleport-ready effect and a ready sound placed at this object. Otherwise it turns both
 * off. TeleportEffectOn restarts an eight-second teleport effect and cancels any earlier run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Necklace : MonoBehaviour
{
    public GameObject retry_effect;
    public GameObject teleport_ready_effect;
    public GameObject teleport_effect;

    [Header("리트라이 시작 회전")]
    public Transform retryCamTr;

    Coroutine teleportEffectRoutine;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void RetryEffect()
    {
        retry_effect.SetActive(true);
        teleport_ready_effect.SetActive(true);
    }
    public void TeleportReadyEffect(bool on)
    {
        // The effect is toggled only on a change, so repeated calls with the same value do
        // nothing.
        if(teleport_ready_effect.activeSelf != on)
        {
            teleport_ready_effect.SetActive(on);
            Debug.Log("tre");
        }
    }
    public void TeleportEffectOn()
    {
        if (teleportEffectRoutine != null)
        {
            // Stopping the earlier coroutine keeps its pending deactivation from cutting a newer
            // effect short.
            StopCoroutine(teleportEffectRoutine);
        }
        teleportEffectRoutine = StartCoroutine(TeleportEffect());
    }
    IEnumerator TeleportEffect()
    {
        // Switching the effect off and then on restarts it even if it was still active.
        teleport_effect.SetActive(false);
        teleport_effect.SetActive(true);
        yield return new WaitForSeconds(8f);
        teleport_effect.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        if (ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc != null) {

            // Update sets the ready effect every frame, so whenever a girl NPC exists it overrides
            // RetryEffect and TeleportReadyEffect.
            if (ManagerClass.Instance.currentGameInfo.currentMap.instance_girlNpc.current_mp>10f)
            {
                teleport_ready_effect.SetActive(true);
                ManagerClass.Instance.playerUi.GetComponent<UI>().necklaceReadySound.transform.position
               = transform.position;
                // Play is called only when the sound is not already playing, so the sound is not
                // restarted every frame.
                if(ManagerClass.Instance.playerUi.GetComponent<UI>().necklaceReadySound.isPlaying == false)
                {
                    ManagerClass.Instance.playerUi.GetComponent<UI>().necklaceReadySound.Play();
                }
            }
            else
            {
                teleport_ready_effect.SetActive(false);
                ManagerClass.Instance.playerUi.GetComponent<UI>().necklaceReadySound.Stop();
            }
            
        }
    }
}
