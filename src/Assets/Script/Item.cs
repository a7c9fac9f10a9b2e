/*
 * Describes an inventory item: display data, stack count, points, required items and a prefab to
 * spawn when the item is dropped.
 */
using UnityEngine;

public class Item : MonoBehaviour {
    public GameObject prefab;
    public string name;
    public string info;
    public Sprite image;
    public int count = 1;
    public int point;
    public GameObject player;
    public Item[] requiresItems;
    public GameObject dropItem;

    public Item(string name) {
        this.name = name;
    }

    public Item() {

    }

    /// <summary>
    /// Copies prefab, name, image, count, point and player; info, requiresItems and dropItem keep
    /// their defaults.
    /// </summary>
    public Item(Item item)
    {
        this.prefab = item.prefab;
        this.name = item.name;
        this.image = item.image;
        this.count = item.count;
        this.point = item.point;
        this.player = item.player;
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void setImage(Sprite image)
    {
        this.image = image;
    }

    public void DropItem(Transform tr) {
        // Spawns a new dropItem instance at tr's position; tr's rotation is not applied.
        GameObject gameObject = Instantiate(dropItem);
        gameObject.transform.position = tr.position;
    }
}
