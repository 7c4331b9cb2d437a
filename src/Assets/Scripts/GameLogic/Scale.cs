/*
 * On start, resets the referenced object's local scale to one.
 */
using UnityEngine;

public class Scale : MonoBehaviour {
    public GameObject current;

    void Start () {
        current.transform.localScale = new Vector3(1, 1, 1);
    }
	
}
