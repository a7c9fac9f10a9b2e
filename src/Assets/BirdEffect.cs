/*
 * Scatters max_count randomly chosen bird prefabs once at start, each with a random animation
 * speed between 1 and 2 and a random size factor between min_size and max_size.
 */
using System.Collections.Generic;
using UnityEngine;

public class BirdEffect : MonoBehaviour
{
    public float max_size;
    public float min_size;
    public float max_count;
    public List<GameObject> birds;
    void Start()
    {
        for (int i = 0; i < max_count; i++)
        {
            GameObject tmp = Instantiate(birds[Random.Range(0, birds.Count)]);
            tmp.GetComponentInChildren<Animator>().speed = Random.Range(1f, 2f);
            // Positions are uniform in a box centred on this object and sized by its lossy scale,
            // ignoring its rotation; birds needs at least one entry.
            float x = Random.Range(-transform.lossyScale.x / 2, transform.lossyScale.x / 2);
            float y = Random.Range(-transform.lossyScale.y / 2, transform.lossyScale.y / 2);
            float z = Random.Range(-transform.lossyScale.z / 2, transform.lossyScale.z / 2);
            tmp.transform.position = transform.position + new Vector3(x, y, z);
            tmp.transform.localScale *= Random.Range(min_size, max_size);
        }
    }

    void Update()
    {

    }
}
