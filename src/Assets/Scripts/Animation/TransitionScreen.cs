/*
 * Runs a full-screen day/night transition overlay. sleep or awaken stores a pending action and
 * fires the animator's turnOn trigger. doNextAction later carries out that action by switching
 * menus, camera lighting and camera position. The overlay is hidden and shown through its
 * CanvasGroup alpha, interactability and raycast blocking, not by deactivating the object.
 */
using UnityEngine;
using UnityEngine.UI;
public class TransitionScreen : MonoBehaviour {
    public Animator animator;
    public GameStatus gameStatus;
    public CanvasGroup canvasGroup;
    public MenuManager menuManager;
    public CameraController MainCameraController;
    public Menu introMenu;
    public Menu initialPositionMenu;
    public Menu emptyMenu;
    public GameObject dayDisplay;
    public Text text;
    public string action;

    /// <summary>
    /// Starts invisible and click-through until a transition is requested.
    /// </summary>
    void Awake () {
        hide();
    }
    public void setAction(string action){
        this.action = action;
    }
    public void doNextAction(){

        // Any action other than sleep or awake, including null, does nothing.
        switch(action){
            case "sleep":
                menuManager.ShowMenu(introMenu);
                introMenu.GetComponent<Transform>().GetComponent<IntroScreen>().setNight();
                MainCameraController.makeNight();
                MainCameraController.moveTo("intro");
                this.animator.SetTrigger("turnOff");
                break;
            case "awake":
                menuManager.ShowMenu(emptyMenu);
                MainCameraController.makeDay();
                MainCameraController.moveTo("initial");
                resetObject();
                dayDisplay.SetActive(true);
                this.hide();
                break;
        }
    }

    public void showDay(){
        this.gameObject.SetActive(true);
        this.animator.SetBool("isOn",true);
    }
    public void sleep () {
        reActivate();
        action = "sleep";
        this.animator.SetTrigger("turnOn");
    }
    public void awaken () {
        reActivate();
        action = "awake";
        this.animator.SetTrigger("turnOn");
    }
    /// <summary>
    /// With raycasts unblocked and interaction off, clicks pass through the transparent overlay to
    /// the UI below.
    /// </summary>
    public void hide () {
        canvasGroup.alpha          = 0f;
        canvasGroup.interactable   = false;
        canvasGroup.blocksRaycasts = false;
    }
    public void show () {
        reActivate();
        canvasGroup.alpha          = 1f;
        canvasGroup.interactable   = true;
        canvasGroup.blocksRaycasts = true;
        this.animator.SetTrigger("turnOff");
    }
    /// <summary>
    /// Disabling and then re-enabling the Animator restarts it, so the next trigger plays from its
    /// default state.
    /// </summary>
    private void reActivate(){
        animator.enabled = false;
        animator.enabled = true;
    }
    /// <summary>
    /// Toggling the object off and on fires OnDisable and OnEnable on its components, resetting
    /// them before the overlay hides.
    /// </summary>
    private void resetObject () {
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
    }
}
