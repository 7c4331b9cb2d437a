/*
 * Manages a 30-slot Unity UI inventory: slots 0 to 23 are bag slots, with slot 23 used only to
 * show gold, and slots 24 to 29 are equipment slots taken from an existing panel. The
 * savedItemList array runs parallel to inventorySlots by index and is the data behind load, save,
 * equip, discard and lookup. The scene objects, meaning item GameObjects parented under slot
 * transforms, must be kept in step with that array by every move. Start builds the slots, loads
 * PlayerPrefs data, spawns the item objects, and then pushes equipment sprites, gold and stat
 * bonuses to GameStatus. Actions such as equip, throw, eat, read, buy or sell work on the item in
 * itemHeld, which pickUpItem sets. Scroll and tool effects switch on a selection mode in which the
 * next pickUpItem call enchants, repairs or identifies the clicked item.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{

	private ItemDatabase database;
	public MenuFinder menuFinder;

	public GameObject sellAnimationPrefab;
	public GameObject enchantAnimationPrefab;

	public GameStatus gameStatus;
	public GameObject inventoryPanel;
	public Transform inventorySlotPanel;
	public Transform equipedSlotPanel;
	public GameObject inventorySlot;
	public GameObject inventoryItem;
	public GameObject goldItem;
	public Text[] goldText;
	Text goldSlotText;

	/// <summary>
	/// Parallel to inventorySlots; it holds only nulls until loadInventory replaces it, so it must
	/// not be read before Start has run loadInventory.
	/// </summary>
	private SavedItem [] savedItemList = new SavedItem[30];
	private Transform[] inventorySlots = new Transform[30];
	/// <summary>
	/// Indexed by equipment slot minus inventorySlotCount, so 0 to 5 match slots 24 to 29. Each
	/// holds child 0 of its slot, the placeholder shown while the slot is empty.
	/// </summary>
	private Transform[] equipedImage = new Transform[equipmentSlotCount];
    /// <summary>
    /// Child 1 of each equipment slot. It is switched on while an item is equipped and off
    /// otherwise, always the opposite of equipedImage.
    /// </summary>
    private Transform[] glowImage = new Transform[equipmentSlotCount];
    private const int inventorySlotCount = 24;
	private const int equipmentSlotCount = 6;
	public Player player;

	private Transform itemHeld;
	/// <summary>
	/// Set by dropItem, so floatItemSprite can still find a sprite after the held reference has
	/// been cleared.
	/// </summary>
	private Transform itemPreviouslyHeld;
	public bool holdingItem = false;
	public WarningScreen warningScreen;
	public BookScreen readBookScreen;

	/// <summary>
	/// Rebuilt by updateEquipedList. Index 0 is the weapon slot (24) and index 3 is the armor slot
	/// (27), and updateWeapon and updateArmor depend on those positions.
	/// </summary>
	private ItemData[] itemEquipedList;

	private Transform cameraPosition;
	/// <summary>
	/// When true, the next pickUpItem applies the pending effect to the clicked item instead of
	/// holding it. enchantingID picks the effect: 0 enchant weapon, 1 enchant armor, 2 repair
	/// weapon, 3 repair armor, and 4 identify.
	/// </summary>
	private bool isEnchanting;
	private int enchantingID;

	public void degradeWeapon(){
		// Calls degradeWeapon on every equipped item, not only the weapon. Any filtering is left
		// to ItemData.
		for (int i = 0; i < itemEquipedList.Length; i++) {
			if (itemEquipedList [i] != null) {
				itemEquipedList[i].degradeWeapon ();
			}
		}
	}

	public void degradeArmor(){
		for (int i = 0; i < itemEquipedList.Length; i++) {
			if (itemEquipedList [i] != null) {
				itemEquipedList[i].degradeArmor ();
			}
		}

	}

	/// <summary>
	/// Reads occupancy from the scene, not from savedItemList. An equipment slot holding an item
	/// has three children (placeholder, glow, item), so the item is child 2.
	/// </summary>
	public void updateEquipedList(){
		
		// A fresh array is built on each call, so stale ItemData references from earlier equips do
		// not survive.
		itemEquipedList = new ItemData[equipmentSlotCount];

		int equipmentListIndex = 0;
		for (int i = inventorySlotCount; i < savedItemList.Length; i++) {
			

			if (inventorySlots [i].childCount == 3) {
				ItemData currentItemData = inventorySlots [i].GetChild (2).GetComponent<ItemData> ();
				itemEquipedList [equipmentListIndex] = currentItemData;
			} else {
				itemEquipedList [equipmentListIndex] = null;
			}
			equipmentListIndex++;
		}
	}

	public static void resetDatabase(){
		ItemDatabase.resetDataBase ();
	}

	void playSound(string soundName){
		player.playSound (soundName,gameStatus.cameraController.GetComponent<Transform> ().position);
	}
		
	// Use this for initialization
	void Start () {
		// The order below matters. Slots must exist before loadInventory parents loaded items
		// under them. goldSlotText is set in createSlots before updateGold writes to it.
		// getItemAdders builds itemEquipedList, which the degrade methods need.
		cameraPosition = gameStatus.getCameraController ().GetComponent<Transform>();
		if (database == null) {
			database = GetComponent<ItemDatabase> ();
		}

		createSlots ();
		// Copies the panel scale so the slots created above and the items parented later match the
		// panel's size.
		inventorySlotPanel.localScale = inventoryPanel.transform.localScale;

		loadInventory();
		updateEquipment();
		updateGold();
		getItemAdders ();
		generateEnemyItems ();
	}

	public ItemDatabase getDataItemDabase(){
		return database;
	}

	void createSlots(){
		
		// Slot 23 is made without its background Image and instead holds a gold display. Every
		// other bag slot is a plain ItemSlot whose id equals its array index.
		for (int i = 0; i < inventorySlotCount; i++) {
			
			if (i != 23) {
				GameObject newSlot = Instantiate (inventorySlot);
				newSlot.transform.SetParent (inventorySlotPanel);
				newSlot.transform.localScale = inventorySlotPanel.localScale;
				newSlot.GetComponent<ItemSlot> ().id = i;
				inventorySlots [i] = newSlot.transform;
			} else {
				
				GameObject newSlot = Instantiate (inventorySlot);
				newSlot.transform.SetParent (inventorySlotPanel);
				newSlot.transform.localScale = inventorySlotPanel.localScale;
				// Only this slot is moved onto the panel's position. The other slots are left
				// where SetParent places them.
				newSlot.transform.position = inventorySlotPanel.position;

				newSlot.GetComponent<ItemSlot> ().id = i;
				Destroy(newSlot.GetComponent<Image>());
				inventorySlots [i] = newSlot.transform;

				GameObject newGoldItem = Instantiate (goldItem);
				newGoldItem.transform.SetParent (newSlot.transform);
				newGoldItem.transform.localScale = newSlot.transform.localScale;
				newGoldItem.transform.position = newSlot.transform.position;
				goldSlotText = newGoldItem.transform.GetChild (0).GetComponent<Text> ();
				goldSlotText.text = "" + gameStatus.getGold ();

			}
		}

		// Equipment slots are not created here. They are the existing children of
		// equipedSlotPanel, taken in order, so child 0 becomes slot 24 and child 5 becomes slot
		// 29.
		int equipmentListIndex = 0;
		for (int i = inventorySlotCount; i < savedItemList.Length; i++) {
			inventorySlots [i] = equipedSlotPanel.GetChild (equipmentListIndex).transform;
			inventorySlots [i].GetComponent<ItemSlot> ().id = i;

			equipedImage[equipmentListIndex] = inventorySlots [i].GetChild (0).transform;
			glowImage [equipmentListIndex] = inventorySlots [i].GetChild (1).transform;
			// Class rules turn off one equipment slot. Warrior loses slot 29, the second extra
			// slot. Rogue and Mage lose slot 26, the shield slot. Any other class keeps all six.
			// equipItem rejects an inactive target slot.
			switch (gameStatus.getClass ()) {
				case "Warrior":
					if (i == 29) {
						inventorySlots [i].gameObject.SetActive (false);
					}
					break;
				case "Rogue":
					if (i == 26) {
						inventorySlots [i].gameObject.SetActive (false);
					}
					break;
				case "Mage":
					if (i == 26) {
						inventorySlots [i].gameObject.SetActive (false);
					}
					break;
			}

			equipmentListIndex++;

		}
	}

	public void breakItem(){
		// The message is written before floatItemSprite and discardItem because discardItem may
		// destroy the held object.
		gameStatus.updateHistoryText (string.Format ("Your <color=\"#FFF154FF\">{0}</color> broke!", itemHeld.name), "lime");
		floatItemSprite ();
		discardItem ();
	}

	public bool pickUpItem(ItemData itemData){

		Debug.Log ("Pick Up: " + itemData.name);
		// In selection mode the clicked item is changed in place and false is returned, so the
		// caller does not treat it as held. Outside selection mode the item becomes itemHeld and
		// true is returned.
		if (isEnchanting) {
			createAnimationEffect (itemData);
			if (enchantingID == 0 || enchantingID == 1) {
				playSound ("heal");
				itemData.enchant ();
				gameStatus.updateHistoryText (string.Format ("You have enchanted <color=\"#FFF154FF\">{0}</color>.", itemData.name), "lime");
			}
			else if(enchantingID == 2 || enchantingID == 3){
				// The sword sound plays now and once more 0.5 seconds later through the GameStatus
				// queue, giving two hits for a repair.
				playSwordSound();
				GameStatus.objectsInQueueList.Add(new QueueObject(0.5f, new QueueObject.actionInQueue(playSwordSound)));
				gameStatus.updateHistoryText (string.Format ("You have repaired <color=\"#FFF154FF\">{0}</color>.", itemData.name), "lime");
				itemData.repair ();
				itemData.upgrade ();
			}else {
				playSound ("woosh");
				itemData.discover ();
			}
			// The flag is cleared before revealAllItems. If it were still set, revealAllItems
			// would report that nothing was enchanted.
			isEnchanting = false;
			revealAllItems ();

			return false;
		} else {
			holdingItem = true;
			itemHeld = itemData.transform;
		}
		return true;
	}

	public void playSwordSound(){
		playSound ("hit_sword");
	}

	private void createAnimationEffect(ItemData itemData){
		GameObject newObject = Instantiate (enchantAnimationPrefab);

		Transform newObjectTransform = newObject.GetComponent<Transform> ();
		newObjectTransform.SetParent (gameStatus.Canvas);
		newObjectTransform.localScale = itemData.transform.localScale;
		newObjectTransform.position = itemData.transform.position;

		// The effect is moved down by the item rect's width, not its height. For a 64-unit-wide
		// icon at y = 300 the effect sits at y = 236.
		newObjectTransform.position = new Vector2(newObjectTransform.position.x, newObjectTransform.position.y - itemData.transform.GetComponent<RectTransform>().rect.width);
	}

	public void dropItem(){
		holdingItem = false;
		// The old reference is kept even when nothing was held, so itemPreviouslyHeld can become
		// null here.
		itemPreviouslyHeld = itemHeld;
		if (itemHeld == null) {
			return;
		}

		itemHeld = null;
	}

	public Transform getItemHeld(){
		return itemHeld;
	}

	public void getItemAdders(){
		updateEquipedList ();
		gameStatus.resetItemStats ();
		// Walks the six equipment slots from 29 down to 24 and sends each equipped item's stats to
		// GameStatus. For an empty slot the last child is the glow image, which has no ItemData.
		// The call on the missing component then throws, and the empty catch skips that slot.
		for(int i = savedItemList.Length - 1 ; i >= savedItemList.Length - equipmentSlotCount ; i--){
			
			ItemData currentItemData = null;
			try{
				currentItemData = inventorySlots [i].GetChild(inventorySlots [i].childCount - 1).GetComponent<ItemData>();
				currentItemData.setInventoryReference(this);
				gameStatus.updateItemStats (currentItemData.getItemStats ());
			}catch(System.Exception){
				
			}
		}

		// Stats are reset before the loop and refreshed only after it, so bonuses are rebuilt from
		// scratch on every call rather than added to old totals.
		gameStatus.refreshItemStats ();
	}

	public void equipItem(){
		
		if (gameStatus.getIsFrozen ()) {
			playSound ("error_sound");
			return;
		}

		ItemData itemData = itemHeld.GetComponent<ItemData> ();

		if (itemData.hasPenality()) {
			playSound ("error_sound");
			menuFinder.closeItemDescription ();

			return;
		}


		string itemType = itemData.item.type;
		int inventoryIndex = -1;
		// The held item's parent slot id is both its scene position and its index into
		// savedItemList.
		int srcIndex = itemHeld.parent.GetComponent<ItemSlot> ().id;

		// Maps item type to a fixed equipment slot: weapon 24, helmet 25, shield 26, armor 27. Any
		// other type goes to 28, or to 29 if 28 is already in use. A Warrior has slot 29 turned
		// off, so a second extra item is refused by the active check below.
		switch(itemType){
			case "weapon":
				inventoryIndex = inventorySlotCount;
				break;
			case "shield":
				inventoryIndex = inventorySlotCount + 2;
				break;
			case "helmet":
				inventoryIndex = inventorySlotCount + 1;
				break;
			case "armor":
				inventoryIndex = inventorySlotCount + 3;
				break;
			default:
				inventoryIndex = inventorySlotCount + 4;
				if(savedItemList[inventoryIndex].ID != -1){
					inventoryIndex ++;
				}
				break;
		}

		if (inventoryIndex != -1 && !inventorySlots [inventoryIndex].gameObject.activeSelf) {
			inventoryIndex = -1;
			playSound ("error_sound");
			menuFinder.closeItemDescription ();
			return;
		}


		// An empty target only needs the held item moved in. An occupied target needs the two item
		// objects swapped, so the old equipment goes back to the source slot.
		if (savedItemList [inventoryIndex].ID == -1 ) {
			Debug.Log ("Move : " + srcIndex + " to " + inventoryIndex);
			addItemToEquipment (srcIndex, inventoryIndex);			
		} else {

			swapItems (itemHeld, inventorySlots [inventoryIndex]);
			hideEquipmentImage (inventoryIndex);
		}

		gameStatus.updateHistoryText (string.Format ("You have equiped <color=\"#FFF154FF\">{0}</color>.", itemData.name), "lime");
		finishTurn ();
		// Runs after the scene move, so savedItemList takes the same exchange. updateEquipment and
		// getItemAdders below read the swapped data.
		swapSavedItems (srcIndex, inventoryIndex);

		menuFinder.closeItemDescription ();
		updateEquipment ();
		getItemAdders ();
		playSound ("equip");

		printLists ();

	}

	/// <summary>
	/// Swaps two entries and also swaps their currentSlotID values, so each entry keeps the ID of
	/// the index it now sits at. With src 5 and dst 24, the entry at 24 (currentSlotID 24) moves to
	/// index 5 with currentSlotID 5.
	/// </summary>
	void swapSavedItems(int srcSlot, int dstSlot){
		SavedItem dstSavedItem = savedItemList [dstSlot];
		SavedItem srcSavedItem = savedItemList [srcSlot];

		int temporalSlotID = dstSavedItem.currentSlotID;

		dstSavedItem.currentSlotID = srcSavedItem.currentSlotID;
		srcSavedItem.currentSlotID = temporalSlotID;

		savedItemList [srcSlot] = dstSavedItem;
		savedItemList [dstSlot] = srcSavedItem;
	}

	void finishTurn(){
		// Equipping or unequipping costs a turn only in the battle scene. Elsewhere the action is
		// free.
		if (gameStatus.scene == "BattleScene") {
			gameStatus.getPlayer ().finishTurn ();
			closeDescription ();
		}
	}

	void printLists(){
	}

	/// <summary>
	/// Builds a one-line text dump of a saved-item array, listing each slot's id and quantity or
	/// marking it empty.
	/// </summary>
	string showList(SavedItem[] list){
		string toShow = "[";
		for (int i = 0; i < list.Length; i++) {
			toShow += "slot:" + i + (list[i].ID != -1 ? " id:" + list[i].ID + " (" + list[i].qty + ")":"empty") + ", " ;
		}
		toShow += "]\n";
		return toShow;
	}

	public void throwItem(){
		// Throwing costs 5 stamina. Stamina is checked before the frozen state, and is only taken
		// once both checks pass.
		if (gameStatus.currentStamina < 5) {
			closeDescription ();
			gameStatus.updateHistoryText (string.Format ("Not enough stamina <color=lime>stamina</color>. (Require 5)"),"red");
			playSound ("error_sound");
			return;
		}
		if (gameStatus.getIsFrozen ()) {
			playSound ("error_sound");
			return;
		}
		gameStatus.updateStamina (-5);

		closeDescription ();
		GameObject newMissile = ObjectPooler.instantiate ("throwablePrefab");
		Transform newMissileTransform = newMissile.GetComponent<Transform> ();

		ItemData currentItemData = itemHeld.GetComponent<ItemData> ();

		// Throwing marks the item as discovered, so its identity is revealed as it is used.
		currentItemData.setDiscovered (true);

		Sprite newSprite = currentItemData.item.throwableSprite;

		Missile newMissileScript = newMissileTransform.GetComponent<Missile> ();
		Transform missileChildSprite = newMissileScript.getChildSprite ();	

		newMissile.SetActive (true);



		// Items with no throwable sprite use their normal icon, mirrored on X and rotated 90
		// degrees to point along the throw.
		if (newSprite != null) {
			missileChildSprite.GetComponent<SpriteRenderer> ().sprite = newSprite;
		} else {
			missileChildSprite.GetComponent<SpriteRenderer> ().sprite = currentItemData.item.Sprite;
			missileChildSprite.localScale = new Vector3 (-1, 1, 1);
			missileChildSprite.Rotate (Vector3.back, -90);
		}

		newMissileTransform.SetParent (player.transform);
		newMissileTransform.position = player.transform.position;
		newMissileTransform.localScale = player.transform.localScale;

		player.playSound ("miss");
		gameStatus.updateHistoryText (string.Format ("You throw <color=\"#FFF154FF\">{0}</color>.", currentItemData.name), "white");
		// The missile gets the player's target, the item type and the item's damage, and then the
		// item's potion effect. The thrown item is then removed through discardItem.
		newMissileScript.castMissile (gameStatus, player.getTarget (), currentItemData.item.type, currentItemData.item.dmg, player.direction,0,0);
		newMissileScript.setPotionEffect(currentItemData.getEffect());
		discardItem ();
	}

	public int getEmptyInventoryIndex(){
		// The bound is 30 - 6 - 1 = 23, so only bag slots 0 to 22 are searched and the gold slot
		// at 23 is never returned. It returns -1 when all are full.
		for (int i = 0; i < savedItemList.Length - equipmentSlotCount - 1; i++) {
			if (savedItemList [i].ID == -1) {
				return i;
			}
		}
		return -1;
	}

	public void unequipItem(){

		if (gameStatus.getIsFrozen ()) {
			playSound ("error_sound");
			return;
		}

		playSound ("equip");
		ItemData itemData = itemHeld.GetComponent<ItemData> ();
		string type = itemData.item.type;
		int itemId = itemData.item.ID;
		int inventoryIndex = getEmptyInventoryIndex ();
		int srcSlot = itemHeld.parent.GetComponent<ItemSlot> ().id;
		if (inventoryIndex != -1) {
			Debug.Log ("Move : " + srcSlot + " to " + inventoryIndex);
			// The item object moves to the free bag slot first. The equipment placeholder is then
			// shown again, and the saved entries are swapped to match.
			itemData.transform.SetParent (inventorySlots [inventoryIndex]);
			itemData.transform.position = inventorySlots [inventoryIndex].position;

			showEquipmentImage (srcSlot);
			swapSavedItems (srcSlot, inventoryIndex);
		} else {
			gameStatus.updateHistoryText (string.Format ("Inventory is full."), "red");
			warningScreen.showWarningWindow ("Inventory is full.");
			return;
		}

		gameStatus.updateHistoryText (string.Format ("You unequiped <color=\"#FFF154FF\">{0}</color>.", itemData.name), "white");
		// Same turn rule as finishTurn: unequipping in battle ends the player's turn.
		if (gameStatus.scene == "BattleScene") {
			gameStatus.getPlayer ().finishTurn ();
			closeDescription ();
		}
		menuFinder.closeItemDescription ();
		updateEquipment ();
		getItemAdders ();
		printLists ();
	}

	public void swapItems(Transform itemHeld, Transform itemDstParent){
		playSound ("equipswitch");
		// The item in a slot is always its last child, since equipment slots put the placeholder
		// and glow first. The two items swap parents, and each is snapped to its new slot's
		// position.
		Transform oldItem = itemDstParent.GetChild (itemDstParent.childCount - 1);

		Transform oldParent = itemHeld.parent;

		itemHeld.SetParent (itemDstParent);
		itemHeld.position = itemDstParent.position;

		oldItem.SetParent (oldParent);
		oldItem.position = oldParent.position;
	}

	void addItemToEquipment(int srcSlot,int dstSlot){
		// The scale is copied as well as the parent, because equipment slots can be scaled
		// differently from bag slots.
		itemHeld.SetParent (inventorySlots [dstSlot]);
		itemHeld.localScale = inventorySlots [dstSlot].localScale;
		itemHeld.position = inventorySlots [dstSlot].position;

		hideEquipmentImage (dstSlot);
	}
		
	public void eatItem(){
		player.playSound ("eat");
		floatItemSprite ();

		ItemData itemData = itemHeld.GetComponent<ItemData> ();
		// Only items 102, 101 and 100 grant health, mana, stamina and food. Any other id still
		// shows the message and is discarded with no effect.
		switch (itemData.item.ID) {
			case 102://type small meal
				gameStatus.updateHealth (25);
				gameStatus.updateMana (20);
				gameStatus.updateStamina (100);
				gameStatus.eat (100);
				break;
			case 101://type medium meal
				gameStatus.updateHealth (50);
				gameStatus.updateMana (40);
				gameStatus.updateStamina (100);
				gameStatus.eat (150);
				break;
			case 100://type huge meal
				gameStatus.updateHealth (100);
				gameStatus.updateMana (60);
				gameStatus.updateStamina (100);
				gameStatus.eat (1000);
				break;
		}

		gameStatus.updateHistoryText (string.Format ("You ate <color=\"#FFF154FF\">{0}</color>.", itemData.item.name), "white");
		closeDescription ();
		discardItem ();
	}

	public void floatItemSprite(){

		ItemData itemData = null;
		// With nothing held, such as after dropItem, the sprite comes from the item held before.
		// If neither exists, nothing is spawned.
		if (itemHeld == null) {
			if(itemPreviouslyHeld == null ){
				return;
			}
			itemData = itemPreviouslyHeld.GetComponent<ItemData> ();

		} else {
			itemData = itemHeld.GetComponent<ItemData> ();
		}

		GameObject itemToFloat = ObjectPooler.instantiate ("consumePrefab");
		Transform itemTransform = itemToFloat.GetComponent<Transform> ();
		// The pooled prefab is expected to have its SpriteRenderer two levels down, at child 0 of
		// child 0.
		itemTransform.GetChild (0).GetChild(0).GetComponent<SpriteRenderer> ().sprite = itemData.item.Sprite;

		itemTransform.SetParent (player.transform);

		itemTransform.position = player.transform.position;
		itemTransform.localScale = player.transform.localScale;

		itemToFloat.SetActive (true);
	}


	public void readScrollItem(){


		ItemData itemData = itemHeld.GetComponent<ItemData> ();
		itemData.setDiscovered (true);
		string effect = itemData.item.effectName;
		// Stat scrolls apply at once. Enchant and Identification scrolls only switch on selection
		// mode and grey out items that cannot be chosen. The effect happens later in pickUpItem. A
		// value that matches no case has no effect, but the scroll is still used up.
		switch (effect) {
		case "Strength":
			playSound ("book");
			gameStatus.addPermanentPoint ("strength");
			floatItemSprite ();
			gameStatus.updateHistoryText (string.Format ("You gain a point of <color=\"#FFF154FF\">{0}</color>." ,effect), "lime");
			closeDescription ();
			break;
		case "Agility":
			playSound ("book");
			gameStatus.addPermanentPoint ("agility");
			floatItemSprite ();
			gameStatus.updateHistoryText (string.Format ("You gain a point of <color=\"#FFF154FF\">{0}</color>." ,effect), "lime");
			closeDescription ();
			break;
		case "Intellect":
			playSound ("book");
			gameStatus.addPermanentPoint ("intellect");
			floatItemSprite ();
			gameStatus.updateHistoryText (string.Format ("You gain a point of <color=\"#FFF154FF\">{0}</color>." ,effect), "lime");
			closeDescription ();
			break;
		case "Luck":
			playSound ("book");
			gameStatus.addPermanentPoint ("luck");
			floatItemSprite ();
			gameStatus.updateHistoryText (string.Format ("You gain a point of <color=\"#FFF154FF\">{0}</color>." ,effect), "lime");
			menuFinder.closeItemDescription ();
			closeDescription ();
			break;
		case "Enchant Weapon":
			playSound ("book");
			enchantingID = 0;
			showEnchantableWeapons ();
			isEnchanting = true;
			break;
		case "Enchant Armor":
			playSound ("book");
			enchantingID = 1;
			isEnchanting = true;
			showEnchantableArmor ();
			break;
		case "Discovery":
			playSound ("book");
			floatItemSprite ();
			// Random.Range with int arguments excludes the upper bound, so 3, 4 or 5 enemies are
			// unlocked. The message shows the value returned by unlockEnemies.
			int nextEnemies = Random.Range (3, 6);
			int lastEnemyUnlocked = gameStatus.unlockEnemies (nextEnemies);

			gameStatus.updateHistoryText (string.Format ("You unlocked the next <color=\"#FFF154FF\">{0}</color> gladiators.", lastEnemyUnlocked), "lime");
			closeDescription ();
			break;
		case "Identification":
			playSound ("book");
			enchantingID = 4;
			floatItemSprite ();
			isEnchanting = true;
			showDiscoverable ();
			break;
		}
		// Every scroll is used up here, even one that only started selection mode. Selection
		// continues with the scroll already gone.
		discardItem ();
	}

	void closeDescription(){
		menuFinder.closeDescription ();
		gameStatus.historyText.show ();
	}
		
	public void readFirstBook(int type){
		addItemToInventory (109);
	}

	public void readBookItem(){
		playSound ("book");
		Item item = itemHeld.GetComponent<ItemData> ().item;
		Sprite itemSprite = item.Sprite;
		string itemName = item.name;
		gameStatus.updateHistoryText (string.Format ("You read <color=\"#FFF154FF\">{0}</color>", item.name), "purple");

		readBookScreen.readBook (itemName,itemSprite);
		// In test mode the book stays in the inventory, so it can be read again.
		if (!GameStatus.testMode) {
			discardItem ();
		}
	}

	public void consumeItem(){
		ItemData itemData = itemHeld.GetComponent<ItemData> ();
		// A usable item works as a tool. The item named Hammer repairs armor, and anything else
		// repairs weapons. The tool is discarded at once, and the repair itself happens on the
		// next pickUpItem.
		if (itemData.type == "usable") {
			if (itemData.name == "Hammer") {
				enchantingID = 3;
				showEnchantableArmor ();
			} else {
				enchantingID = 2;
				showEnchantableWeapons ();
			}
			isEnchanting = true;
			discardItem ();
			return;
		}
		playSound ("bottle");
		closeDescription ();
		GameObject newMissile = ObjectPooler.instantiate ("throwablePrefab");
		Transform newMissileTransform = newMissile.GetComponent<Transform> ();

		Transform missileChildSprite = newMissileTransform.GetChild(0);

		itemData.setDiscovered (true);


		newMissileTransform.SetParent (player.transform);
		newMissileTransform.position = player.transform.position;
		newMissileTransform.localScale = player.transform.localScale;

		newMissile.SetActive (true);

		Missile newMissileScript = newMissileTransform.GetComponent<Missile> ();
		// A consumed potion is cast as a zero-damage missile aimed at the player's own name. Its
		// effect is then applied by the collision effect created on the player.
		newMissileScript.castMissile (gameStatus, player.name, itemData.item.type, 0, 0, 0, 0);
		newMissileScript.setPotionEffect(itemData.getEffect());

		newMissileScript.createCollisionEffect (player.transform);
		gameStatus.updateHistoryText (string.Format ("You consume <color=\"#FFF154FF\">{0}</color>. It contains <color=aqua>{1}</color>.", itemData.name,itemData.getEffect()), "lime");
		discardItem ();
	}

	public bool hasItem(int id){
		// Searches all 30 entries, so equipped items count as well as bag items.
		for (int i = 0; i < savedItemList.Length; i++) {
			if (savedItemList[i].ID == id) {
				return true;
			}
		}
		return false;
	}

	public void train(int count){
		bool hasTrainingWeapon = false;
		for (int i = 0; i < savedItemList.Length; i++) {
			// Item 141 is located through its saved currentSlotID and passed to pickUpItem, so
			// that discardItem below removes that item.
			if (savedItemList[i].ID == 141) {
				hasTrainingWeapon = true;
				Transform slot = inventorySlots [savedItemList [i].currentSlotID];
				pickUpItem (slot.GetChild (slot.childCount - 1).GetComponent<ItemData> ());
				break;
			}
		}
		if (hasTrainingWeapon) {
			player.createSplashEffect ("powerExplosionPrefab");
			player.createSplashEffect ("experienceExplosionPrefab");
			// XP is count times 3, scaled by 1 + luck / 50 and truncated. For count 10 and luck 25
			// that is 10 × 3 × 1.5 = 45.
			int experienceToAdd = (int)(count * 3f * (1f + gameStatus.getLuck ()/50f));
			gameStatus.updateHistoryText (string.Format ("You earned {0} experience points!", experienceToAdd), "purple");
			gameStatus.addExperience (experienceToAdd);
			discardItem ();
		}
	}


	public void discardItem(){
		
		// The slot's location decides the path. For location 0, ItemData.discard handles the item,
		// and the saved entry is only reset once its qty is below 1. Any other location is treated
		// as an equipment slot: the placeholder comes back, the object is destroyed, and the entry
		// is reset.
		int location =itemHeld.parent.GetComponent<ItemSlot> ().location;
		int id = itemHeld.parent.GetComponent<ItemSlot> ().id;
		if (location == 0) {
			ItemData itemData = itemHeld.GetComponent<ItemData> ();
			itemData.discard ();
			if (savedItemList [id].qty < 1) {
				menuFinder.closeItemDescription ();
				savedItemList [id] = new SavedItem (id);
			}
		} else {
			showEquipmentImage (id);
			Destroy (itemHeld.gameObject);
			savedItemList [id] = new SavedItem (id);
		}

		// Equipment sprites and stat bonuses are rebuilt after every discard, since the discarded
		// item may have been equipped.
		menuFinder.closeItemDescription ();
		printLists ();
		updateEquipment ();
		getItemAdders ();
	}

	private void showEquipmentImage(int slotId){
		Debug.Log ("show image:" + (slotId - inventorySlotCount));
		// slotId must be an equipment slot (24 to 29). A bag slot id would give a negative index.
		equipedImage [slotId - inventorySlotCount].gameObject.SetActive (true);
		glowImage [slotId - inventorySlotCount].gameObject.SetActive (false);
	}

	private void hideEquipmentImage(int slotId){
		equipedImage [slotId - inventorySlotCount].gameObject.SetActive (false);
		glowImage [slotId - inventorySlotCount].gameObject.SetActive (true);
	}

	public int addItemToInventory(int id, int quantity){
		int addedInSlot = -1;
		// Adds one at a time, so stackable items merge. The return value is the slot of the last
		// add, or -1 when quantity is 0 or the last add failed.
		for (int i = 0; i < quantity; i++) {
			addedInSlot = addItemToInventory (id);
		}
		return addedInSlot;
	}

	public int addItemToInventory(int id){
		Item itemToAdd = database.FetchItemByID (id);
		if (itemToAdd == null) {
			Debug.Log("Error: Item with id: "+id+" could NOT be fetched...");
            return -1;
		}
		// Stackable items are merged into the first slot that already holds the same id. Only when
		// none exists is a new object placed.
		if (itemToAdd.stackable) {
			int itemSlotIndex = CheckIfItemInInventory (itemToAdd.ID);
			if (itemSlotIndex != -1) {
				ItemData currentItemData = inventorySlots [itemSlotIndex].GetChild (0).GetComponent<ItemData> ();
				currentItemData.addItem (itemToAdd, gameStatus);
                savedItemList[itemSlotIndex].setItemData(currentItemData);

                return itemSlotIndex;
			} 

		}
		// Only bag slots 0 to 22 take new items. Slot 23 is the gold display.
		for (int i = 0; i < 23; i++) {
            Transform currentSlot = inventorySlots[i];
            if (savedItemList [i].ID == -1) {
				GameObject newItemAdded = Instantiate (inventoryItem);

				Transform itemAddedTransform = newItemAdded.GetComponent<Transform> ();
				itemAddedTransform.SetParent (currentSlot);
				itemAddedTransform.localScale = currentSlot.localScale;
				itemAddedTransform.position = currentSlot.position;

				newItemAdded.GetComponent<Image> ().sprite = itemToAdd.Sprite;
				ItemData itemData = newItemAdded.GetComponent<ItemData> ();

				itemData.addItem (itemToAdd, gameStatus);
                // The saved entry copies the new item's data, and the item keeps a link back to
                // that entry.
                savedItemList[i].setItemData(itemData);

                itemData.setSavedItem (savedItemList[i]);
                itemData.setInventoryReference(this);
                return i;
			}
		}

		Debug.Log ("NO Empty slots found");
		warningScreen.showWarningWindow ("Inventory is full.");
        return -1;

    }

    private int CheckIfItemInInventory(int itemID){
		// The bound inventorySlots.Length - 1 scans entries 0 to 28.
		for (int i = 0; i < inventorySlots.Length - 1; i++) {
			if (savedItemList [i].ID == itemID) {
                return i;
			}
		}
		return -1;
	}

	public MenuFinder getMenuFinder(){
		if (menuFinder == null) {
			Debug.Log ("MenuFiner not found :S");
		}
		return menuFinder;
	}

	void OnDestroy(){
		// The inventory is written to PlayerPrefs whenever this component is destroyed, including
		// on a scene change.
		saveInventory ();
	}

	public void saveInventory(){
		for (int i = 0; i < savedItemList.Length; i++) {
				// Each slot i is stored under its own keys, such as itemID3 and itemQty3.
				// Enchantments use a key per value, such as itemEnchantment3|0.
				PlayerPrefs.SetInt ("itemID" + i,savedItemList [i].ID );
				PlayerPrefs.SetInt ("itemQty" + i, savedItemList [i].qty);
				PlayerPrefs.SetInt ("itemLevel" + i, savedItemList [i].level);
				PlayerPrefs.SetFloat ("itemHp" + i, savedItemList [i].itemHp);
				PlayerPrefs.SetInt ("itemBattleCount" + i, savedItemList [i].battleCount);
				PlayerPrefs.SetInt ("itemDiscovered" + i, savedItemList [i].isDiscovered?1:0);
				for (int j = 0; j < savedItemList [i].enchantment.Length; j++) {
					PlayerPrefs.SetInt ("itemEnchantment" + i + "|" + j, savedItemList [i].enchantment[j]);
				}
		}

	}

	public void loadInventory(){
		int maxSavedItems = 30;
		savedItemList = new SavedItem[maxSavedItems];
		for (int i = 0; i < maxSavedItems; i++) {
			SavedItem currentSavedItem = new SavedItem (i);
			// Missing keys give the defaults: ID, qty, level and hp of -1, battleCount 0, not
			// discovered, and all enchantments 0. An ID of -1 marks an empty slot everywhere in
			// this class.
			currentSavedItem.ID = PlayerPrefs.GetInt ("itemID" + i,-1); //-1 means black, no ID 
			currentSavedItem.qty = PlayerPrefs.GetInt ("itemQty" + i,-1);
			currentSavedItem.level = PlayerPrefs.GetInt ("itemLevel" + i,-1);
			currentSavedItem.itemHp = PlayerPrefs.GetFloat ("itemHp" + i, -1);
			currentSavedItem.battleCount = PlayerPrefs.GetInt ("itemBattleCount" + i, 0);
			currentSavedItem.isDiscovered = PlayerPrefs.GetInt("itemDiscovered" + i, 0) == 0 ? false : true;

			for (int j = 0; j < currentSavedItem.enchantment.Length;j++ ) {
				currentSavedItem.enchantment[j] = PlayerPrefs.GetInt ("itemEnchantment" + i + "|" + j, 0);
			}
			savedItemList [i] = currentSavedItem; 
		}
		printLists ();
		// Item objects are built from the freshly loaded data, so inventorySlots must already
		// exist.
		generateLoadedItems ();
	}

	public void deleteInv(){
		int maxSavedItems = 30;
		// Leaves every entry null until loadInventory fills the array again.
		savedItemList = new SavedItem[maxSavedItems];
	}

	void generateEnemyItems(){
		Enemy[] enemyList = gameStatus.getEnemyList ();
		for (int i = 0; i < enemyList.Length; i++) {
			// Each enemy gets its list index along with the database, which it uses to generate
			// its item.
			enemyList [i].generateItem (i,database);
		}
	}

	public Item fetchItemByID(int id){
		// The database is looked up on demand, so these lookups also work if called before Start.
		if (database == null) {
			database = GetComponent<ItemDatabase> ();
		}
		return database.FetchItemByID (id);
	}
	public Item fetchItemBySpriteID(int spriteID){
		if (database == null) {
			database = GetComponent<ItemDatabase> ();
		}
		return database.FetchItemBySpriteID (spriteID);
	}

	public void updateWeapon(){
		if (itemEquipedList [0] != null) {
			itemEquipedList [0].degradeWeapon ();
		}

	}

	public void updateArmor(){
		if (itemEquipedList [3] != null) {
			
			itemEquipedList [3].degradeArmor ();
		}
	}

	public void generateLoadedItems(){
		for (int i = 0; i < savedItemList.Length; i++) {
			
			int itemID = savedItemList [i].ID;
			if (itemID != -1) {
				Transform slot = inventorySlots [i];
				Item item = database.FetchItemByID (itemID);
				// Saved ids unknown to the database are skipped. Their saved entry is kept, but no
				// object is shown.
				if (item == null) {
					continue;
				}
				GameObject newItemAdded = Instantiate (inventoryItem);

				Transform itemAddedTransform = newItemAdded.transform;
				itemAddedTransform.SetParent (slot);
				itemAddedTransform.localScale = slot.localScale;
				itemAddedTransform.position = slot.position;

				newItemAdded.GetComponent<Image> ().sprite = item.Sprite;
				ItemData itemData = newItemAdded.GetComponent<ItemData> ();
				itemData.addItem (item, gameStatus);
				itemData.setInventoryReference(this);
				itemData.setSavedItem(savedItemList [i]);
				// A loaded equipped item needs its placeholder hidden and its glow shown, just
				// like a newly equipped one.
				if (i >= inventorySlotCount) {
					hideEquipmentImage (i);
				}
			}
		}
	}

	void updateGold(){
		string goldString = "" + gameStatus.getGold ();
		for (int i = 0; i < goldText.Length; i++) {
			goldText [i].text = goldString;
		}
		// The sell animation plays only when an item is held and a prefab is set. From Start
		// nothing is held, so no animation appears.
		if (itemHeld != null && sellAnimationPrefab) {
			GameObject gObject = Instantiate (sellAnimationPrefab);
			Transform t = gObject.GetComponent<Transform> ();
			t.SetParent (gameStatus.Canvas);
			t.localScale = itemHeld.localScale;
			t.position = itemHeld.position;
		}

		goldSlotText.text = goldString;
	}

	public void buyItem(){
		ItemData itemData = itemHeld.GetComponent<ItemData> ();
		// The float effect plays before the cost check, so it also appears for purchases that
		// fail.
		floatItemSprite ();
		if (itemData.getCost () <= gameStatus.getGold ()) {
			int addedInSlot = addItemToInventory (itemData.item.ID);
			if (addedInSlot != -1) {
                // A new object is created from the item's id. Level and discovered state are then
                // copied from the shop item, because addItemToInventory starts from database
                // defaults.
                ItemData currentItemData = inventorySlots [addedInSlot].GetChild (0).GetComponent<ItemData> ();
				currentItemData.setLevel (itemData.level);
				currentItemData.setDiscovered (itemData.getIsDiscovered());
				savedItemList[addedInSlot].setItemData (currentItemData);

                currentItemData.updateText();

                // Gold is only taken after a slot was found, so a full inventory costs nothing.
                gameStatus.AddGold (-itemData.getCost());
				updateGold ();
				itemData.discard ();
				gameStatus.updateHistoryText (string.Format ("Successfully purchased <color=\"#FFF154FF\">{0}</color>!", itemData.item.name), "lime");
				playSound ("coin");
			} else {
				gameStatus.updateHistoryText (string.Format ("Inventory is full..."), "red");
				playSound ("error_sound");
			}
		} else {
			gameStatus.updateHistoryText (string.Format ("You don't have enough gold to buy <color=\"#FFF154FF\">{0}</color>", itemData.item.name), "red");
			warningScreen.showWarningWindow ("Not enough Gold!");
			playSound ("error_sound");
		}
		menuFinder.closeItemDescription ();
	}

	public void takeItem(){
		ItemData itemData = itemHeld.GetComponent<ItemData> ();

		Debug.Log ("Trying to take " + itemData.item.name);
		// The source object is destroyed only if the final unit was added. If the inventory fills
		// part way, the units already added stay, and the source remains.
		int addedInSlot = addItemToInventory (itemData.item.ID, itemData.quantity);
		if (addedInSlot != -1) {
			Debug.Log ("Item added to slot:" + addedInSlot);
			Destroy (itemHeld.gameObject);

			playSound ("equip");
		} else {
			Debug.Log ("Inventory is FULL");
			warningScreen.showWarningWindow ("Inventory is full.");
			playSound ("error_sound");
		}
		menuFinder.closeItemDescription ();
	}

	public void sellItem(){
		playSound ("coin");
		ItemData itemData = itemHeld.GetComponent<ItemData> ();
		// Selling pays half the cost with integer division, so a cost of 25 gives 12 gold.
		gameStatus.AddGold (itemData.getCost () / 2);

		gameStatus.updateHistoryText (string.Format ("You sold <color=\"#FFF154FF\">{0}</color> for {1} gold." ,itemData.name, itemData.getCost () / 2), "yellow");
		updateGold ();
		discardItem ();
	}

	public int getItemSpriteID(int id){
		return database.FetchItemByID (id).spriteID;
	}

	public void updateItemBattleHistory(){
		for (int i = 0; i < itemEquipedList.Length; i++) {
			if (itemEquipedList [i] != null) {
				Debug.Log ("Updating battle history for:" + itemEquipedList [i].name);
				itemEquipedList [i].addBattle ();
			}
		}
	}

	void updateEquipment(){
		// Builds one sprite id per equipment slot, using -1 for empty slots. Index 0, the weapon,
		// also sets the current weapon. Index 1, the helmet, decides whether hair is hidden.
		int[] equipmentList = new int[equipmentSlotCount];
		bool hidesHair = false;
		int equipmentListIndex = 0;
		for (int i = inventorySlotCount; i < inventorySlotCount + equipmentSlotCount; i++) {

			if (savedItemList [i].ID != -1) {
				Item itemEquipped = database.FetchItemByID (savedItemList [i].ID); //Slot without objects are negative
				equipmentList [equipmentListIndex] = itemEquipped.spriteID;
				if (equipmentListIndex == 0) {
					gameStatus.setCurrentWeapon (itemEquipped.weapontype);
				}
				if (equipmentListIndex == 1) {
					hidesHair = itemEquipped.hidesHair;
				}
			} else {
				equipmentList [equipmentListIndex] = -1;
				if (equipmentListIndex == 0) {
					gameStatus.setCurrentWeapon (null);
				}
			}
			equipmentListIndex++;
		}
		gameStatus.updateEquipment (equipmentList, hidesHair);
	}

	public void hideItems(string itemToHide){
		// "shop" maps to location 1, "magic" to 2, and any other value to 0. Items whose shop
		// location matches are faded to 25% alpha, and raycasts are turned off so they cannot be
		// clicked.
		int itemLocation = 0;
		switch (itemToHide) {
		case "shop":
			itemLocation = 1;
			break;
		case "magic":
			itemLocation = 2;
			break;
		}

		for (int i = 0; i < inventorySlots.Length; i++) {
			if (i != 23) {
				Transform itemSlot = inventorySlots [i];
				int posItem = itemSlot.childCount;
				// One child means a bag slot holding an item, and three means an equipment slot
				// holding one. In both cases the item is the last child.
				if (posItem == 1 || posItem == 3) {
					if (itemSlot.GetChild (posItem - 1).GetComponent<ItemData> ().getShopLocation () == itemLocation) {
						Image img = itemSlot.GetChild (posItem - 1).GetComponent<Image> ();
						img.raycastTarget = false;
						img.color = new Color (1, 1, 1, 0.25f);	
					}
				}
			}
		}
	}

	public void showRepairable(){
		for (int i = 0; i < inventorySlots.Length; i++) {
			if (i != 23) {
				// Only bag items with one child are checked. Equipped items are never greyed out
				// here.
				if (inventorySlots [i].childCount == 1) {
					Transform currentItem = inventorySlots [i].GetChild (0);
					ItemData itemData = currentItem.GetComponent<ItemData> ();
					if (!itemData.getEnchantableWeapon() && !itemData.getEnchantableArmor()) {
						Image img = currentItem.GetComponent<Image> ();
						img.raycastTarget = false;
						img.color = new Color (1, 1, 1, 0.25f);	
					}
				}
			}
		}
	}
	public void showDiscoverable(){
		for (int i = 0; i < inventorySlots.Length; i++) {
			if (i != 23) {
				if (inventorySlots [i].childCount == 1) {
					Transform currentItem = inventorySlots [i].GetChild (0);
					ItemData itemData = currentItem.GetComponent<ItemData> ();
					// Items already identified are greyed out, leaving only unknown bag items to
					// choose from.
					if (itemData.getIsDiscovered()) {
						Image img = currentItem.GetComponent<Image> ();
						img.raycastTarget = false;
						img.color = new Color (1, 1, 1, 0.25f);	
					}
				}
			}
		}
	}
	public void showEnchantableWeapons(){
		for (int i = 0; i < inventorySlots.Length; i++) {
			if (i != 23) {
				Transform itemSlot = inventorySlots [i];
				int posItem = itemSlot.childCount;
				// Unlike showRepairable, this one and showEnchantableArmor also check equipped
				// items, so an equipped weapon can be chosen.
				if (posItem == 1 || posItem == 3) {
					Transform currentItem = itemSlot.GetChild (posItem - 1);
					if (!currentItem.GetComponent<ItemData> ().getEnchantableWeapon ()) {
						Image img = currentItem.GetComponent<Image> ();
						img.raycastTarget = false;
						img.color = new Color (1, 1, 1, 0.25f);	
					}
				}
			}
		}
	}

	public void showEnchantableArmor(){
		for (int i = 0; i < inventorySlots.Length; i++) {
			if (i != 23) {
				Transform itemSlot = inventorySlots [i];
				int posItem = itemSlot.childCount;
				if (posItem == 1 || posItem == 3) {
					Transform currentItem = itemSlot.GetChild (posItem - 1);
					if (!currentItem.GetComponent<ItemData> ().getEnchantableArmor ()) {
						Image img = currentItem.GetComponent<Image> ();
						img.raycastTarget = false;
						img.color = new Color (1, 1, 1, 0.25f);	
					}
				}
			}
		}
	}

	public void revealAllItems(){
		// Still being in selection mode here means the player closed selection without choosing.
		// The mode is cancelled and a failure message is shown.
		if (isEnchanting) {
			isEnchanting = false;
			floatItemSprite ();
			gameStatus.getPlayer ().playSound ("error_sound");
			gameStatus.updateHistoryText(string.Format("You did not enchant any item."),"red");
		}
		for (int i = 0; i < inventorySlots.Length; i++) {
			if (i != 23) {
				Transform itemSlot = inventorySlots [i];
				int posItem = itemSlot.childCount;
				if (posItem == 1 || posItem == 3) {
					// Restores every item in a bag or equipment slot to full opacity and makes it
					// clickable again, undoing any of the grey-out passes.
					Image img = inventorySlots [i].GetChild (posItem - 1).GetComponent<Image> ();
					img.raycastTarget = true;
					img.color = new Color (1, 1, 1, 1);	
				}
			}
		}
	}
}
