/*
 * Builds and runs a shop or loot grid of item slots. For a normal or magic shop, Start creates 60
 * paged slots and page dots, restores the saved stock from PlayerPrefs, and then adds stock for
 * each unlocked chapter that has not yet been stocked. For loot, it reuses the object's existing
 * child slots and fills them with random drops for the enemy passed to setEnemy. Every item goes
 * through addItemToInventory, which stacks or places it and, for shops, mirrors it into
 * savedShopItemList. OnDestroy writes that list and the chapter flags back to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour 
{
	//Public
	private GameObject inventoryItem;
	public Inventory inventory;
	public MenuFinder shopMenuFinder;
	public GameObject arrowLeft;
	public GameObject arrowRight;
	public GameObject backButton;
	public GameObject slotPrefab;
	public GameObject pageIndicatorPrefab;
	public Transform pageDotPanel;

	/// <summary>
	/// Optional. createPriceTag returns early when this is null, so a grid without it shows no
	/// prices.
	/// </summary>
	public GameObject priceTagPrefab;
	
	//Private
	private Transform[] itemSlots;
	/// <summary>
	/// One dot per page, built by createPageDots. The dots are indexed by page number, so
	/// updatePageIndicator can switch the dots at previousPage and currentPage.
	/// </summary>
	private PageIndicator[] pageIndicator;
	/// <summary>
	/// Kept index-for-index with itemSlots: entry i describes what sits in slot i. An ID of -1
	/// marks an empty entry. Only shops use this list; loot grids never create it.
	/// </summary>
	private SavedItem[] savedShopItemList;
	private ItemDatabase database;
	private int currentPage;
	/// <summary>
	/// 12 slots per page times pageCount gives the 60 slots that createSlots and loadShopInventory
	/// both assume.
	/// </summary>
	private const int itemsPerPage = 12;
	private const int pageCount = 5;
	/// <summary>
	/// Set by flipPage and goToPage before currentPage changes, so updatePageIndicator knows which
	/// dot to turn off.
	/// </summary>
	private int previousPage;
	/// <summary>
	/// isLoot is checked first in Awake and Start. When it is true, isMagic has no effect on setup.
	/// </summary>
	public bool isMagic;
	public bool isLoot;
	/// <summary>
	/// Read by generateLoot in Start, so setEnemy has to run before this component's Start.
	/// </summary>
	private Enemy currentEnemy;
	private Transform cameraPosition;
	private GameStatus gameStatus;
	private int shopIndex;
	private string shopType;
	private int[] shopGenerated = new int[3]; //for keeping track if the shop has generated items already

	//Shop and ShopMagic inventory,  note.. we are currently not that concerned about the loot
	void Awake(){
		// The inventory reference must already be set here, because Awake takes the item prefab
		// from it before anything else.
		inventoryItem = inventory.inventoryItem;
		// A loot grid stops here, so gameStatus and the generation flags are never read for it.
		if(isLoot){
			shopIndex = 2;
			shopType = "loot";
			return;
		}
		shopIndex = isMagic ? 1 : 0;	//get shop index for loading generation history/state
		if(shopIndex == 0){
			shopType = "shop";
		}else{
			shopType = "magic";
		}
		gameStatus = inventory.gameStatus;
		// Reads one flag per chapter, with keys built from the numeric shopIndex.
		for(int i = 0; i < shopGenerated.Length; i++){
			shopGenerated[i] = PlayerPrefs.GetInt("shopGenerated-" + shopIndex + "-" + i, 0);	//check if shop items have been generated yet
		}
	}

	void Start(){
		// The database has to be assigned before loading or generating, because addItemToInventory
		// and generateLoadedItems both fetch items from it.
		database = inventory.getDataItemDabase ();
		cameraPosition = inventory.gameStatus.cameraController.GetComponent<Transform>();
		// The order matters. Slots must exist before loadShopInventory puts saved items into them,
		// and saved items must be placed first so that new chapter stock fills only the slots left
		// free.
		if(!isLoot){
			createSlots ();
			createPageDots ();
			loadShopInventory();	//load saved items in shop
			generateShopItems();
		}else{
			// Loot uses the slots already present as children instead of creating 60 new ones.
			getLootSlots(); //get current item slots if called for loot
			generateLoot();
		}
	}

	/// <summary>
	/// Walks the chapter array from gameStatus. A chapter whose entry is 1 and whose flag is still
	/// 0 is stocked once, and its flag is set to 1. Example: chapters {1,1,0} with flags {1,0,0}
	/// stocks only chapter 2. The flags are written to PlayerPrefs by saveShopInventory.
	/// </summary>
	void generateShopItems(){
		var chapters = gameStatus.getChapters();
		for(int i = 0; i < chapters.Length; i++){
			if(chapters[i] == 1 && shopGenerated[i] == 0){
				generateShop(i + 1);
				shopGenerated[i] = 1;
			}
		}
	}

	/// <summary>
	/// Chooses the stock list by shop type. chapter is 1-based, which is why generateShopItems
	/// passes i + 1.
	/// </summary>
	public void generateShop(int chapter){
		if(!isMagic){
			generateShopItems(chapter);
		}else{
			generateMagicShopItems(chapter);
		}
	}

	/// <summary>
	/// Creates pageCount dots under pageDotPanel. Only dot 0 starts active, matching page 0, which
	/// is the only page whose slots createSlots leaves visible.
	/// </summary>
	private void createPageDots(){
		pageIndicator = new PageIndicator[pageCount];
		for(int i = 0; i < pageCount; i++){
			GameObject newObj = Instantiate(pageIndicatorPrefab);
			Transform newTransform = newObj.GetComponent<Transform>();
			newTransform.SetParent(pageDotPanel);
			newTransform.localScale = pageDotPanel.localScale;
			pageIndicator[i] = newTransform.GetComponent<PageIndicator>();
			pageIndicator[i].initiate(this, i, (i == 0) ? true : false);
		}
	}

	/// <summary>
	/// Relies on previousPage and currentPage both being in 0..pageCount-1; otherwise the array
	/// index is out of range.
	/// </summary>
	private void updatePageIndicator(){
		pageIndicator[previousPage].deActivate();
		pageIndicator[currentPage].activate();
	}

	/// <summary>
	/// Every call here uses percent 100, so each listed item is always added. The level argument
	/// picks the tier: 0 gives the lowest tier, 15 falls in the 10–19 tier and 30 in the top tier.
	/// Chapter values other than 1–3 add nothing.
	/// </summary>
	void generateMagicShopItems(int chapter){
		switch (chapter) {
		case 1:
			for(int i = 0; i < 4; i++){
				generatePotion(10, 100);
			}
			for(int i = 0; i < 4; i++){
				generateScroll(10, 100);
			}
			generateBook(100);
			generateMageWeapon(0, 100);
			generateArmor(0, "Mage", 100);
				break;
			case 2: 
			for(int i = 0; i < 3; i++){
				generatePotion(10, 100);
			}
			for(int i = 0; i < 3; i++){
				generateScroll(10, 100);
			}
			generateBook(100);
			generateMageWeapon(15, 100);
			generateArmor(15, "Mage", 100);
			break;
		case 3:
			for(int i = 0; i < 4; i++){
				generatePotion(10, 100);
			}
			for(int i = 0; i < 4; i++){
				generateScroll(10, 100);
			}
			generateBook(100);
			generateMageWeapon(30, 100);
			generateArmor(30, "Mage", 100);
			break;
		}
	}

	/// <summary>
	/// All three cases add the same 13 items at level 1, which is always the lowest tier, each at
	/// percent 100. Stackable items may merge into an existing slot rather than take a new one.
	/// </summary>
	void generateShopItems(int chapter){
		switch (chapter) {
		case 1:
			int level = 1;
			generateWarriorWeapon(level, 100);
			generateRogueWeapon(level, 100);
			generateArmor(level, "Warrior", 100);
			generateArmor(level, "Rogue", 100);
			generateHelmet(level, "Warrior", 100);
			generateHelmet(level, "Rogue", 100);
			generateThrowable(level, 100);
			generateThrowable(level, 100);
			generateThrowable(level, 100);
			addItemToInventory(132, 1);//repair kit
			addItemToInventory(135, 1);
			generateFood(100);
			generateFood(100);
			break;
			case 2: 
			level = 1;
			generateWarriorWeapon(level, 100);
			generateRogueWeapon(level, 100);
			generateArmor(level, "Warrior", 100);
			generateArmor(level, "Rogue", 100);
			generateHelmet(level, "Warrior", 100);
			generateHelmet(level, "Rogue", 100);
			generateThrowable(level, 100);
			generateThrowable(level, 100);
			generateThrowable(level, 100);
			addItemToInventory(132, 1);
			addItemToInventory(135, 1);
			generateFood(100);
			generateFood(100);
			break;
			case 3:
			level = 1;
			generateWarriorWeapon(level, 100);
			generateRogueWeapon(level, 100);
			generateArmor(level, "Warrior", 100);
			generateArmor(level, "Rogue", 100);
			generateHelmet(level, "Warrior", 100);
			generateHelmet(level, "Rogue", 100);
			generateThrowable(level, 100);
			generateThrowable(level, 100);
			generateThrowable(level, 100);
			addItemToInventory(132, 1);
			addItemToInventory(135, 1);
			generateFood(100);
			generateFood(100);
			break;
		}
		
	}

	/// <summary>
	/// Picks one entry uniformly, so a repeated value raises its odds. For example, {41, 41, 41,
	/// 47} gives 41 three times in four.
	/// </summary>
	private int getValueFromArray(int[] array){
		return array[Random.Range(0, array.Length)];
	}

	/// <summary>
	/// Loads the clip by name from Resources/Audio on each call and plays it at the camera's
	/// position at half volume. Nothing plays when the global sound flag is off.
	/// </summary>
	private void playSound(string soundName){
		if(GameStatus.soundOn == false){ return;}
		AudioClip sound = (AudioClip)Resources.Load("Audio/"+soundName);
		AudioSource.PlayClipAtPoint(sound, cameraPosition.position, 0.5f);
	}

	//Loot Generation
	bool generateWarriorWeapon(int level, int percent){
		// Random.Range(0, 100) returns 0–99, so the roll passes with a chance of exactly
		// percent/100. For example, 60 passes on 0–59; 100 always passes and 0 never does. The
		// same gate opens every generate method here.
		if(Random.Range(0, 100) >= percent){return false;}
		// Level tiers used throughout: above 19, 10 to 19, and 9 or below. In the top tier, each
		// branch adds a base ID plus an offset from Random.Range(0, n), which excludes n. For
		// example, 49 plus 0–2 gives 49, 50 or 51.
		if(level > 19){
				switch(getRandom(3)){
					case 0:
						addItemToInventory(49 + Random.Range(0,3), 1);	//longsword
						break;
					case 1:
						addItemToInventory(54 + Random.Range(0,2), 1);	//flame sword
						break;
					case 2:
						addItemToInventory(58 + Random.Range(0,2), 1);	//battleaxe
						break;
				}
			}else if(level > 9){
				switch(getRandom(3)){
					case 0:
						addItemToInventory(48 + Random.Range(0,2), 1);	//longsword
						break;
					case 1:
						addItemToInventory(53 + Random.Range(0,2), 1);	//flame sword
						break;
					case 2:
						addItemToInventory(57 + Random.Range(0,2), 1);	//battleaxe
						break;
				}
			}else{
				addItemToInventory(getValueFromArray(new int[]{41, 41, 41, 47}), 1);
			}
			return true;
	}

	/// <summary>
	/// Draws from a fixed table for each tier through getValueFromArray. Returns true whenever the
	/// percent roll passes, which lets the loot loops count the drop.
	/// </summary>
	bool generateRing(int level, int percent){
		if(Random.Range(0, 100) >= percent){return false;}

		if(level > 19){
			addItemToInventory(getValueFromArray(new int[]{91, 96, 97, 98}), 1);
		}else if(level > 9){
			addItemToInventory(getValueFromArray(new int[]{92, 93, 94, 91, 96, 97}), 1);
		}else{
			addItemToInventory(getValueFromArray(new int[]{92, 93, 94, 91}), 1);
		}
		return true;
	}

	bool generateRepair(int percent){
		if(Random.Range(0, 100) >= percent){return false;}
		// Duplicates weight the pick: 132 and 135 each come up 2 in 5, and 141 comes up 1 in 5.
		addItemToInventory(getValueFromArray(new int[]{132, 135, 132, 135, 141}), 1);
		return true;
	}

	/// <summary>
	/// Tables grow richer with level. Below 10, 133 appears three times in four; from 10 to 19 it
	/// appears four times in eight.
	/// </summary>
	bool generatePrecious(int level, int percent){
		if(Random.Range(0, 100) >= percent){return false;}
		if(level > 19){
			addItemToInventory(getValueFromArray(new int[]{133, 133, 134, 134, 136}), 1);
		}else if(level > 9){
			addItemToInventory(getValueFromArray(new int[]{133, 133, 133, 133, 134, 134, 134, 136}), 1);
		}else{
			addItemToInventory(getValueFromArray(new int[]{133, 133, 133, 134}), 1);
		}
		return true;
	}

	/// <summary>
	/// Weighted table per tier. In the lowest tier, 70 comes up 4 in 7, 71 comes up 2 in 7 and 72
	/// comes up 1 in 7.
	/// </summary>
	bool generateShield(int level, int percent){
		if(Random.Range(0, 100) >= percent){return false;}
		if(level > 19){
			addItemToInventory(getValueFromArray(new int[]{72, 72, 72, 73, 73, 74, 75}), 1);
		}else if(level > 9){
			addItemToInventory(getValueFromArray(new int[]{70, 70, 70, 71, 71, 72, 72, 73}), 1);
		}else{
			addItemToInventory(getValueFromArray(new int[]{70, 70, 70, 70, 71, 71, 72}), 1);
		}
		return true;
	}

	/// <summary>
	/// In the top tier the result is 44–46, in the 10–19 tier it is 42–43, and below that it is a
	/// coin flip between 40 and 42.
	/// </summary>
	bool generateRogueWeapon(int level, int percent){
		if(Random.Range(0, 100) >= percent){return false;}
		if(level > 19){
				addItemToInventory(44 + Random.Range(0,3), 1);	//daggers
			}else if(level > 9){
				addItemToInventory(42 + Random.Range(0,2), 1);	//daggers
			}else{
				addItemToInventory(getValueFromArray(new int[]{40, 42}), 1);
			}
		return true;
	}

	/// <summary>
	/// Returns 63 or 64 in the top tier, 61 or 62 in the middle tier, and always 60 otherwise.
	/// </summary>
	bool generateMageWeapon(int level, int percent){
		if(Random.Range(0, 100) >= percent){return false;}
		if(level > 19){
			addItemToInventory(63 + Random.Range(0,2), 1);
		}else if(level > 9){
			addItemToInventory(61 + Random.Range(0,2), 1);
		}else{
			addItemToInventory(60, 1);
		}
		return true;
	}
	bool generateFood(int percent){
		if(Random.Range(0, 100) >= percent){return false;}
		// Reuses percent as a second roll from 0 to 99: below 20 gives 100 (20%), 20 to 49 gives
		// 101 (30%), and the rest gives 102 (50%).
		percent = Random.Range(0, 100);
		if(percent < 20){
			addItemToInventory(100, 1);
		}else if(percent < 50){
			addItemToInventory(101, 1);
		}else{
			addItemToInventory(102, 1);
		}
		return true;
	}
	/// <summary>
	/// Always adds item 109 once the percent roll passes.
	/// </summary>
	bool generateBook(int percent){
		if(Random.Range(0, 100) >= percent){return false;}
		addItemToInventory(109);
		return true;
	}

	/// <summary>
	/// The odds shift with level. In the top tier it is an even split between 82 and 83; in the
	/// middle tier each has a 1-in-6 chance and 81 takes the remaining 4 in 6.
	/// </summary>
	bool generateThrowable(int level, int percent){
		if(Random.Range(0, 100) >= percent){return false;}
		if(level > 19){
				switch(Random.Range(0,2)){
					case 0:
						addItemToInventory(82, 1);	//bomb
						break;
					case 1:
						addItemToInventory(83, 1);	//nuke
						break;
				}
			}else if(level > 9){
				switch(Random.Range(0,6)){
					case 0:
						addItemToInventory(82, 1);	//bomb
						break;
					case 1:
						addItemToInventory(83, 1);	//nuke
						break;
					default:
						addItemToInventory(81);	//conslidated hdd
						break;
				}
			}else{
				// In the lowest tier, 82, 83 and 81 each have a 1-in-12 chance, and 80 takes the
				// other 9 in 12.
				switch(Random.Range(0,12)){
					case 0:
						addItemToInventory(82, 1);	//bomb
						break;
					case 1:
						addItemToInventory(83, 1);	//nuke
						break;
					case 2:
						addItemToInventory(81, 1);	//de-frag
						break;
					default:
						addItemToInventory(80);	//error loser
						break;
				}
			}
			return true;
	}

	bool generateArmor(int level, string enemyClass, int percent){
		// Warrior and Rogue use the same split at every tier: the first two case pairs take 2 in 5
		// each and the last case takes 1 in 5. Mage gets one fixed item per tier. Any other class
		// string adds nothing but still returns true, so loot loops count it as a drop.
		if(Random.Range(0, 100) >= percent){ return false;}
		switch(enemyClass){
			case "Warrior":
				if(level > 19){
					switch(Random.Range(0,5)){
						case 0:
						case 1:
							addItemToInventory(114, 1);	//chain mail
							break;
						case 2:
						case 3:
							addItemToInventory(116, 1);	//mithril
							break;
						case 4:
							addItemToInventory(118, 1);	//cursed
							break;
					}
				}else if(level > 9){
					switch(Random.Range(0,5)){
						case 0:
						case 1:
							addItemToInventory(115, 1);	//scale mail
							break;
						case 2:
						case 3:
							addItemToInventory(123, 1);	//ring mail
							break;
						case 4:
							addItemToInventory(117, 1);	//golden
							break;
					}
				}else{
					switch(Random.Range(0,5)){
						case 0:
						case 1:
							addItemToInventory(122, 1);	//ring mail
							break;
						case 2:
						case 3:
							addItemToInventory(112, 1);	//studded
							break;
						case 4:
							addItemToInventory(113, 1);	//reinforced cloth
							break;
					}
				}
				break;
			case "Rogue":
				if(level > 19){
					switch(Random.Range(0,5)){
						case 0:
						case 1:
							addItemToInventory(114, 1);	//chain mail
							break;
						case 2:
						case 3:
							addItemToInventory(120, 1);	//leather
							break;
						case 4:
							addItemToInventory(118, 1);	//cursed
							break;
					}
				}else if(level > 9){
					switch(Random.Range(0,5)){
						case 0:
						case 1:
							addItemToInventory(115, 1);	//scale mail
							break;
						case 2:
						case 3:
							addItemToInventory(123, 1);	//ring mail
							break;
						case 4:
							addItemToInventory(117, 1);	//golden
							break;
					}
				}else{
					switch(Random.Range(0,5)){
						case 0:
						case 1:
							addItemToInventory(122, 1);	//ring mail
							break;
						case 2:
						case 3:
							addItemToInventory(112, 1);	//studded
							break;
						case 4:
							addItemToInventory(113, 1);	//reinforced cloth
							break;
					}
				}
				break;
			case "Mage":
				if(level > 19){
					addItemToInventory(126, 1);	//mystic robes
				}else if(level > 9){
					addItemToInventory(125, 1);	//quilted robes
				}else{
					addItemToInventory(124, 1);	//robes
				}
				break;
		}
		return true;
	}

	/// <summary>
	/// Follows the same pattern as generateArmor: one table per class and tier, with true returned
	/// once the percent roll passes, even when the class string matches no case.
	/// </summary>
	bool generateHelmet(int level, string enemyClass, int percent){
		if(Random.Range(0, 100) >= percent){ return false;}
		switch(enemyClass){
			case "Warrior":
				if(level > 19){
					switch(Random.Range(0,5)){
						case 0:
						case 1:
							addItemToInventory(26, 1);	//horned helm
							break;
						case 2:
						case 3:
							addItemToInventory(28, 1);	//spiked
							break;
						case 4:
							addItemToInventory(27, 1);	//winged
							break;
					}
				}else if(level > 9){
					switch(Random.Range(0,5)){
						case 0:
						case 1:
							addItemToInventory(24, 1);	//viking
							break;
						case 2:
						case 3:
							addItemToInventory(25, 1);	//iron hat
							break;
						case 4:
							addItemToInventory(26, 1);	//horned helm
							break;
					}
				}else{
					switch(Random.Range(0,5)){
						case 0:
						case 1:
							addItemToInventory(22, 1);	//copper hat
							break;
						case 2:
						case 3:
							addItemToInventory(21, 1);	//bronze cap
							break;
						case 4:
							addItemToInventory(20, 1);	//leather
							break;
					}
				}
				break;
			case "Rogue":
				if(level > 19){
					// This tier rolls 0–3, so its two items split evenly.
					switch(Random.Range(0,4)){
						case 0:
						case 1:
							addItemToInventory(10, 1);	//thieves mask
							break;
						case 2:
						case 3:
							addItemToInventory(13, 1);	//agility
							break;
					}
				}else if(level > 9){
					switch(Random.Range(0,5)){
						case 0:
						case 1:
							addItemToInventory(25, 1);	//iron hat
							break;
						case 2:
							addItemToInventory(26, 1);	//horned helm
							break;
						case 3:
							addItemToInventory(12, 1);
							break;
						case 4:
							addItemToInventory(33, 1);	//wizard hat
							break;
					}
				}else{
					switch(Random.Range(0,5)){
						case 0:
						case 1:
							addItemToInventory(20, 1);	//leather
							break;
						case 2:
						case 3:
							addItemToInventory(21, 1);	//bronze cap
							break;
						case 4:
							addItemToInventory(22, 1);	//copper hat
							break;
					}
				}
				break;
			case "Mage":
				if(level > 19){
					addItemToInventory(37, 1);	//mystic cap
				}else if(level > 9){
					addItemToInventory(35, 1);	//cone top
				}else{
					addItemToInventory(20, 1);
				}
				break;
		}
		return true;
	}

	/// <summary>
	/// Chooses an effect by rejection sampling, then looks up its item ID by effect name in the
	/// database.
	/// </summary>
	bool generatePotion(int level, int percent){
		if(Random.Range(0, 100) >= percent){return false;}
		var count = 0;
		string effectName = null;
		// Each pass picks one of ten effects uniformly and keeps it only if its own chance roll
		// passes. The overall odds are therefore proportional to those chances: Heal at 45 is nine
		// times as likely as Experience at 5.
		while(true){
			// The counter caps the loop at 101 passes. If none is accepted, effectName stays null
			// when it reaches getEffectID.
			if(count++ > 100){ break; }
			switch(Random.Range(0, 10)){
				case 0: if(getChance(45)){ effectName = "Heal"; } break;
				case 1: if(getChance(35)){ effectName = "Mana"; } break;
				case 2: if(getChance(15)){ effectName = "Cure"; } break;
				case 3: if(getChance(20)){ effectName = "Poison"; } break;
				case 4: if(getChance(20)){ effectName = "Burn"; } break;
				case 5: if(getChance(20)){ effectName = "Haste"; } break;
				case 6: if(getChance(20)){ effectName = "Weaken"; } break;
				case 7: if(getChance(20)){ effectName = "Frost"; } break;
				case 8: if(getChance(5)){ effectName = "Experience"; } break;
				case 9: if(getChance(5)){ effectName = "Power"; } break;
			}
			if(effectName != null){ break; }
		}
		int id = database.getEffectID(effectName);
		addItemToInventory(id, 1);
		return true;
	}

	/// <summary>
	/// Returns true with probability percent/100, using the same 0–99 roll as the generate gates.
	/// </summary>
	private bool getChance(int percent){
		if(Random.Range(0, 100 ) < percent){ return true; } 
		return false;
	}

	private int getPotionId(string effectName, int percentChance){
		return -1;
	}

	/// <summary>
	/// Uses the same accept-or-retry loop as generatePotion, over seven scroll effects. The overall
	/// odds follow the listed chances, so Enchant Armor (45) is three times as likely as Strength
	/// (15).
	/// </summary>
	bool generateScroll(int level, int percent){
		if(Random.Range(0, 100) >= percent){return false;}
		var count = 0;
		string effectName = null;
		while(true){
			if(count++ > 100){ break; }
			switch(Random.Range(0, 7)){
				case 0: if(getChance(45)){ effectName = "Enchant Armor"; } break;
				case 1: if(getChance(20)){ effectName = "Enchant Weapon"; } break;
				case 2: if(getChance(35)){ effectName = "Intellect"; } break;
				case 3: if(getChance(15)){ effectName = "Strength"; } break;
				case 4: if(getChance(20)){ effectName = "Agility"; } break;
				case 5: if(getChance(20)){ effectName = "Discovery"; } break;
				case 6: if(getChance(20)){ effectName = "Identification"; } break;
			}
			if(effectName != null){ break; }
		}
		int id = database.getEffectID(effectName);
		addItemToInventory(id, 1);
		return true;
	}

	void generateRing(int level){
	}

	/// <summary>
	/// Fills the loot grid from currentEnemy. Some enemy IDs get fixed drop lists; every other ID
	/// uses a rolled count of class-based drops.
	/// </summary>
	void generateLoot(){
		//player gets the inventory from here
		var id = currentEnemy.ID;
		var level = currentEnemy.level;
		var quantity = 0;
		int i = 0;
		var itemClass = currentEnemy.enemyClass;
		Debug.Log("Generating Loot for: " + id);
		// These IDs bypass the class loop. IDs 27 and 28 always give their fixed item, and 30 to
		// 32 give theirs with a 75% chance, through the three-argument addItemToInventory. The
		// remaining rolls are independent, so any number of them can succeed.
		switch (id) {
			case 27:
				addItemToInventory(106, 1);
				generatePotion(0, 20);
				generateScroll(0, 20);
				generatePrecious(30, 20);
				generateRepair(25);
				break;
			case 28:	//mega-virus
				addItemToInventory(108, 1);	//virus code
				generatePotion(0, 20);
				generateScroll(0, 20);
				generatePrecious(30, 20);
				generateRepair(25);
				break;
			case 30:	//firewall
				addItemToInventory(138, 1, 75);	//flex tape
				generatePotion(0, 10);
				generatePrecious(30, 3);
				generateRepair(5);
				break;
			case 31:	//encryption
				addItemToInventory(140, 1, 75);	//padlock
				generatePotion(0, 10);
				generateScroll(0, 10);
				generatePrecious(30, 3);
				generateRepair(5);
				break;
			case 32:	//protection
				addItemToInventory(139, 1, 75);	//keycard
				generatePotion(0, 15);
				generateScroll(0, 15);
				generatePrecious(30, 6);
				generateRepair(10);
				break;
			case 33:
				generatePotion(0, 30);
				generateScroll(0, 30);
				generatePrecious(30, 10);
				generateRepair(12);
				break;
			default:
				if(level > 19){
					// Random.Range excludes its maximum, so above level 9 quantity is 2 or 3, and
					// otherwise it is 1 or 2.
					quantity = Random.Range(2,4);
				}else if(level > 9){
					quantity = Random.Range(2,4);
				}else{
					quantity = Random.Range(1,3);
				}
				// Boss-class enemies always get quantity 3. Because the loop runs while i <=
				// quantity, this yields four counted drops.
				if(itemClass == "Boss"){
					quantity = 3;
				}
				int foodPercent = 10;
				int bookPercent = 5;
				if(id % 4 == 3){	//id 3, 7, 11 - boss#
					foodPercent = 100;
				}
				// Indexed by roll value, so its 20 entries cover the 11 Warrior options and the 10
				// Rogue and Mage options.
				bool[] alreadyRolled = new bool[20];//keeps track of which options have already been rolled
				bool wasItemAdded = false;
				// The condition is i <= quantity, so quantity + 1 drops are produced. Example:
				// level 5 with quantity 1 gives two items.
				while(i <= quantity){
					// A guaranteed food drop is counted first. foodPercent then drops to 0, so
					// generateFood(0) can never pass in the class loop and no second food item
					// appears.
					if(foodPercent == 100){
						if(generateFood(foodPercent)){
							foodPercent = 0;
							i++;
						}
					}
					// bookPercent starts at 5 and nothing here raises it to 100, so this
					// guaranteed-book branch does not fire in the shown code.
					if(bookPercent == 100){
						if(generateBook(bookPercent)){
							bookPercent = 0;
							i++;
						}
					}
					// Each class loop runs until the quota is met and then breaks back to the
					// outer while. By then i exceeds quantity, so the outer loop exits too.
					switch (itemClass) {
					case "Warrior":
						while(i <= quantity){
							var roll = getRandom(11);
							// Once an option has produced an item it is never rolled again, so
							// each loot category drops at most once per enemy. Rolls that fail
							// their percent stay open and may be drawn again.
							if(alreadyRolled[roll]){continue;}//skip this roll if it already produced an item
							wasItemAdded = false;
							switch(roll){
							case 0:
								if(generateWarriorWeapon(level, 60)){	//60
									i++;
									wasItemAdded = true;
								}
								break;
							case 1:
								if(generateArmor(level, itemClass, 40)){	//40
									i++;
									wasItemAdded = true;
								}
								break;
							case 2:
								if(generateHelmet(level, itemClass, 40)){	//40
									i++;
									wasItemAdded = true;
								}
								break;
							case 3:
								if(generatePotion(level, 15)){	//15
									i++;
									wasItemAdded = true;
								}
								break;
							case 4:
								if(generateThrowable(level, 30)){	//30
									i++;
									wasItemAdded = true;
								}
								break;
							case 5:
								if(foodPercent != 100){
									if(generateFood(foodPercent)){
										i++;
										wasItemAdded = true;
									}
								}
								break;
							case 6:
								if(bookPercent != 100){
									if(generateBook(bookPercent)){
										i++;
										wasItemAdded = true;
									}
								}
								break;
							case 7:
								if(generatePrecious(level, 3)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 8:
								if(generateRing(level, 8)){	//8
									i++;
									wasItemAdded = true;
								}
								break;
							case 9:
								if(generateShield(level, 20)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 10:
								if(generateRepair(30)){	//30
									i++;
									wasItemAdded = true;
								}
								break;
							}
							// Only successful rolls are marked, which is what limits each category
							// to a single drop.
							if(wasItemAdded){ 
								alreadyRolled[roll] = true; 
							}
						}
						break;
					case "Rogue":
						while(i <= quantity){
							var roll = getRandom(10);
							if(alreadyRolled[roll]){continue;}//skip this roll if it already produced an item
							wasItemAdded = false;
							switch(roll){
							case 0:
								if(generateRogueWeapon(level, 60)){	//60
									i++;
									wasItemAdded = true;
								}
								break;
							case 1:
								if(generateArmor(level, itemClass, 30)){	//30
									i++;
									wasItemAdded = true;
								}
								break;
							case 2:
								if(generateHelmet(level, itemClass, 30)){	//30
									i++;
									wasItemAdded = true;
								}
								break;
							case 3:
								if(generatePotion(level, 25)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 4:
								if(generateThrowable(level, 20)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 5:
								if(foodPercent != 100){
									if(generateFood(foodPercent)){
										i++;
										wasItemAdded = true;
									}
								}
								break;
							case 6:
								if(bookPercent != 100){
									if(generateBook(bookPercent)){
										i++;
										wasItemAdded = true;
									}
								}
								break;
							case 7:
								if(generatePrecious(level, 3)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 8:
								if(generateRing(level, 10)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 9:
								if(generateScroll(level, 50)){
									i++;
									wasItemAdded = true;
								}
								break;
							}
							if(wasItemAdded){ 
								alreadyRolled[roll] = true; 
							}
						}
						break;
					case "Mage":
						while(i <= quantity){
							var roll = getRandom(10);
							if(alreadyRolled[roll]){continue;}//skip this roll if it already produced an item
							wasItemAdded = false;
							switch(roll){
							case 0:
								if(generateMageWeapon(level, 10)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 1:
								if(generateArmor(level, itemClass, 10)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 2:
								if(generateHelmet(level, itemClass, 10)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 3:
								if(generatePotion(level, 50)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 4:
								if(generateThrowable(level, 20)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 5:
								if(generateScroll(level, 50)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 6:
								if(foodPercent != 100){
									if(generateFood(foodPercent)){
										i++;
										wasItemAdded = true;
									}
								}
								break;
							case 7:
								if(bookPercent != 100){
									if(generateBook(bookPercent)){
										i++;
										wasItemAdded = true;
									}
								}
								break;
							case 8:
								if(generatePrecious(level, 3)){
									i++;
									wasItemAdded = true;
								}
								break;
							case 9:
								if(generateRing(level, 25)){
									i++;
									wasItemAdded = true;
								}
								break;
							}
							if(wasItemAdded){ 
								alreadyRolled[roll] = true; 
							}
						}
						break;
					// An enemy with no matching class string gets no rolled loot at all.
					default:	//no class loot (the last boss)
						return;
					}
				}
			break;
		}
	}
	/// <summary>
	/// Returns 0 to i-1, since the integer Random.Range excludes its maximum.
	/// </summary>
	private int getRandom(int i){
		return Random.Range(0, i);
	}

	/// <summary>
	/// Hides the left arrow on page 0 and the right arrow on the last page, and shows both on any
	/// page in between. This is the only bound on paging, because flipPage itself does not check
	/// limits. Each page change also plays the page sound and moves the active dot.
	/// </summary>
	void updateArrows(){
		if(currentPage == 0){
			if(arrowLeft.activeSelf){ arrowLeft.SetActive(false); }
			if(!arrowRight.activeSelf){ arrowRight.SetActive(true); }
		}else if(currentPage == pageCount - 1){
			if(!arrowLeft.activeSelf){ arrowLeft.SetActive(true); }
			if(arrowRight.activeSelf){ arrowRight.SetActive(false); }
		}else{
			if(!arrowLeft.activeSelf){ arrowLeft.SetActive(true); }
			if(!arrowRight.activeSelf){ arrowRight.SetActive(true); }
		}
		playSound("book");
		updatePageIndicator();
	}

	public void flipPage(int value){
		previousPage = currentPage;
		// Hides the 12 slots of the current page. For example, page 1 covers slots 12 to 23.
		for(int i = currentPage * itemsPerPage; i < (currentPage + 1) * itemsPerPage; i++){
			itemSlots [i].gameObject.SetActive (false);
		}
		// A value of 0 moves back one page; any other value moves forward one page.
		if(value == 0){
			currentPage--;
		}else{
			currentPage++;
		}
		for(int i = currentPage * itemsPerPage; i < (currentPage + 1) * itemsPerPage; i++){
			itemSlots [i].gameObject.SetActive (true);
		}
		updateArrows ();
	}

	/// <summary>
	/// Presumably the target for the page dots. page must be 0 to 4, or the slot indices fall
	/// outside itemSlots.
	/// </summary>
	public void goToPage(int page){
		previousPage = currentPage;
		for(int i = currentPage * itemsPerPage; i < (currentPage + 1) * itemsPerPage; i++){
			itemSlots [i].gameObject.SetActive (false);
		}
		currentPage = page;
		for(int i = currentPage * itemsPerPage; i < (currentPage + 1) * itemsPerPage; i++){
			itemSlots [i].gameObject.SetActive (true);
		}
		updateArrows ();
	}

	private void createSlots(){
		Transform transform = GetComponent<Transform>();
		// 60 slots, equal to pageCount times itemsPerPage. savedShopItemList uses the same count,
		// so each slot index maps to one saved entry.
		itemSlots = new Transform[60];
		for(int i = 0; i < itemSlots.Length; i++){
			GameObject temp = Instantiate(slotPrefab);
			itemSlots[i] = temp.GetComponent<Transform>();
			itemSlots[i].SetParent(transform);
			itemSlots[i].localScale = transform.localScale;
			itemSlots[i].GetComponent<ItemSlot>().id = i;
			// Only page 0 starts visible; flipPage and goToPage switch whole 12-slot blocks on and
			// off later.
			if(i >= itemsPerPage){
				temp.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The loot grid takes its slots from the existing children in sibling order, so the number of
	/// drops it can show is limited by that child count.
	/// </summary>
	private void getLootSlots(){
		int totalSlots = transform.childCount;
		itemSlots = new Transform[totalSlots];
		for(int i = 0; i < totalSlots; i++){
			itemSlots[i] = transform.GetChild(i);
		}
	}

	/// <summary>
	/// Returns the index of the first slot holding exactly one child whose item ID matches, or -1
	/// if there is none. Used only to find a stack for a stackable item.
	/// </summary>
	private int CheckIfItemInShop(int id){
		for(int i = 0; i < itemSlots.Length; i++){
			if(itemSlots [i].childCount == 1 && itemSlots [i].GetChild (0).GetComponent<ItemData> ().item.ID == id){
				return i;
			}
		}
		return -1;
	}

	public void addItemToInventory(int id, int quantity, int percent){
		for(int i = 0; i < quantity; i++){
			// Random.Range(1, 101) gives 1 to 100, so each unit is added with a chance of
			// percent/100. For example, 75 adds each unit three times in four.
			if(Random.Range(1, 101) <= percent){
				addItemToInventory(id);
			}
		}
	}

	/// <summary>
	/// Adds quantity separate copies, one at a time. Stackable items merge into one slot; other
	/// items take one slot each.
	/// </summary>
	public void addItemToInventory(int id, int quantity){
		for(int i = 0; i < quantity; i++){
			addItemToInventory(id);
		}
	}

	/// <summary>
	/// Returns the ItemData that received the item, or null when the database is missing, the ID is
	/// unknown, or no free slot is found.
	/// </summary>
	public ItemData addItemToInventory(int id){
		if (database == null) {
			Debug.Log ("No Database ERROR");
			return null;
		}
		Item itemToAdd = database.FetchItemByID (id);
		if (itemToAdd == null) {
			Debug.Log ("Error: Item with id: " + id + " could NOT be fetched...");
			return null;
		}
		// A stackable item joins the first slot that already holds the same ID. For shops, that
		// slot's saved quantity is raised by one so the save stays in step.
		if (itemToAdd.stackable) {
			int itemSlotNumber = CheckIfItemInShop (itemToAdd.ID);
			if (itemSlotNumber != -1) {
				ItemData tempItemData = itemSlots [itemSlotNumber].GetChild (0).GetComponent<ItemData> ();
				tempItemData.addItem (itemToAdd, gameStatus);
				if(!isLoot){
					savedShopItemList [itemSlotNumber].qty++;	//update savedShopItemList
				}
				return tempItemData;
			}
		}
		// For a 60-slot shop, slots 0 to 58 are searched. If all of them are filled, the item is
		// not placed and null is returned.
		for (int i = 0; i < itemSlots.Length - 1; i++) {	//must leave an open slot open
			Transform targetLocation = itemSlots [i];
			if (itemSlots [i].childCount == 0) {
				GameObject tempItem = Instantiate (inventoryItem);
				Transform tempTransform = tempItem.GetComponent<Transform> ();
				tempTransform.SetParent (targetLocation);
				tempTransform.localScale = targetLocation.localScale;
				tempTransform.position = targetLocation.position;
				tempItem.GetComponent<Image> ().sprite = itemToAdd.Sprite;
				ItemData tempItemData = tempItem.GetComponent<ItemData> ();
				tempItemData.setMenuFinder (shopMenuFinder, 1);
				tempItemData.addItem (itemToAdd, gameStatus);
				tempItemData.hideHpBar ();
				tempItemData.setShopPosition (i);
				tempItemData.setInventoryReference(inventory);
				// Links the new item to the saved entry at the same index, which is how later
				// changes reach the saved list. Loot grids skip this because they keep no saved
				// list.
				if(!isLoot){
					savedShopItemList[i].setItemData(tempItemData);	//update savedShopItemList
					tempItemData.setSavedItem(savedShopItemList[i]);
					tempItemData.setShop(this);
				}
				// The price tag is parented to the item object, so it moves with it.
				createPriceTag(tempTransform, tempItemData.getCost());
				return tempItemData;
			}
		}
		return null;
	}

	/// <summary>
	/// Places a text label showing the cost at local offset (-48, 48) on the item.
	/// </summary>
	private void createPriceTag(Transform itemTransform, int cost){
		if(priceTagPrefab == null){ return; }
		GameObject newObj = Instantiate(priceTagPrefab);
		Transform newTransform = newObj.GetComponent<Transform>();
		newTransform.SetParent(itemTransform);
		newTransform.localScale = itemTransform.localScale;
		newTransform.localPosition = new Vector2(-48, 48);
		newTransform.GetComponent<Text>().text = "" + cost;
	}

	/// <summary>
	/// Linear search that returns the first saved entry with the given item ID, or -1 if none
	/// matches.
	/// </summary>
	private int findSavedItemPosition(int id){
		for(int i = 0; i < savedShopItemList.Length; i++){
			if(savedShopItemList[i].ID == id){
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Shops save their stock when destroyed; loot grids keep nothing between uses.
	/// </summary>
	void OnDestroy(){
		if(isLoot){ return; }
		saveShopInventory ();
	}

	/// <summary>
	/// Must be called before Start on a loot grid, because generateLoot reads this enemy directly.
	/// </summary>
	public void setEnemy(Enemy enemy){
		currentEnemy = enemy;
	}

	//Save & load shop
	public void saveShopInventory(){
		// The list is passed through SavedItem.sort before writing, and the loop writes entries in
		// that order. Each field is stored under a key of field name, shopType and index;
		// enchantments use an extra "|j" suffix, and the discovered flag is stored as 1 or 0.
		savedShopItemList = SavedItem.sort(savedShopItemList);

		for (int i = 0; i < savedShopItemList.Length; i++) {
			SavedItem current = savedShopItemList[i];
			PlayerPrefs.SetInt ("itemID"+shopType+"-" + i, current.ID);
			PlayerPrefs.SetInt ("itemQty"+shopType+"-" + i, current.qty);
			PlayerPrefs.SetInt ("itemLevel"+shopType+"-" + i, current.level);
			PlayerPrefs.SetFloat ("itemHp"+shopType+"-" + i, current.itemHp);
			PlayerPrefs.SetInt ("itemDiscovered"+shopType+"-"+i, current.isDiscovered == true ? 1 : 0);
			for (int j = 0; j < savedShopItemList[i].enchantment.Length; j++) {
				PlayerPrefs.SetInt ("itemEnchantment"+shopType+"-" + i +"|"+j, savedShopItemList[i].enchantment[j]);
			}
		}
		// The chapter flags are saved here, so chapters stocked in this session are not stocked
		// again on the next load.
		for(int i = 0; i < shopGenerated.Length; i++){
			PlayerPrefs.SetInt("shopGenerated"+shopType+"-"+i, shopGenerated[i]);
		}
	}

	public void loadShopInventory(){

		// Must match the 60 slots from createSlots, because generateLoadedItems uses the same
		// index for the list and for itemSlots.
		int slotCount = 60;
		savedShopItemList = new SavedItem[slotCount];
		for(int i = 0; i < slotCount; i++){
			SavedItem temp = new SavedItem(i);
			// Missing keys return -1, so an index that was never saved loads with ID -1 and stays
			// an empty slot.
			temp.ID = PlayerPrefs.GetInt("itemID"+shopType+"-"+i, -1);
			temp.qty = PlayerPrefs.GetInt("itemQty"+shopType+"-"+i, -1);
			temp.level = PlayerPrefs.GetInt("itemLevel"+shopType+"-"+i, -1);
			temp.itemHp = PlayerPrefs.GetFloat("itemHp"+shopType+"-"+i, -1);
			// Any stored value other than 0 counts as discovered.
			temp.isDiscovered = (PlayerPrefs.GetInt("itemDiscovered"+shopType+"-"+i, 0) == 0) ? false : true;
			for(int j = 0; j < temp.enchantment.Length; j++){
				temp.enchantment[j] = PlayerPrefs.GetInt("itemEnchantment" + shopType + "-" + i + "|" + j, 0);
			}
			savedShopItemList[i] = temp;
		}
		//get record if shop items have been generated
		for(int i = 0; i < shopGenerated.Length; i++){
			// Reads the flags with the same shopType keys that saveShopInventory writes.
			shopGenerated[i] = PlayerPrefs.GetInt("shopGenerated" + shopType + "-" +i, 0);
		}
		// Needs itemSlots and database to be ready, which Start guarantees by running createSlots
		// first and setting the database before this call.
		generateLoadedItems ();
	}

	/// <summary>
	/// Rebuilds each saved entry in the slot with the same index. Entries with ID -1 stay empty.
	/// </summary>
	public void generateLoadedItems(){
		for(int i = 0; i < savedShopItemList.Length; i++){
			int currentId = savedShopItemList[i].ID;
			if(currentId != -1){
				Transform targetLocation = itemSlots[i];
				Item tempItem = database.FetchItemByID(currentId);
				// An ID that no longer resolves leaves its slot empty, but its saved entry stays
				// in the list and is written back on the next save.
				if (tempItem == null) {
					Debug.Log ("Item with id: " + currentId + " could NOT be fetched...");
					continue;
				}
				GameObject newItemObj = Instantiate (inventoryItem);
				Transform tempTransform = newItemObj.transform;
				tempTransform.SetParent (targetLocation);
				tempTransform.localScale = targetLocation.localScale;
				tempTransform.position = targetLocation.position;
				newItemObj.GetComponent<Image>().sprite = tempItem.Sprite;
				ItemData tempItemData = newItemObj.GetComponent<ItemData>();
				tempItemData.setMenuFinder(shopMenuFinder, 1);
				tempItemData.setInventoryReference(inventory);
				tempItemData.addItem(tempItem, gameStatus);

				// Links the item to its saved entry, so later changes to the item update what
				// saveShopInventory writes.
				tempItemData.setSavedItem(savedShopItemList[i]);
				tempItemData.setShop(this);
				createPriceTag(tempTransform, tempItemData.getCost());
			}
		}
	}

}
