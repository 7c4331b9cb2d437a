/*
 * Shows a grid of trophy slots, one for each child of this panel. Each slot gets its trophy's
 * unlocked sprite or an empty placeholder, taken from the static trophy list. Choosing a slot
 * opens a description view. Slot transforms are cached in Awake, repopulated each time the panel
 * is enabled, and the stats line is rewritten every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TrophyPanel : MonoBehaviour {
    public GameStatus gameStatus;
    public Sprite trophySprite,emptyTrophy;
    public GameObject backButtonObject,trophyDescriptionObject;
    public Text trophyTitle;
    public Image trophyIcon;
    public Text trophyDescription;
	private Sprite[] trophySprites;
    private  Transform[] trophySlots;
    private Transform transform;
    public Text statsText;
    private int childCount;
    /// <summary>
    /// Every direct child is treated as a slot and must carry TrophySlot, Image and Button
    /// components.
    /// </summary>
    void Awake () {
		if(trophySprites==null){
			trophySprites = gameStatus.getTrophySprites();
		}
        transform = GetComponent<Transform>();
        childCount = transform.childCount;


		
        Debug.Log("Panel childcound :"+childCount);
        trophySlots = new Transform[childCount];
        for(int i=0;i<childCount;i++){
            trophySlots[i]=transform.GetChild(i);
        }
	}
    
    void OnEnable () {
        populateTrophies();
	}

    void Update () {
        statsText.text      = Trophy.getGameStats();
	}

    void populateTrophies () {
        for(int i=0;i<childCount;i++){
            Transform trophySlot        = trophySlots[i];
            trophySlot.GetComponent<TrophySlot>().slotId      = i;
            // Slots beyond the trophy count show the empty sprite. A locked trophy shows it too
            // but remains selectable.
            if(i < GameStatus.trophyList.Count){
                if(GameStatus.trophyList[i].getIsUnlocked()){
                    trophySlot.GetComponent<Image>().sprite       = trophySprites[GameStatus.trophyList[i].getSpriteId()];
                }else{
                    trophySlot.GetComponent<Image>().sprite       = emptyTrophy;
                }
                trophySlot.GetComponent<Button>().interactable    = true;
            }else{
                trophySlot.GetComponent<Image>().sprite           = emptyTrophy;
            }
        }
    }
    public void showTrophyDescription(TrophySlot trophySlot){
        // The slot id indexes the trophy list, so only slots within the list count are valid here.
        // The icon is copied from the slot, so a locked trophy shows the placeholder.
        int id                  = trophySlot.slotId;
        trophyTitle.text        = GameStatus.trophyList[id].getTitle();
        trophyIcon.sprite       = trophySlot.GetComponent<Image>().sprite;
        trophyDescription.text  = GameStatus.trophyList[id].getDescription();
        backButtonObject.SetActive(false);
        trophyDescriptionObject.SetActive(true);
        GameStatus.playClick();
    }
    /// <summary>
    /// Brings back the back button, hidden while the description was open.
    /// </summary>
    public void hideTrophyDescription(){
        backButtonObject.SetActive(true);
        trophyDescriptionObject.SetActive(false);
        GameStatus.playClick();
    }
}
