/*
 * Fills a description panel from an Action: its title, then damage cut to a whole number, mana and
 * stamina costs, turns and chance in percent, one per line.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionDescription : MonoBehaviour {

    public Text titleText;
    public Text figuresText;

    public void initiateDescription(Action action) {
        titleText.text = action.getTitle();
        figuresText.text = string.Format("Damage: {0}\nMana: {1}\nStamina: {2}\nTurns: {3}\nChance: {4}%",
            (int)action.getDamage(), action.getManaCost(), action.getStaminaCost(), action.getTurns(), action.chance);
    }
}
