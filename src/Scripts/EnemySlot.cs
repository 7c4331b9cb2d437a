/*
 * Displays one enemy in a selection list and starts the fight when it is chosen. setUpReference
 * pulls the saved character and enemy data from GameStatus, hands them to a CharacterBuilder, and
 * fills whichever text fields are assigned. A locked regular enemy is hidden behind a placeholder,
 * and startBattle then refuses to proceed unless in test mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemySlot : MonoBehaviour
{
	Transform panelObject;

	public int enemyNumber;
	public GameStatus gameStatus;
	public GameObject flag;
    public CharacterBuilder cb;

    public bool isBoss = false;

    public Text nameText, classText, levelText, lockedText;
	public EnemyEffectsPanel effectPanel;

    SavedCharacterDisplay savedCharacter;
    EnemySlotPanel enemySlotPanel;
    Enemy enemy;
    /// <summary>
    /// Set by setUpReference and checked by startBattle; it is never cleared in this class.
    /// </summary>
    bool isLocked = false;

    int critterArrayIndex;

    public void setUpReference(int enemyNumber, GameStatus gameStatus, EnemySlotPanel enemySlotPanel)
    {
        this.enemyNumber = enemyNumber;
        this.gameStatus = gameStatus;
        this.enemySlotPanel = enemySlotPanel;

        // If no builder is assigned, it is taken from the first child transform. Both branches
        // then give it the same setup.
        if (cb == null)
        {
            savedCharacter = gameStatus.getSavedCharacter(enemyNumber);
            
            cb = GetComponent<Transform>().GetChild(0).GetComponent<CharacterBuilder>();
            cb.setUpReference(gameStatus, savedCharacter, this);
        }
        else
        {
            savedCharacter = gameStatus.getSavedCharacter(enemyNumber);
            cb.setUpReference(gameStatus, savedCharacter, this);
        }

        enemy = gameStatus.getEnemy(enemyNumber);

        if (classText != null)
        {
            classText.text = string.Format("{0}", enemy.enemyClass);
        }
        if(levelText != null)
        {
            levelText.text = string.Format("Lv: {0}", enemy.level);
        }
        if(nameText != null)
        {
            nameText.text = savedCharacter.characterName;
        }

        if (lockedText != null)
        {
                lockedText.text = string.Empty;
        }

        // Only enemy numbers below 30 can lock or get an effect panel, so critter slots, numbered
        // from 30, skip both.
        if (enemyNumber < 30 && savedCharacter != null && savedCharacter.locked)
        {
           
                hideSlot();
                cb.hideEnemy();
                isLocked = true;
        }

        if (enemyNumber < 30 && effectPanel != null)
        {
            effectPanel.setEnemy(enemy, gameStatus);
        }

    }

    public EnemySlotPanel  getEnemySlotPanel()
    {
        return enemySlotPanel;
    }

    /// <summary>
    /// A locked slot plays the error sound; test mode lets the fight start anyway.
    /// </summary>
    public void startBattle()
    {
        if (isLocked)
        {
            GameStatus.playError();
            if (!GameStatus.testMode)
            {
                return;
            }
            
        }
        // The effect images are passed only when an effect panel is assigned; otherwise the loader
        // receives null.
        enemySlotPanel.imageLoader.instantiate(cb.gameObject, enemy, effectPanel != null ? effectPanel.getEffectImages() : null);
        gameStatus.startFightWith(enemyNumber);
        gameStatus.getPlayer().playSound("door");
    }

    public void setCritterIndex(int critterIndex)
    {
        // Only stored here; nothing in this class reads it.
        critterArrayIndex = critterIndex;
    }

    /// <summary>
    /// Hides the flag, clears the name, class and level texts, and puts a placeholder in
    /// lockedText.
    /// </summary>
    public void hideSlot()
    {
        if (flag != null)
        {
            flag.SetActive(false);
        }

        if (classText != null)
        {
                classText.text = string.Empty;
        }

        if (levelText != null)
        {
                levelText.text = string.Empty;
        }

        if (nameText != null)
        {
                nameText.text = string.Empty;
        }

        if (lockedText != null)
        {
            if (!isBoss)
            {
                lockedText.text = "?";
            }
            else
            {
                switch (enemyNumber)
                {
                    case 27:
                        lockedText.text = "- I -";
                        break;
                    case 28:
                        lockedText.text = "- II -";
                        break;
                    case 29:
                        lockedText.text = "- III -";
                        break;
                    default:
                        lockedText.text = "?";
                        break;
                }
            }
        }

    }


}
