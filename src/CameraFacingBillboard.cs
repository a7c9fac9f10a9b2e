/*
 * Turns the object to face a camera every frame, in edit mode as well as play mode. If no camera
 * is assigned, it uses the main camera.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraFacingBillboard : MonoBehaviour
{

    public Camera referenceCamera;
    public bool reverseFace = false;
    public enum Axis { up, down, left, right, forward, back };
    public Axis axis = Axis.up;

    public Vector3 GetAxis(Axis refAxis)
    {
        switch (refAxis)
        {
            case Axis.down:
                return Vector3.down;
            case Axis.forward:
                return Vector3.forward;
            case Axis.back:
                return Vector3.back;
            case Axis.left:
                return Vector3.left;
            case Axis.right:
                return Vector3.right;
        }

        //default is Vector3.up
        return Vector3.up;
    }

    void Awake()
    {
        if (!referenceCamera)
            referenceCamera = Camera.main;
    }

    void Update()
    {
        // Looking at a point one unit along the camera's back vector makes the object's forward
        // the opposite of the camera's; reverseFace flips that, and the chosen axis in camera
        // space sets its up.
        Vector3 targetPos = transform.position + referenceCamera.transform.rotation * (reverseFace ? Vector3.forward : Vector3.back);
        Vector3 targetOrientation = referenceCamera.transform.rotation * GetAxis(axis);

        transform.LookAt(targetPos, targetOrientation);
    }
}
