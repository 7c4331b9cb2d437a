/*
 * Shows an enemy's extra action icons on this panel's child Images. Awake caches one Image per
 * child. setEnemy then fills icons from the enemy's availableAction entries, turns them on, and
 * shows the panel only when the enemy's character is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyEffectsPanel : MonoBehaviour {

    Image[] actionImages;
    Transform transform;
    GameStatus gameStatus;
    Enemy enemy;
    Sprite[] actionSprites;

    int imageCount;
    int[] enemyActions;

    void Awake()
    {
        transform = GetComponent<Transform>();
        int actionCount = GetComponent<Transform>().childCount;
        actionImages = new Image[actionCount];

        for(int i = 0; i < actionCount; i++)
        {
            actionImages[i] = transform.GetChild(i).GetComponent<Image>();
        }

    }

    public void setEnemy(Enemy enemy, GameStatus gameStatus)
    {
        this.enemy = enemy;
        this.gameStatus = gameStatus;

        actionSprites = gameStatus.getActionSpriteList();
        enemyActions = enemy.availableAction;
        
        // Only entries after index 3 that are not -1 are shown, packed from the first image. For
        // example, {2,-1,0,1,5,-1,3} shows actionSprites[5] then actionSprites[3], and imageCount
        // becomes 2. There must be enough child Images for every shown entry.
        for (int i = 0, k = 0; i < enemy.availableAction.Length; i++)
        {
            int action = enemyActions[i];
            //only display actions that can be performed once the boss character is revealed
            if (action != -1 && i > 3)
            {
                actionImages[k].sprite = actionSprites[enemy.availableAction[i]];
                actionImages[k].enabled = true;
                k++;
                // When no entry qualifies, imageCount is left at its previous value.
                imageCount = k;
            }
        }

        activate();

        if (!enemy.getCharacter().locked)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

    }

    public Image[] getEffectImages()
    {
        return actionImages;
    }

    void activate()
    {
        // Activates the GameObjects of the first imageCount images that setEnemy enabled.
        for (int i = 0; i < imageCount; i++)
        {
            if (actionImages[i].enabled)
            {
                actionImages[i].enabled = true;
                actionImages[i].gameObject.SetActive(true);
            }
        }
    }
}
