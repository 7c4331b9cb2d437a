using UnityEngine;

public class ChangeDetect : MonoBehaviour {

	SpriteRenderer SR;
	Color color;

	// Use this for initialization
	void Start () {
		SR = transform.GetComponent<SpriteRenderer>();
		color = SR.color;
		Debug.Log("COLOR:"+color);
	}
	
	// Update is called once per frame
	void LateUpdate () {
	}
}
