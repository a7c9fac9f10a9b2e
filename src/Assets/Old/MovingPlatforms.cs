/*
 * Eases a platform toward a target on each physics step. Each Interact call switches that target
 * between pos1 and the platform's starting position. ResetObj snaps the platform back to its
 * start.
 */
using UnityEngine;

public class MovingPlatforms : MonoBehaviour
{
    public enum state
    {
        moveToPos1, moveToPos2
    }
    public Transform movingPlatform;
    public Transform pos1;

    Vector3 defPos;
    Quaternion defRot;

    public Vector3 newPos;

    public state currentState = state.moveToPos1;

    public float smooth;

    void Start()
    {
        defPos = movingPlatform.transform.position;
        defRot = movingPlatform.transform.rotation;

        newPos = defPos;
    }

    void FixedUpdate()
    {
        // Each step covers the fraction smooth × deltaTime of the remaining gap, so motion slows
        // near the target. For example, smooth 5 at 0.02 s covers 10% per step.
        movingPlatform.position = Vector3.Lerp(movingPlatform.position,
                                           newPos,
                                           smooth * Time.deltaTime);
    }
    void ChangeTarget()
    {
        switch (currentState)
        {
            // The state names the next destination. moveToPos1 sends the platform to pos1 and
            // switches to moveToPos2 for the return trip.
            case state.moveToPos1:
                newPos = pos1.position;
                currentState = state.moveToPos2;
                break;
            case state.moveToPos2:
                newPos = defPos;
                currentState = state.moveToPos1;
                break;
       }
    }
    public void Interact()
    {
        ChangeTarget();
    }
    public void ResetObj()
    {
        newPos = defPos;
        movingPlatform.position = defPos;
        movingPlatform.rotation = defRot;
        currentState = state.moveToPos1;
    }
}
