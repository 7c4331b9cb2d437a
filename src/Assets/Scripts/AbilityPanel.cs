using UnityEngine;

public class AbilityPanel : MonoBehaviour
{
    public GameStatus gameStatus;

    void Awake()
    {
        gameStatus.setAbilityPanel(this);
    }

    //unlearns the most recently learned actions while more are learned than the ability allows
    public void unlearnLast()
    {
        SavedAction[] savedActions = gameStatus.getSavedActionList();
        while (true)
        {
            SavedAction last = null;
            int learned = 0;
            foreach (SavedAction savedAction in savedActions)
            {
                if (!savedAction.isLearned)
                    continue;
                learned++;
                if (last == null || rank(savedAction) > rank(last))
                    last = savedAction;
            }
            // Up to 4 + ability learned actions are kept; with ability 2, six stay learned. Each
            // pass recounts from the start.
            if (learned <= 4 + gameStatus.getAbility())
                return;
            last.unlearnAction();
        }
    }

    //the most recently learned first, then the later slot
    private int rank(SavedAction savedAction)
    {
        // Example: with 10 slots, learnedSlot[7] = 3 gives 3 * 10 + 7 = 37. Since an ID is below
        // the length, a tie on learnedSlot goes to the higher ID.
        return SavedAction.learnedSlot[savedAction.learnedSlotID] * SavedAction.learnedSlot.Length + savedAction.learnedSlotID;
    }
}
