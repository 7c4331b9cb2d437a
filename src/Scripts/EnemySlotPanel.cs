/*
 * Fills the chapter selection panel and keeps critter placements. generateEnemyList keeps the
 * first child, replaces the rest with one slot per enemy of the chapter, and shows or hides the
 * boss slot. generateCritters fills 27 critter entries, one per regular enemy, either from
 * PlayerPrefs or at random. OnDestroy writes them back once they have been loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemySlotPanel : MonoBehaviour
{
    public ImageLoader imageLoader;
    public GameStatus gameStatus;
	public GameObject enemySlotPrefab, enemyDeadSlotPrefab, critterSlotPrefab;
	public EnemySlot bossSlot;
	public Image bossImage;
    Sprite[] bossFaceSprite;
    public int chapter;
    public Text chapterText;
    public Sprite[] critterSprites;

    /// <summary>
    /// One entry per regular enemy across three chapters of nine. A value of 0 means no critter;
    /// otherwise the value is the critter type plus 1.
    /// </summary>
    int[] possibleSlots = new int[27];
    bool crittersLoaded;

    public void generateEnemyList(int chapter)
	{
        gameStatus.getPlayer().playSound("door");
        this.chapter = chapter;
        switch (chapter)
        {
            case 0:
                chapterText.text = "Chapter I";
                break;
            case 1:
                chapterText.text = "Chapter II";
                break;
            case 2:
                chapterText.text = "Chapter III";
                break;
        }

		//destroy children
		Transform t;
		// The count is read before the loop. Child 0 is kept. Destroy is deferred to the end of
		// the frame, so indexing by i still reaches the old children.
		int length = GetComponent<Transform>().childCount;
		if (GetComponent<Transform>().childCount > 1)
		{
			for (int i = 1; i < length; i++)
			{
				Destroy(GetComponent<Transform>().GetChild(i).gameObject);
			}
		}

		// Chapter c covers enemies 9c to 9c+8; for example, chapter 1 gives 9 to 17. Alive enemies
		// get an interactive slot, and dead ones get a plain dead slot.
		for (int i = 0 + (chapter * 9); i < 9 + (chapter * 9); i++)
		{
			if (gameStatus.getEnemy(i).isAlive)
			{
				GameObject newSlot = Instantiate(enemySlotPrefab);
				t = newSlot.transform;
				t.SetParent(GetComponent<Transform>());
                // Copies the panel's own scale onto each new slot.
                t.localScale = GetComponent<Transform>().localScale;
				t.GetComponent<EnemySlot>().setUpReference(i, gameStatus, this);

			}
			else
			{
				GameObject deadSlot = Instantiate(enemyDeadSlotPrefab);
				t = deadSlot.transform;
				t.SetParent(GetComponent<Transform>());
                t.localScale = GetComponent<Transform>().localScale;
            }
			
		}

        // Bosses follow the 27 regular enemies, so chapter 2's boss is enemy 29.
        int bossOffset = 27;

		if (gameStatus.getEnemy(chapter + bossOffset).isAlive)
		{

			//create a boss
			if(bossFaceSprite == null)
            {
                // Loaded once and indexed by chapter, so it needs one sprite per chapter.
                bossFaceSprite = Resources.LoadAll<Sprite>("Sprites/character/boss_logo");
            }

            for (int i = 0; i < bossSlot.transform.childCount; i++)
            {
                bossSlot.transform.GetChild(i).gameObject.SetActive(true);
                bossSlot.transform.GetComponent<Button>().enabled = true;
            }
                

            bossSlot.setUpReference(chapter + bossOffset, gameStatus, this);
            bossSlot.enemyNumber = chapter + bossOffset;
			bossImage.sprite = bossFaceSprite[chapter];
		}
		else
		{
			Debug.Log("Boss " + (chapter + bossOffset) + " is dead.");
            for (int i = 0; i < bossSlot.transform.childCount; i++)
            {
                bossSlot.transform.GetChild(i).gameObject.SetActive(false);
                bossSlot.transform.GetComponent<Button>().enabled = false;
            }

        }
    }

	void generateCritters()
	{
		// A stored flag of 1 means critters were rolled before, so the stored values are reused
		// instead of being rolled again.
		bool crittersGenerated = PlayerPrefs.GetInt("CrittersGenerated", 0) == 0 ? false : true;
		if (crittersGenerated)
		{
			for(int i = 0; i < possibleSlots.Length; i++)
			{
				possibleSlots[i] = PlayerPrefs.GetInt("critterNumber" + i);
			}
		}
		else
		{
			for (int i = 0; i < possibleSlots.Length; i++)
			{
				int chapter = i/9;

				// Random.Range on ints excludes the maximum, so 0 to 19 passes. This gives a 20%
				// chance per slot.
				if (Random.Range(0, 100) > 19)
				{
					//dont generate
					continue;
				}

				int randomValue = 0;
				int[] randomArray = new int[1];
				//generate this critter
				switch (chapter)
				{
					case 0:
						// The weights are 60% type 0, 30% type 1 and 10% type 2. Chapter 1 gives
						// 20/40/30/10, and chapter 2 is uniform over four types.
						randomArray = new int[10] { 0, 0, 0, 0, 0, 0, 1, 1, 1, 2 };
						randomValue = getRandomValueFromArray(randomArray);
						break;
					case 1:
						randomArray = new int[10] { 0, 0, 1, 1, 1, 1, 2, 2, 2, 3 };
						randomValue = getRandomValueFromArray(randomArray);
						break;
					case 2:
						randomArray = new int[4] { 0, 1, 2, 3 };
						randomValue = getRandomValueFromArray(randomArray);
						break;
				}
				// The plus 1 keeps 0 free to mean that the slot is empty.
				possibleSlots[i] = randomValue + 1;
			}
			// The flag is written now, but the values themselves are only written in OnDestroy.
			PlayerPrefs.SetInt("CrittersGenerated", 1);
		}
		crittersLoaded = true;
	}

	void OnDestroy()
	{
		//save information, once the critters were loaded or generated
		if (!crittersLoaded)
			return;
		// Writes one key per slot, so a later generateCritters call reads back the same layout.
		for(int i = 0; i < possibleSlots.Length; i++)
		{
			PlayerPrefs.SetInt("critterNumber" + i, possibleSlots[i]);
		}
	}

	public static void saveCritter(int saveCritterIndex)
	{
		//For saving after the player defeats a critter.
		PlayerPrefs.SetInt("critterNumber" + saveCritterIndex, 0);
	}

	int getRandomValueFromArray(int[] array)
	{
		// Picks a uniform random index, so repeated values in the array act as weights.
		return array[Random.Range(0, array.Length)];
	}

} // end EnemySlotPanel
