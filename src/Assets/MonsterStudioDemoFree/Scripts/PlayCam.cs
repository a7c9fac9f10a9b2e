using UnityEngine;

/// <summary>
/// Holds a camera position, target and move speed; Start and Update do nothing.
/// </summary>
public class PlayCam : MonoBehaviour
{
    public Transform camPos, camTarget;

    public float camMoveSpeed = 10f;

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame

    private void Update()
    {
    }
}
