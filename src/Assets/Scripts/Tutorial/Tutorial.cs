/*
 * Pages through its child objects as tutorial screens, keeping one active at a time, and exits
 * through the back button after the last one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {
    private GameObject[] childObject;
    private int currentScreen;
    private int childCount;
    public Button backButton;
    void Awake () {
        childCount = this.gameObject.GetComponent<Transform>().childCount;
        childObject = new GameObject[childCount];
        for(int i=0;i<childCount;i++){
            childObject[i] = this.transform.GetChild(i).gameObject;
            childObject[i].SetActive(false);
        }
        // currentScreen is still zero here, so the first child shows, and at least one child is
        // needed.
        childObject[currentScreen].SetActive(true);
        this.gameObject.SetActive(true);
    }
    public void goToNext(){
        this.gameObject.SetActive(false);

        this.gameObject.transform.localScale = new Vector3 (1f,1f,1f);
        childObject[currentScreen].SetActive(false);
        currentScreen+=1;
        // With three pages, leaving page 2 makes currentScreen 3, equal to childCount. The back
        // button fires and the index wraps to 0, with the tutorial left inactive.
        if(currentScreen == childCount){
            backButton.onClick.Invoke();
            currentScreen = 0;
            return;
        }
        GameStatus.playBubbleSound();

        childObject[currentScreen].SetActive(true);
        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides every page and shows the first one again, without changing the tutorial's own active
    /// state.
    /// </summary>
    public void reset(){
        for(int i=0;i<childCount;i++){
            childObject[i].SetActive(false);
        }
        currentScreen = 0;
        childObject[currentScreen].SetActive(true);
        
    }
}
