using UnityEngine;

public class NoNavMeshAgentAiCharacterControl : MonoBehaviour
{

    public Vector3 target;
    public ThirdPersonCharacter character;
    public float stoppingDistance;
    public float speed;
    public bool control;
    void Start()
    {
        character = GetComponent<ThirdPersonCharacter>();
    }
    void Update()
    {
       if( control)
        { 
        
        
        // Inside stoppingDistance a zero move is sent every frame, so the character stops instead
        // of keeping its last motion.
        if (Vector3.Distance(transform.position, target) < stoppingDistance)
        {
            character.Move(Vector3.zero, false, false);
        }
        else
        {

            var move = target - transform.position;

            // Normalizing first means speed alone sets the move length. For example, speed 1 gives
            // a unit-length move.
            character.Move(Vector3.Normalize(move) * speed, false, false);
        }
            }
    }
    public void Turn(int speed, Vector3 target)
    {
        var targetDir = target - transform.position;

        // The step size is equal to speed times frame time.
        float singleStep = speed * Time.deltaTime;

        // Rotate the forward vector towards the target direction by one step
        Vector3 newDir = Vector3.RotateTowards(transform.forward, -targetDir, singleStep, 0.0f);

        // Calculate a rotation a step closer to the target and applies rotation to this object
        Quaternion finalDir = Quaternion.LookRotation(newDir);
        // Only the yaw of the new direction is applied. Pitch and roll stay as they were.
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, finalDir.eulerAngles.y, transform.eulerAngles.z);

        
    }
}
