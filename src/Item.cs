using UnityEngine; //Used for sprites
using System; //Used for string conversion
using System.Collections.Generic; //used for array list
using System.Linq;
using LitJson; //used to convert to and from json
using UnityEngine.UI;
public class Item { 	//the item class which stores all data for a specific item including stats and type
    public string name { get; set; }
    public int ID { get; set; }
    public int itemLevel;
    public string type { get; set; }
    public string description { get; set; }
    public bool usable { get; set; }
    public bool stackable { get; set; }
    public int strength { get; set; }
    public int agility { get; set; }
    public int intellect { get; set; }
    public int luck { get; set; }
    public int hp { get; set; }
    public int mp { get; set; }
    public int sp { get; set; }
    public int dmg { get; set; }
    public int def { get; set; }
	public int ability { get; set; }
	public int stun { get; set; }
	public int bleed { get; set; }
	public int critical { get; set; }
	public int evade { get; set; }
	public int lifesteal { get; set; }
    public int block { get; set; }
    public int bounce { get; set; }
    public string stats;
    public string effectName;
    private string effect;
	public bool hidesHair;
    public Sprite Sprite { get; private set; }
    public Sprite throwableSprite {get; set;}
    public bool isPotion { get; private set; }
    public int rarity { get; set; }
    public int cost { get; set; }
    public static int position = 0;
    public static int potionID = 0;
    public static int scrollID = 0;
    public int accuracy;
    public string weapontype;
	public string armortype;
	public int spriteID = -1;
	public bool discovered;
    private ItemDatabase itemDatabase;
    public int itemIndex;
    public Item(JsonData item, Sprite[] spriteArray, ItemDatabase itemDatabase) { //Json will parse data and the constructor will organize the item
        itemIndex = position++;
        this.itemDatabase = itemDatabase;
        name = item["name"].ToString();
        ID = (int)item["id"];
        discovered = itemDatabase.isItemDiscovered(itemIndex);

        type = item["type"].ToString();
        description = item["description"].ToString();
        usable = (bool)item["usable"];
        stackable = (bool)item["stackable"];
        strength = (int)item["strength"];
        agility = (int)item["agility"];
        intellect = (int)item["intellect"];
        luck = (int)item["luck"];
        hp = (int)item["hp"];
        mp = (int)item["mp"];
        sp = (int)item["sp"];
        dmg = (int)item["dmg"];
        def = (int)item["def"];
        ability = (int)item["ability"];
        stun = (int)item["stun"];
        bleed = (int)item["bleed"];
        critical = (int)item["critical"];
        evade = (int)item["evade"];
        lifesteal = (int)item["life steal"];
        block = (int)item["block"];
        bounce = (int)item["bounce"];
        cost = (int)item["cost"];

        //Any wearable items need sprites
        if (type == "helmet") { 
            spriteID = (int)item["spriteid"];
            hidesHair = (bool)item["hidehair"];
            armortype = item["armorType"].ToString();
        } else if (type == "weapon" || type == "shield" || type == "armor") {
            spriteID = (int)item["spriteid"];
            if (type == "weapon") {
                weapontype = item["weapontype"].ToString();
                accuracy = 100 - (int)item["precision"];
            } else if (type == "armor") {
                armortype = item["armorType"].ToString();
            } //spriteable
        }

        Sprite = spriteArray.Single(s => s.name == "inventory_" + ID.ToString());
        //Items that are thrown should have a reference to the missile sprite as well

        if (type == "spear" || type == "bomb") {
            discovered = true; //bombs and spears are always showing in shops
            throwableSprite = spriteArray.Single(s => s.name == "inventory_" + (ID + 5).ToString());
        } else if (type == "potion") {
            isPotion = true;
            createPotionEffect();
            potionID++;
        } else if (type == "scroll") {
            createScrollEffect();
            scrollID++;
        } else if (type == "food") {
            discovered = true;
            effectName = "Food";
            effect = "food";
        } else if (type == "book" || type == "misc") {
            discovered = true;
        } else if (type == "usable") {
            discovered = true;
        } else { //Weapons and armor need levels and rarity
            itemLevel = (int)item["level"];
        }
    }
    //Constructor to create a clear item
    public Item() {
        ID = -1;
    }
    //Constructor to create a loot item
    public Item(string gold) {
        ID = 1000;
    }
    public void discover() {
        discovered = true;
        itemDatabase.discoverItem(itemIndex);
    }
    public override string ToString() {
        return stats;
    }
    private void createScrollEffect() {
        int rando = UnityEngine.Random.Range(0, ItemDatabase.scrollEffectList.Count);
        if (!ItemDatabase.isCreated) {
            effectName = ItemDatabase.scrollEffectList[rando];
            ItemDatabase.savedScrollList[scrollID] = effectName;
            ItemDatabase.scrollEffectList.RemoveAt(rando);
        } else {
            effectName = ItemDatabase.savedScrollList[scrollID];
        }

        switch(effectName) {
            case "Enchant Armor": cost = 200; break;
            case "Enchant Weapon": cost = 200; break;
            case "Discovery": cost = 50; break;
            case "Agility": cost = 100; break;
            case "Strength": cost = 100; break;
            case "Intellect": cost = 100; break;
            case "Identification": cost = 50; break;
        }
    }
    private void createPotionEffect() {
        int rando = UnityEngine.Random.Range(0, ItemDatabase.potionEffectList.Count);
        if (!ItemDatabase.isCreated) { //this keeps consistency with shops
            effectName = ItemDatabase.potionEffectList[rando];
            ItemDatabase.savedEffectList[potionID] = effectName;
            ItemDatabase.potionEffectList.RemoveAt(rando);
        } else {
             effectName = ItemDatabase.savedEffectList[potionID];
        }
        switch(effectName) {
            case "Heal": effect = "heal"; cost = 50; break; //replenishes hp
            case "Mana": effect = "mana"; cost = 30; break; //replinishes mp
            case "Cure": effect = "cure"; cost = 30; break; //removes all bad status
            case "Haste": effect = "haste"; cost = 70; break; //heightens move speed & attack speed
            case "Poison": effect = "poisonball"; cost = 100; break; //sprays poisonball
            case "Burn": effect = "fireball"; cost = 150; break; //sprays fireball
            case "Weaken": effect = "weaken"; cost = 100; break;
            case "Frost": effect = "frostball"; cost = 200; break;
            case "Experience": effect = "experience"; cost = 250; break;
            case "Power": effect = "power"; cost = 300; break; //applies immediate damage
            
        }
    }
    public string getEffectName() { //used in battle to print text to screen
        return effectName;
    }
    public string getEffect() { //used in battle to apply effects to player
        return effect;
    }
    public string getDescription() { //used in battle to read item description
        return string.Format("{0}", description);
	}
}
