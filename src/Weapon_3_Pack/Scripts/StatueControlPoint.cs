using UnityEngine;

public class StatueControlPoint : MonoBehaviour
{
    public MainStatue mainStatue;
    public ParticleSystem Effect;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each hit spawns Effect at this point, then passes one deduction on to mainStatue.
    /// </summary>
    public void DeductPoints(Weapon w)
    {
        ParticleSystem pa = GameObject.Instantiate<ParticleSystem>(Effect);
        pa.transform.position = transform.position;
        pa.GetComponent<MyParticle>().play_end_destory = true;
        mainStatue.DeductPoints();
    }
}
