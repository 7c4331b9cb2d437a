using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TrophyAnimation : MonoBehaviour {
    //script for managing animation of trophies try to animate one by one

    public GameStatus gameStatus;

    public Image trophyImage;
    public Text trophyText;

    private Sprite[] trophySprites; // respective sprite


    private List<Trophy> trophyList, trophiesToAnimateList;// respective trophy lists
    private int[] trophiesToAnimate;
    private int count;

    private bool isReady;

    public bool isAnimating;
    private bool isActive;
	// Use this for initialization
	void Awake () {
        gameObject.SetActive(false);

        if (!isReady)
        {
            gameStatus.setTrophyAnimation(this);
        }

    }
    public void prepareTrophiesToAnimate()
    { // prepare trophies to be animated
        if (isReady)
        {// return if ready
            return;
        }
        trophiesToAnimateList = new List<Trophy>(); // initialize list

        if (trophySprites == null)
        {// take references if the references are not taken
            trophySprites = gameStatus.getTrophySprites();  
        }
        if (trophyList == null)
        {// take reference if test is nto taken
            trophyList = GameStatus.trophyList; 
        }

        isAnimating = false; //boolean by default is false
        for (int i = 0; i < trophyList.Count; i++)
        {
            if (trophyList[i].isToAnimate())
            { // if the trophy on position i is to be animated then add it to the respective lists
                trophiesToAnimateList.Add(trophyList[i]);
                if (!isAnimating)
                { // set animating flag on the first trophy to be animated
                    isAnimating = true;
                }
            }
        }
        isReady = true;
    }

    public void animateTrophies()
    {// animate the trophy using the utility function inside of the trophy class
        if (trophiesToAnimateList.Count > 0)
        { //if there are trophies to be animated switchoffcontroller sprite to the achievment earned
            trophyText.text = trophiesToAnimateList[0].getTitle();
            trophyImage.sprite = trophySprites[trophiesToAnimateList[0].getSpriteId()];
            trophiesToAnimateList[0].animate();

            GameStatus.playWoosh();
            trophiesToAnimateList.RemoveAt(0); // remove the trophy just animated
            gameObject.SetActive(true); // start animating update once activated
        }
        else
        {// finished the list of trophies to be animated
            isAnimating = false;
        }
    }

    public void update()
    {// if the list is not empty and the object is not set active yet then start animating, alteratively turn off animation due to being done
        if (isAnimating && !isActive)
        {//called from game status
            animateTrophies();
        }
    }
    public void initiateTrophyAnimation(int[] trophiesToAnimate) {
        this.trophiesToAnimate = trophiesToAnimate;
    }
    public void showTrophy() {
        gameObject.SetActive(true);
    }
    void OnEnable()
    {
        isActive = true;
    }
    void OnDisable() {
        isActive = false;
    }
    private void prepateTrophyToAnimate()
    {

    }
    public void hideTrophy() {
        gameObject.SetActive(false);
    }
}
