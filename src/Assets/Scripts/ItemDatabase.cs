/*
 * Loads item definitions from Items.json in the platform's data folder and builds an Item for each
 * entry. It keeps per-item discovered flags and the saved potion and scroll effect assignments in
 * PlayerPrefs. Awake reads the JSON, sizes and loads the discovered flags from the entry count,
 * restores the saved effects, and fills the static effect lists when the created flag is unset.
 * Only then does it construct the Items. OnDestroy writes the effects and discovered flags back
 * and zeroes Item's static potion and scroll counters.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.IO;
using System;

public class ItemDatabase : MonoBehaviour
{
    /// <summary>
    /// Static, so the lists are shared across instances and scenes; Awake adds to them only while
    /// isCreated is false.
    /// </summary>
    public static List<string> potionEffectList = new List<string>();
    public static List<string> scrollEffectList = new List<string>();
    private List<Item> database = new List<Item>();
    /// <summary>
    /// Ten potion and seven scroll slots, matching the ten and seven names in
    /// constructPotionEffects; unsaved slots read as n/a.
    /// </summary>
    public static string[] savedEffectList = new string[10];
    public static string[] savedScrollList = new string[7];
    public static bool isCreated = false;
    private bool[] itemsDiscovered;

    private JsonData itemData;
    private Sprite[] inventorySprite;
    

    /// <summary>
    /// Clears the created flag in memory and in PlayerPrefs and zeroes Item's counters, so the next
    /// Awake rebuilds the effect lists.
    /// </summary>
    public static void resetDataBase(){
        isCreated = false;
        Item.potionID = 0;
        Item.scrollID = 0;
        PlayerPrefs.SetInt("potionListCreated", isCreated ? 1 : 0);
    }
/// <summary>
/// Awake this instance.
/// </summary>
    void Awake()
    {

        // Android reads from inside the APK through WWW and blocks until the download finishes;
        // other platforms read the file directly. loadItemsDiscoverd depends on itemData, so the
        // JSON must load first.
        string path = String.Empty;
        WWW itemWWW = null;

        if ( Application.platform == RuntimePlatform.Android ){
            path = "jar:file://" + Application.dataPath + "!/assets/Items.json";
            itemWWW = new WWW(path);
            while(!itemWWW.isDone){
            }
            itemData = JsonMapper.ToObject(itemWWW.text);
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer){
            path = Application.dataPath + "/Raw/Items.json";
            itemData = JsonMapper.ToObject(File.ReadAllText(path));
        }
        else{
            path = Application.dataPath + "/StreamingAssets/Items.json";
            itemData = JsonMapper.ToObject(File.ReadAllText(path));
        }

        
        
        inventorySprite = Resources.LoadAll<Sprite>("Sprites/Unit/inventory");
        loadItemsDiscoverd();
        load();
        // The check uses the flag restored by load, so a stored created flag skips rebuilding the
        // effect lists.
        if(!isCreated){
            constructPotionEffects();
        } 
        constructItemDatabase();
        if(!isCreated){
            isCreated = true;
        } 
    }

    /// <summary>
    /// ids index the flag array directly, in JSON entry order.
    /// </summary>
    public void discoverItem(int id){
        itemsDiscovered[id] = true;
    }

    public bool isItemDiscovered(int id){
        return itemsDiscovered[id];
    }

    private void load(){
        for(int i=0; i < savedEffectList.Length; i++){
            savedEffectList[i] = PlayerPrefs.GetString("savedPotionEffect" + i, "n/a");
        }
        for(int i=0; i < savedScrollList.Length; i++){
            savedScrollList[i] = PlayerPrefs.GetString("savedScrollEffect" + i, "n/a");
        }
        isCreated = PlayerPrefs.GetInt("potionListCreated", 0) == 0? false:true;
    }

    /// <summary>
    /// The array length equals the JSON entry count; missing keys default to 0 and read as not
    /// discovered.
    /// </summary>
    private void loadItemsDiscoverd(){
        itemsDiscovered = new bool[itemData.Count];
        
        for(int i =0; i < itemsDiscovered.Length; i++){
            itemsDiscovered[i] = (PlayerPrefs.GetInt("itemDiscoveredDatabase" + i, 0) == 0? false:true);
        }
    }

    private void saveItemsDiscovered(){
        for(int i =0; i < itemsDiscovered.Length; i++){
            PlayerPrefs.SetInt( ("itemDiscoveredDatabase" + i), (itemsDiscovered[i] ? 1 : 0));
        }
    }

    void OnDestroy(){
        save();
        Item.potionID = 0;
        Item.scrollID = 0;
        saveItemsDiscovered(); 
    }
    private void save(){
        for(int i=0; i < savedEffectList.Length; i++){
            PlayerPrefs.SetString("savedPotionEffect" + i, savedEffectList[i]);
        }
        for(int i=0; i < savedScrollList.Length; i++){
            PlayerPrefs.SetString("savedScrollEffect" + i, savedScrollList[i]);
        }
        PlayerPrefs.SetInt("potionListCreated", isCreated ? 1 : 0 );
    }

    

    /// <summary>
    /// Linear search returning the first Item with that ID, or null.
    /// </summary>
    public Item FetchItemByID(int id){
        for(int i=0; i < database.Count;i++){
            if(database[i].ID == id){
                return database[i];
            }
        }
        return null;
    }
    
    public Item FetchItemBySpriteID(int spriteID){
        for(int i=0; i < database.Count;i++){
            if(database[i].spriteID == spriteID){
                return database[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the position in database of the first item with that effect name, not its ID, or -1.
    /// </summary>
    public int getEffectID(string effectName){
        for(int i=0; i < database.Count; i++){
            if(database[i].getEffectName() == effectName){
                return i;
            }
        }
        return -1;
    }
    private void constructItemDatabase(){
        // Item.position is reset before the items are built in file order.
        Item.position = 0;
        for(int i=0; i < itemData.Count; i++){
            database.Add(new Item(itemData[i], inventorySprite, this));
        }
    }

    private void constructPotionEffects(){
        potionEffectList.Add("Heal");
        potionEffectList.Add("Mana");
        potionEffectList.Add("Cure");
        potionEffectList.Add("Haste");
        potionEffectList.Add("Poison");
        potionEffectList.Add("Burn");
        potionEffectList.Add("Weaken");
        potionEffectList.Add("Frost");
        potionEffectList.Add("Experience");
        potionEffectList.Add("Power");

        scrollEffectList.Add("Strength");
        scrollEffectList.Add("Intellect");
        scrollEffectList.Add("Agility");
        scrollEffectList.Add("Enchant Weapon");
        scrollEffectList.Add("Enchant Armor");
        scrollEffectList.Add("Identification");
        scrollEffectList.Add("Discovery");
        

    }
}
