/*
 * Places and aims the camera each frame through follow(), called from LateUpdate or, when
 * isFixedUpdate is set, from FixedUpdate instead. follow() either copies gunCamTr's pose or heads
 * for a point at distance and height from Player. It gets there at once, at a fixed speed, or by
 * easing, then records how fast it moved in acceleration. distance and height change only in Awake
 * and resetHeightAndDist.
 */
using System.Collections;
using UnityEngine;

// The game camera: follows Player (behind and above a character, exactly onto a camera point) and looks at target;
// cinematic moves at CinematicModeCamSpeed, the gun camera takes gunCamTr's place.
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public Transform Player;
    public bool isCinematic;
    public float CinematicModeCamSpeed;
    public bool gunCam;
    public Transform gunCamTr;
    public bool isFixedUpdate;
    public bool noDelay;
    public float acceleration;

    [SerializeField] float def_distance = 5;
    [SerializeField] float def_height = 2.5f;
    [SerializeField] float followSpeed = 5;
    float distance;
    float height;

    void Awake()
    {
        distance = def_distance;
        height = def_height;
    }

    public void startSetCam(Transform tr)
    {
        transform.position = tr.position;
        transform.rotation = tr.rotation;
        acceleration = 0;
    }

    public void resetHeightAndDist()
    {
        // A ThirdPersonCharacter on Player gives the default offsets; any other Player, or none,
        // gives 0 and 0, so the camera sits on Player itself.
        bool character = Player && Player.GetComponent<ThirdPersonCharacter>();
        distance = character ? def_distance : 0;
        height = character ? def_height : 0;
    }

    public void slowmotionOn(float delay, float time)
    {
        StartCoroutine(slowmotion(delay, time));
    }

    IEnumerator slowmotion(float delay, float time)
    {
        yield return new WaitForSecondsRealtime(delay);
        Time.timeScale = 0.05f;
        // While the scale stays 0.05, this scaled wait lasts 2 × time real seconds: with time 1 it
        // waits 0.1 game seconds.
        yield return new WaitForSeconds(time * 0.1f);
        Time.timeScale = 1;
    }

    void FixedUpdate()
    {
        if (isFixedUpdate)
            follow();
    }

    void LateUpdate()
    {
        if (!isFixedUpdate)
            follow();
    }

    void follow()
    {
        if (gunCam && gunCamTr)
        {
            transform.position = gunCamTr.position;
            transform.rotation = gunCamTr.rotation;
            acceleration = 0;
            return;
        }
        if (!Player)
            return;

        Vector3 back = transform.position - Player.position;
        back.y = 0;
        // Keeps the camera's current bearing around Player; when the camera sits almost on Player,
        // as after a zero offset, it falls back to behind Player.
        if (back.magnitude < 0.01f)
            back = -Player.forward;
        Vector3 wanted = Player.position + back.normalized * distance + Vector3.up * height;

        Vector3 before = transform.position;
        if (noDelay)
            transform.position = wanted;
        else if (isCinematic)
            transform.position = Vector3.MoveTowards(transform.position, wanted, CinematicModeCamSpeed * Time.deltaTime);
        else
            transform.position = Vector3.Lerp(transform.position, wanted, followSpeed * Time.deltaTime);

        float moved = Vector3.Distance(before, transform.position);
        // This is a speed rather than an acceleration: 0.1 moved in a 0.02 s frame gives 5.
        acceleration = moved < 0.001f ? 0 : moved / Time.deltaTime;
        if (target)
            transform.LookAt(target.position + (target == Player ? Vector3.up * height : Vector3.zero));
    }
}
