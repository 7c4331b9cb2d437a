using UnityEngine;

public class ItemSlot : MonoBehaviour {

	// Use this for initialization
	void Start () {
        inv = GameObject.Find("Inventory").GetComponent<Inventory>();
	}

    public int id;
    public int location; //0 = player, 1 = shop, 2 = magic shop
    private Inventory inv;
}
