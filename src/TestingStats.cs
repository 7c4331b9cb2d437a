/*
 * Each frame rewrites text with a block of combat stats read from gameStatus, taken from the
 * player's fields when isPlayer is true and from gameStatus.currentEnemy otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestingStats : MonoBehaviour {

    //stat testing during battles
    public GameStatus gameStatus;

    public Text text;
    public bool isPlayer = true;

	// Update is called once per frame
	public void Update () {
        // Update is public and runs every frame while enabled, so the string is rebuilt each frame
        // even when no stat changed.
        updateText();
        
    }

    private void updateText()
    {
        // The casts truncate fractional values toward zero, so a health of 45.7 shows as 45.
        int hp, mp, sp, atk, armor, ability, miss, evade, crit, bash, bounce;
        if (isPlayer)
        {//if player stats then take stats from player stats
            hp = (int)gameStatus.currentHealth;
            mp = (int)gameStatus.currentMana;
            sp = (int)gameStatus.currentStamina;
            atk = (int)gameStatus.attack;
            armor = (int)gameStatus.armor;
            ability = (int)gameStatus.ability;
            miss = gameStatus.chanceToMiss;
            evade = gameStatus.chanceToEvade;
            crit = gameStatus.chanceToCrit;
            bash = gameStatus.chanceToStun;
            bounce = gameStatus.chanceToBounce;
        }
        else
        { //else if ennemystats then take stats from ennemy

            // This branch needs gameStatus.currentEnemy to be set.
            hp = (int)gameStatus.currentEnemy.currentHP;
            mp = (int)gameStatus.currentEnemy.currentMP;
            sp = (int)gameStatus.currentEnemy.currentSP;
            atk = (int)gameStatus.currentEnemy.attack;
            armor = (int)gameStatus.currentEnemy.armor;
            ability = gameStatus.currentEnemy.ability;
            miss = gameStatus.currentEnemy.chanceToMiss;
            evade = gameStatus.currentEnemy.chanceToEvade;
            crit = gameStatus.currentEnemy.chanceToCrit;
            bash = gameStatus.currentEnemy.chanceToStun;
            bounce = gameStatus.currentEnemy.chanceToBounce;
        }

        // Chance values are printed as they are with a percent sign, so a miss chance of 10 reads
        // Miss:10%.
        text.text = string.Format("HP:{0} MP:{1} SP:{2}\nATK:{3} DEF:{4} AB:{5}\nMiss:{6}%\nEvade:{7}%\nCrit:{8}%\nBash:{9}%\nBounce:{10}%\n", hp, mp, sp, atk, armor, ability, miss, evade, crit, bash, bounce);
    }
}
