/*
 * One action slot of a saved set: its slot, level and action id, the icon that id selects, and
 * whether and where it is learned. The static learnedSlot array, shared by every instance, records
 * the order in which slots were learned.
 */
using System.Linq;
using UnityEngine;

public class SavedAction
{
    public static int[] learnedSlot = new int[9]; //order in which each learned slot was filled, 0 when free
    public int slotID;
    public int learnedSlotID;
    public bool isLearned;
    private int actionID;
    private int level;
    private Sprite[] actionIcons;

    public SavedAction(Sprite[] actionIcons)
    {
        this.actionIcons = actionIcons;
    }

    public void initiate(int slotID, int level, int actionID)
    {
        this.slotID = slotID;
        this.level = level;
        this.actionID = actionID;
    }

    public int getActionID()
    {
        return actionID;
    }

    public void setActionID(int actionID)
    {
        this.actionID = actionID;
    }

    public int getLevel()
    {
        return level;
    }

    public void setLevel(int level)
    {
        this.level = level;
    }

    public void learnAction(int learnedSlotID)
    {
        this.learnedSlotID = learnedSlotID;
        isLearned = true;
        // If the slots hold 0, 2 and 1, the next one learned gets 3. Unlearning writes 0 and does
        // not renumber the rest.
        learnedSlot[learnedSlotID] = learnedSlot.Max() + 1;
    }

    public void unlearnAction()
    {
        isLearned = false;
        learnedSlot[learnedSlotID] = 0;
    }

    public Sprite getSprite()
    {
        return actionIcons[actionID];
    }
}
