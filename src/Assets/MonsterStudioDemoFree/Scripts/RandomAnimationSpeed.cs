using UnityEngine;

public class RandomAnimationSpeed : MonoBehaviour
{
    private Animator anim;

    // Start is called before the first frame update
    private void Start()
    {
        anim = GetComponent<Animator>();
        // Each instance gets its own speed from 0.8 to 1.2, so copies of the same clip drift out
        // of step.
        anim.speed = Random.Range(0.8f, 1.2f);
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
