/*
 * Each time the bubble is enabled, it shows a random greeting and plays a sound. Which greeting
 * list is used depends on the flags, and isTrainer is checked before isMagic.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBubble : MonoBehaviour {
    public Text greetText;
    public bool isTrainer;
    public bool isMagic;
    void OnEnable () {
        greetText.text = getText();
        GameStatus.playMiss();
    }
    public void hide(){
        this.gameObject.SetActive(false);
    }
    public void playBubbleSound() {
        GameStatus.playBubbleSound();
    }
    private string getText () {
        string [] greetings;
        if(isTrainer) {
            greetings = new string [] { "Hit that!", "Show me what you've got!", "Come on!" };
        }else if(isMagic) {
            greetings = new string [] { "Hello!", "O it's you!", "You're my favorite customer.", "The other shop keeper is a crook." };
        }else {
            greetings = new string [] { "Hey there!", "You again!", "You're my favorite customer.", "O hai Johnny I didn't know it was you.", "The other shop keeper is a crook." };
        }
        // The integer Random.Range excludes its upper bound, so the three trainer lines give
        // indices 0 to 2.
        return greetings[Random.Range(0, greetings.Length)];
    }
}
