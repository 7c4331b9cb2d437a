/*
 * Drives one numbered page button in the shop; its first child is shown only while isOn. initiate
 * should run before Start, which reads id and isOn to set the label and hide the child.
 */
using UnityEngine;
using UnityEngine.UI;
public class PageIndicator : MonoBehaviour 
{
	GameObject childObj;
	Shop shop;

	public int id;
	public bool isOn;

	private Text pageNumber;

	void Start () 
	{
		childObj = transform.GetChild(0).gameObject;
		pageNumber = childObj.transform.GetChild (0).GetComponent<Text> ();
		// id is zero-based, so id 0 shows "1".
		pageNumber.text = "" + (id + 1);
		pageNumber.raycastTarget = false;
		if(!isOn)
			childObj.SetActive (false);
	}

	public void initiate(Shop shop,int id,bool isOn)
	{
		this.shop = shop;
		this.id = id;
		this.isOn = isOn;
	}
	public void activate()
	{
		isOn = true;
		childObj.SetActive (true);
	}

	public void deActivate()
	{
		isOn = false;
		childObj.SetActive (false);
	}

	public void goToPage()
	{
		shop.goToPage (id);
	}
}
