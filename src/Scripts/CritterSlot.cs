/*
 * Shows a critter's sprite and configures the nested EnemySlot to represent that critter as a
 * selectable enemy.
 */
using UnityEngine;
using UnityEngine.UI;

public class CritterSlot : MonoBehaviour
{
    public EnemySlot enemySlot;
    public Image critterImage;

    EnemySlotPanel enemySlotPanel;
    public void setUpReference(int critterID, GameStatus gameStatus, Sprite critterSprite, EnemySlotPanel enemySlotPanel, int critterArrayIndex)
    {
        this.enemySlotPanel = enemySlotPanel;
        critterImage.sprite = critterSprite;
        // Critter IDs map to enemy numbers from 30 up; critter 2 becomes enemy 32.
        enemySlot.setUpReference(30 + critterID, gameStatus, enemySlotPanel);
        enemySlot.setCritterIndex(critterArrayIndex);
    }

}
