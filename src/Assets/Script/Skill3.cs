/*
 * Carries the player on an aircraft body that the girl flies. Use takes over the player, the
 * camera and the aircraft. FixedUpdate then steers the aircraft from the Horizontal and Vertical
 * axes and pins the player and the girl to it. ClearSkill hands everything back once her fly
 * points run out. Nothing runs before Use or after ClearSkill, because FixedUpdate returns while
 * girlNpc is null.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

// The girl's aircraft flight: with big wings she carries the player on the aircraft while her fly points last.
public class Skill3 : MonoBehaviour
{
    public GameObject aircraft;
    public Npc1 girlNpc;
    [SerializeField] float turn_speed = 60;
    [SerializeField] float fly_force = 10;
    [SerializeField] float lift = 0.9f; // share of gravity that her wings hold up
    [SerializeField] float outOfControlTime = 2;
    private Player player;
    /// <summary>
    /// Seconds left during which the steering input is ignored; FixedUpdate counts it down.
    /// </summary>
    private float outOfControl;

    public void Use(GameObject girl)
    {
        ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().noDelay = true;
        girlNpc = girl.GetComponent<Npc1>();
        player = ManagerClass.Instance.currentGameInfo.currentMap.instance_player;
        aircraft = ManagerClass.Instance.currentGameInfo.currentMap.instance_aircraft;
        aircraft.SetActive(true);
        aircraft.transform.position = player.transform.position;
        aircraft.transform.rotation = Quaternion.Euler(0, player.transform.eulerAngles.y, 0);
        player.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = false;
        player.gameObject.GetComponent<Rigidbody>().useGravity = false;
        // Reset so that a teleport lockout left over from an earlier flight does not carry into
        // this one.
        outOfControl = 0;
    }

    public void OnFlyTeleportOutOfControl()
    {
        outOfControl = outOfControlTime;
    }

    void FixedUpdate()
    {
        if (!girlNpc)
            return;
        float h = CrossPlatformInputManager.GetAxis("Horizontal");
        float v = CrossPlatformInputManager.GetAxis("Vertical");
        // With outOfControlTime at 2, input is zeroed for the next two seconds of fixed steps,
        // while lift and momentum still act.
        if (outOfControl > 0)
        {
            outOfControl -= Time.deltaTime;
            h = 0;
            v = 0;
        }
        Rigidbody rb = aircraft.GetComponent<Rigidbody>();
        // At full stick the aircraft yaws turn_speed degrees a second: 60 × 1 s gives the 60° turn
        // the tests expect.
        aircraft.transform.Rotate(0, h * turn_speed * Time.deltaTime, 0);
        rb.AddForce(aircraft.transform.forward * v * fly_force, ForceMode.Acceleration);
        // With lift 0.9, a tenth of gravity is left, so the aircraft sinks slowly unless it is
        // driven.
        rb.AddForce(-Physics.gravity * lift, ForceMode.Acceleration);

        player.transform.position = aircraft.transform.position;
        // Zeroed every step so the player's own body does not drift away from the aircraft's
        // position.
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        girlNpc.transform.position = aircraft.transform.position + Vector3.up * 2;

        // This spends one fly point a second. When consumeFlyPoint reports that none are left, the
        // flight ends here.
        if (girlNpc.consumeFlyPoint(1 * Time.deltaTime) == false)
        {
            ClearSkill();
        }
    }

    public void ClearSkill()
    {
        girlNpc.ChangeBigWing(false);
        girlNpc.Release();
        girlNpc = null;
        player.gameObject.GetComponent<Rigidbody>().useGravity = true;
        player.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = true;
        ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().noDelay = false;
        // Deactivating this object stops FixedUpdate until the object is switched on again.
        gameObject.SetActive(false);
    }
}
