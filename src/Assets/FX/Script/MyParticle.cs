/*
 * Destroys its own GameObject once the attached ParticleSystem stops playing, but only when
 * play_end_destory is set.
 */
using UnityEngine;

public class MyParticle : MonoBehaviour
{
    ParticleSystem ps;
    [Header("true 면 재생후 파괴")]
    public bool play_end_destory;
    bool destory;
    // Start is called before the first frame update
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void FixedUpdate()
    {
        if(play_end_destory==true&&ps.isPlaying == false&&destory==false)
        {
            // The destory flag keeps Destroy from being requested again on later physics steps
            // before the object is removed.
            destory = true;
            Destroy(gameObject);
        }
    }
}
