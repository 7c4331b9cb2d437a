/*
 * Drives one action button: a press held for 0.2 seconds of accumulated update time spawns a
 * description popup under the button, and releasing the pointer destroys it. The owner calls
 * update each frame, and a reported change reruns refresh, which enables or greys out the button
 * from the frozen, passive and lock flags and the action's stamina and mana costs. initiate must
 * run before refresh reaches the cost check, since it is the only place action and isPassive are
 * set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public GameObject descriptionPrefab;
    public GameStatus gameStatus;
    public int id;
    public Image iconImage;
    public Button button;

    private GameObject descriptionObject;

    private float timePressed;
    private bool isPressed;
    private Action action;

    private bool isPassive, isLocked;

    public void OnPointerDown(PointerEventData eventData) {

        isPressed = true;
        timePressed = 0;

    }

    public void update(float deltaTime, bool changeOccured) {

        if (isPressed) {
            timePressed += deltaTime;
            // isPressed is cleared here so each press spawns at most one popup.
            if (timePressed >= 0.2f) {
                isPressed = false;
                descriptionObject = Instantiate(descriptionPrefab);
                Transform descriptionTransform = descriptionObject.GetComponent<Transform>();
                descriptionTransform.GetComponent<ActionDescription>().initiateDescription(gameStatus.getActionByID(id));

                descriptionTransform.SetParent(transform);
                descriptionTransform.position = transform.position;
                descriptionTransform.localScale = new Vector3(1, 1, 1);
                
            }
        }

        if (changeOccured) {
            refresh();
        }

    }

    public void initiate(int id, GameStatus gameStatus) {
        this.id = id;
        this.gameStatus = gameStatus;
        action = gameStatus.getActionByID(id);
        // A category of -1 marks the action as passive, and refresh then always disables it.
        isPassive = (action.category == -1);
    }

    public void OnPointerUp(PointerEventData eventData) {
 
        isPressed = false;
        Destroy(descriptionObject);

    }

    public void click() {
        gameStatus.doAction(id, this);
    }

    public void setLock() {
        disable();
        isLocked = true;
        refresh();
    }
    public void unlock() {
        enable();
        isLocked = false;
        refresh();
    }

    public void refresh() {
        // id 3 skips both the frozen check and the cost check; while locked, refresh leaves the
        // state setLock gave.
        if (gameStatus.getIsFrozen() && id != 3) {
            disable();
        } else if (isPassive) {
            disable();
        } else if (!isLocked && id != 3) { //Defining an action as unavailable
            
            // The cast truncates, so 4.9 stamina counts as 4 and a cost of 5 disables the button.
            int currentStamina = (int) gameStatus.currentStamina;
            int currentMana = (int) gameStatus.currentMana;

            if (action.getStaminaCost() > currentStamina || action.getManaCost() > currentMana) {
                disable();
            } else {
                enable();
            }
        }
    }

    private void disable() {
        // Once disabled, button.enabled is false, so IsActive returns false and repeated calls
        // return early; enable relies on the same test in reverse.
        if (!button.IsActive()) {
            return;
        }
        iconImage.color = new Color(0.4f, 0.4f, 0.4f);
        button.enabled = false;
    }
    private void enable() {
        if (button.IsActive()) {
            return;
        }
        iconImage.color = new Color(1, 1, 1);
        button.enabled = true;
    }

    public void setPassive() {
        button.enabled = false;
    }
}
