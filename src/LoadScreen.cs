using UnityEngine;
using UnityEngine.UI;

public class LoadScreen : MonoBehaviour {
    /*
    *   This script does a few simple tasks:
    *   It will display random quotes about battle strategy or any other art of war related quotes
    *   It also provides the functionality of loading a new scene by sending a call to GameStatus
    *   Some scenes use LoadScreen.cs such as Gladiators Scene and Dungeon Scene
    */
    public GameStatus gameStatus;
    public Text quoteText;
    public Slider loadingSlider;
    public string sceneToLoad;
    private float timeStarted;
    private float timeToWait = 0.25f;
    private bool isStarted;
    private string[] quotes;
    public GameObject QuoteObject;
    public GameObject GladiatorSpecsObject;
    public bool isPalace;
    public bool isExiting;

    /// <summary>
    /// Calling this again restarts the quarter second wait and picks a new quote; the actual scene
    /// change happens later, in Update.
    /// </summary>
    public void loadScene() {
        isStarted = true;
        timeStarted = Time.time;
        quotes = new string[9]; //this string will contain quotes about war and gameplay tips such as:
        quotes[0] = "\"The urge to save humanity is almost always a false front for the urge to rule.\"";
        quotes[1] = "\"The greatest victory is that which requires no battle.\"";
        quotes[2] = "\"The supreme art of war is to subdue the enemy without fighting.\"";
        quotes[3] = "\"Only the dead have seen the end of war.\"";
        quotes[4] = "\"Fight on an empty stomach and you will have a bad time.\""; //Haha, funny saying, you gotta eat before battle or you will have a bad time.
        quotes[5] = "\"Weapons and armors are prone to breakage.\""; //All Equipment can become broken and must be replaced or repaired
        quotes[6] = "\"Throwing items costs 5 stamina.\"";
        quotes[7] = "\"Wearing or using an item in battle will identify it.\"";
        quotes[8] = "\"Equipable items can also be thrown.\"";
        // Random.Range with int arguments excludes the upper bound, so with 9 quotes the index
        // runs from 0 to 8 and is always valid.
        quoteText.text = quotes[Random.Range(0, quotes.Length)]; //pick a randome quote to display
        quoteText.enabled = true;
    }

    /// <summary>
    /// Runs on wake, so the wait starts as soon as this object is active; sceneToLoad only has to
    /// be set before the wait ends.
    /// </summary>
    private void Awake() {
        loadingSlider.value = 0f;
        loadScene();
    }

    public void setScene(string sceneName) { //sets the scene to instantiate upon load screen call a screen method such as you can find in Button.cs
        sceneToLoad = sceneName;
    }
    public void resetGame() { //Resets the game and sends the player back to the beginning
        gameStatus.setRestartGame();
        // Overrides any scene set earlier through setScene.
        sceneToLoad = "Gladiators";
        loadScene();
    }
    public void switchToQuote() { //hides the gladiator specs and shows the quote
        GladiatorSpecsObject.SetActive(false);
        QuoteObject.SetActive(true);
    }
    // Update is called once per frame
    void Update () {
        if (isStarted) {
            float timeElapsed = Time.time - timeStarted;
            // For example, started at Time.time 10.0, the load fires on the first frame at or
            // after 10.25.
            if (timeElapsed >= timeToWait) { //This loadScreen should only last a quarter of a second
                // Cleared before the call so GameStatus.LoadScene runs once per loadScene call.
                isStarted = false;
                gameStatus.LoadScene(sceneToLoad, loadingSlider); //send call to game status to load a screen and update its status
            }
        }
    }
}
