/*
 * Shows one boss with its line of dialog: initiate hides all five boss objects through closeAll,
 * then activates the one picked by id and writes its text to dialogText.
 */
using UnityEngine ;
using UnityEngine.UI;
using System;

public class BossScreen : MonoBehaviour {
	public GameObject boss1;
	public GameObject boss2;
	public GameObject boss3a;
	public GameObject boss3b;
	public GameObject boss4;
	public MenuManager menuManager;
	public Text dialogText;

	public void initiate(int id){
		string dialog = string.Empty;
		closeAll();
		switch(id){
			case 0:
				// Integer Range excludes its upper bound, so this returns 0 or 1, choosing evenly
				// between the two taunts.
				switch(UnityEngine.Random.Range(0,2)){
					case 0:
						dialog = "Puny little thing, prepare to die!";
						break;
					case 1:
						dialog = "After hundreds of battles, this is what I must fight!";
						break;
				}
				boss1.SetActive(true);
				break;
			case 1:
				dialog = "Mere mortal, prepare to shuffle off this mortal coil!";
				boss2.SetActive(true);
				break;
			case 2:
				dialog = "Another one... Very well, let it be done.";
				boss3a.SetActive(true);
				break;
			case 3:
				dialog = "PREPARE TO DIE GLADIATOR!";
				boss3b.SetActive(true);
				break;
			case 4:
				dialog = "...\nIt looks like you made it.";
				boss4.SetActive(true);
				break;
		}

		// An id outside 0 to 4 matches no case, which leaves every boss hidden and the text set to
		// empty.
		dialogText.text = dialog;
	}

	private void closeAll(){
		if(boss1.activeSelf){
			boss1.SetActive(false);
		}
		if(boss2.activeSelf){
			boss2.SetActive(false);
		}
		if(boss3a.activeSelf){
			boss3a.SetActive(false);
		}
		if(boss3b.activeSelf){
			boss3b.SetActive(false);
		}
		if(boss4.activeSelf){
			boss4.SetActive(false);
		}
	}
}
