/*
 * Drives one inventory or shop item icon. It ties a shared Item definition to the state of one
 * copy: quantity, level, durability, three enchantment flags, battle count and whether the item is
 * identified. Each change is mirrored into a SavedItem so it persists. addItem first initializes
 * the icon from an Item and counts stacked copies; setSavedItem then restores saved state, which
 * needs item, gameStatus and savedItem already set. getDescription and ShowItemDescription build
 * the tooltip from checkForPenality, getItemStats and ItemStats, and hand it to the MenuFinder
 * with a button panel chosen by determineButtonPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text;

public class ItemData: MonoBehaviour {
    public Item item;
    public int quantity;
    public string type;
    private Inventory inv;
    public MenuFinder menuFinder;
    public int level;
    private string effect;
    private int location;
    private string glowColor;
    /// <summary>
    /// Starts at full durability; updateHp keeps the green bar's fill at itemHP / maxHP, so 50
    /// shows half a bar.
    /// </summary>
    private float itemHP = maxHP;
    private bool enchanted;
    private bool cursed;
    //enchantings
    private int[] enchantment = new int[3];
    public int slotID;
    private Shop shop;
    private int shopPosition;
    public Text qtyText;
    public Text lvlText;
    public GameObject itemGlow;
    public GameObject itemBar;
    public Image itemGreenBarImg;
    public bool isGold;
    private const float maxHP = 100f;
    private bool isEnchantable;
    private SavedItem savedItem;
    private string description;
    private string descriptionEnchantment;
    private string descriptionAdder;
    private string stats;
    private bool isDiscovered;
    private GameStatus gameStatus;
    /// <summary>
    /// Recomputed on every checkForPenality call rather than cached, so it reflects the player's
    /// current stats.
    /// </summary>
    private bool penality;
    private int battleCount;
    /// <summary>
    /// Difference between level and the Item's base itemLevel; it feeds ItemStats scaling and
    /// getCost.
    /// </summary>
    private int levelBonus;

    public void setQuantity(int qty){
        quantity = qty;
        updateText();
    }
    public void setLevel(int level){
        this.level = level;
        // Keeps levelBonus consistent with the new level, e.g. base 5 and level 8 give a bonus of
        // 3; item must already be set.
        this.levelBonus = level - item.itemLevel;
        updateText();
    }
    /// <summary>
    /// Restores a copy from persistent data. item, gameStatus and savedItem must be available:
    /// updateHp writes back into savedItem, and a saved HP of 0 or less breaks the item, which also
    /// needs inv.
    /// </summary>
    public void setSavedItem(SavedItem savedItem){
        this.savedItem = savedItem;
        this.quantity = savedItem.qty;
        this.level = savedItem.level;
        updateHp(savedItem.itemHp);
        this.levelBonus = this.level - this.item.itemLevel;
        this.battleCount = savedItem.battleCount;
        setDiscovered(savedItem.isDiscovered);
        // An item that has already been through a battle but is still unidentified is identified
        // here, with a history message that uses the GameObject name.
        if(battleCount > 0 && !isDiscovered){
            gameStatus.updateHistoryText(string.Format("You are fully comfortable wearing <color=\"#FFF154FF\">{0}</color>.", name),"lime");
            setDiscovered(true);
        }
        // Copies the flags one by one so this ItemData keeps its own array; any set flag adds the
        // Enchanted line to the description.
        for(int i=0; i < enchantment.Length; i++){
            enchantment[i] = savedItem.enchantment[i];
            if(enchantment[i] == 1){
                descriptionEnchantment = "\n<color=aqua>Enchanted</color>";
            }
        }
        // Re-applies each set flag to turn its glow child back on; enchant(int) also writes the
        // same flag into savedItem, which leaves it unchanged.
        refreshEnchantment(); 
        updateText();
    }
    /// <summary>
    /// True while at least one of the three slots is still 0.
    /// </summary>
    private bool canEnchant(){
        
        for(int i=0; i < enchantment.Length; i++){
            if(enchantment[i] == 0){
                return true;
            }
        }
        return false;
    }
    private void refreshEnchantment(){
        for(int i=0; i < enchantment.Length; i++){
            if(enchantment[i] == 1){
                enchant(i);
            }
        }
    }
    /// <summary>
    /// Picks a random free slot among indices 0 to 2, since Random.Range with int arguments
    /// excludes the upper bound. Retries stop with a log after 101 misses. When all three slots are
    /// used, the call repairs the item instead.
    /// </summary>
    public void enchant(){
        if(canEnchant()){
            int count =0;
            while(true){
                
                int index = UnityEngine.Random.Range(0,3);
                if(enchantment[index] == 0){
                    enchant(index);
                    break;                
                }
                count ++;
                if(count > 100){
                    Debug.Log("Infinite LOOP");
                    break;
                }
            }
        }else{
            repair();
        }
       
    }
    /// <summary>
    /// Sets the flag in both places and shows glow child id. If the glow root was hidden, it is
    /// activated with its own Image disabled, so only the child glows show.
    /// </summary>
    private void enchant(int id){
        enchantment[id] = 1;
        savedItem.enchant(id);
        itemGlow.GetComponent<Transform>().GetChild(0).GetChild(id).gameObject.SetActive(true);
        if(!itemGlow.activeSelf){
            itemGlow.SetActive(true);
            itemGlow.GetComponent<Image>().enabled = false;
        }
        


    }

    public float getItemHp(){
        return itemHP;
    }
    

    void Start(){
        if(isGold){
            return;
        }
    }

    public void setInventoryReference(Inventory inv){
        this.inv = inv;
        this.gameStatus = inv.gameStatus;

        if(menuFinder == null){
            this.menuFinder = inv.getMenuFinder();
        }
        
    }
    public void setMenuFinder(MenuFinder menuFinder, int location){
        this.menuFinder = menuFinder;
        this.location = location;
    }

    /// <summary>
    /// Central HP setter: it updates the field, the bar and the saved copy, then breaks the item at
    /// 0 or below.
    /// </summary>
    public void updateHp(float itemHP){
        this.itemHP = itemHP;
        this.itemGreenBarImg.fillAmount = itemHP / maxHP;
        savedItem.itemHp = itemHP;
        if(itemHP <=0){
            breakItem();
        }
    }

    /// <summary>
    /// Calls inv.pickUpItem with this item first, then inv.breakItem.
    /// </summary>
    private void breakItem(){
        inv.pickUpItem(this);
        inv.breakItem();
    }

    public void hideHpBar(){
        itemBar.SetActive(false);
    }

    /// <summary>
    /// Each call removes 3 HP from a weapon; starting from 100, the 34th call reaches -2 and breaks
    /// it. Other types are ignored.
    /// </summary>
    public void degradeWeapon(){
        
        if(type == "weapon"){
            Debug.Log("Degrading Weapon");
            this.itemHP -= 3f;
            updateHp(itemHP);
        }
        


    }
    /// <summary>
    /// Same 3 HP step for armor and helmets; shields and other types do not degrade here.
    /// </summary>
    public void degradeArmor(){
        if(type == "armor" || type == "helmet"){
            this.itemHP -= 3f;
            updateHp(this.itemHP);
        }
    }
    /// <summary>
    /// Restores full HP and identifies the item as a side effect.
    /// </summary>
    public void repair(){
        setDiscovered(true);
        updateHp(maxHP);
    }
    /// <summary>
    /// Raises level and levelBonus together so their difference from itemLevel holds, saves the
    /// level, then repairs, which also identifies the item.
    /// </summary>
    public void upgrade(){
        this.level ++;
        this.levelBonus ++;
        savedItem.level = this.level;
        updateText();
        repair();
    }
    public void discover(){
        setDiscovered(true);
       gameStatus.updateHistoryText(string.Format("You have discovered <color=\"#FFF154FF\">{0}</color>.", name),"lime");
    }
    public bool getIsDiscovered(){
        return isDiscovered;
    }
    /// <summary>
    /// Only a true value has side effects: potions and scrolls mark their shared Item definition
    /// discovered, the flag is saved and the labels refresh. Passing false changes just the local
    /// field.
    /// </summary>
    public void setDiscovered(bool discovered){
        isDiscovered = discovered;
        if(isDiscovered){
            if(type == "potion" || type == "scroll"){
                item.discover();
            }
            savedItem.isDiscovered = discovered;
            updateText();
        }
    }
    
    /// <summary>
    /// Rolls the bonus for a new copy by picking a uniform entry from a tier table. The default
    /// table holds six 0s, five 1s, four 2s, three 3s, two 4s and one 5, so a bonus of 5 has a 1 in
    /// 21 chance.
    /// </summary>
    private int getItemLevel(){
        int[] tiers = new int[]{0,0,0,0,0,0,1,1,1,1,1,2,2,2,2,3,3,3,4,4,5};
        // Rings rolled while gameStatus has a current enemy use smaller tables chosen by the level
        // field. addItem calls this before assigning level, so the value the field holds at that
        // moment decides.
        if(type == "ring" && gameStatus.currentEnemy != null){
            if(level > 19){
                tiers = new int[]{0,1,2,2,2};
            }else if(level > 9){
                tiers = new int[]{0,0,1,1,2};
            }else{
                tiers = new int[]{0,0,0,0,0,1,1,1,1,2};
            }
        }
        
        return tiers[UnityEngine.Random.Range(0, tiers.Length)];
    }
    
    /// <summary>
    /// Only the first call on an empty icon initializes it from the Item. Every call, the first
    /// included, adds one to quantity, so stacking repeats addItem.
    /// </summary>
    public void addItem(Item item, GameStatus gameStatus){
        if(this.item == null){
            this.gameStatus = gameStatus;
            this.isDiscovered = item.discovered;
            this.itemGlow.SetActive(false);
            this.itemBar.SetActive(false);
            this.itemGreenBarImg.fillAmount = 1f;
            this.item = item;
            if(!isGold){
                // Child 1 holds the quantity text and child 0 the level text; gold has no quantity
                // label.
                this.qtyText = this.GetComponent<Transform>().GetChild(1).GetComponent<Text>();
            }
            this.lvlText = this.GetComponent<Transform>().GetChild(0).GetComponent<Text>();
            this.lvlText.color = new Color(0f,1f,0f);
            if(qtyText != null){
                this.qtyText.text = string.Empty;
            }
            if(lvlText != null){
                this.lvlText.text = string.Empty;
            } 
            
            name = item.name;
            
            // Items with base level 0 never roll a bonus.
            if(item.itemLevel != 0){
                levelBonus = getItemLevel();
            }else{
                levelBonus = 0;
            }
            level = item.itemLevel + levelBonus;
            type = item.type;
            if(type == "weapon" || type == "armor"){
                this.itemBar.SetActive(true);
                isEnchantable = true;
                // Unidentified equipment shows its base level in red instead of the rolled level.
                if(!isDiscovered){
                    lvlText.text = string.Format("<color=red>Lv:{0}</color>", item.itemLevel);
                }
            }
            setEffect();

        }
        quantity ++;
        updateText();
    }

    public bool hasPenality(){
        checkForPenality();
        return penality;
    }

    /// <summary>
    /// Returns sentinel bonus values that ItemStats reads: -1 when the player misses a stat
    /// requirement and -2 when the item is unidentified. A penalty takes precedence.
    /// </summary>
    public ItemStats getItemStats(){
        checkForPenality();
        if(penality){
            return new ItemStats(item,null,null, -1);
        }
        if(!isDiscovered){
            return new ItemStats(item,null,null,-2);
        }
        return new ItemStats(item,this.enchantment,type, levelBonus);
    }

    /// <summary>
    /// Sets penality and the red requirement line by comparing the item's base level, scaled by
    /// modifier, with the matching player stat. Light body armor needs 70 percent, e.g. itemLevel
    /// 10 gives (int)7.0 = 7 strength. Magic armor and helmets, and every type other than weapon,
    /// armor, helmet and shield, return before the check and so never get a penalty.
    /// </summary>
    private void checkForPenality(){
        
        int requirement = 0;
        float modifier = 1.0f;
        descriptionAdder = string.Empty;
        penality = false;
        string reqType = string.Empty;
        int stat = 0;
        if(type == "weapon"){
            // A weapontype outside these five leaves stat at 0, so any itemLevel above 0 sets the
            // penalty.
            switch(item.weapontype){
                case "Dagger": reqType = "agility";stat = gameStatus.getAgility(); break;
                case "Sword": reqType = "strength";stat = gameStatus.getStrength(); break;
                case "Axe": reqType = "strength";stat = gameStatus.getStrength(); break;
                case "Mace": reqType = "strength";stat = gameStatus.getStrength(); break;
                case "Staff": reqType = "intellect";stat = gameStatus.getIntellect(); break;
            }
        }else if(type == "armor"){
            switch(item.armortype){
                case "Light": reqType = "strength"; stat = gameStatus.getStrength(); modifier = 0.7f; break;
                case "Heavy": reqType = "strength";stat = gameStatus.getStrength(); modifier = 1.0f; break;
                case "Magic": reqType = "intellect";stat = gameStatus.getIntellect(); modifier = 1.0f; return;
            }
        }else if(type == "helmet"){
            switch(item.armortype){
                case "Light": reqType = "strength";stat = gameStatus.getStrength(); modifier = 1.0f; break;
                case "Heavy": reqType = "strength";stat = gameStatus.getStrength(); modifier = 1.0f; break;
                case "Magic": reqType = "intellect";stat = gameStatus.getIntellect(); modifier = 1.0f; return;
            }
        }else if(type == "shield"){
            reqType = "strength";stat = gameStatus.getStrength(); modifier = 1.0f;
        }else{
            return;
        }
            
        requirement = (int)(item.itemLevel * modifier);
        if(requirement > stat){
            penality = true;
            descriptionAdder = string.Format("\n <color=red>Requires {0} {1}.</color>", requirement, reqType);
        }
        
        
    }

    /// <summary>
    /// Picks a header by type. constructStats always runs first, even for types whose format
    /// ignores the stats text.
    /// </summary>
    private string constructDescription(){
        constructStats();
        if(type == "weapon"){
            this.description = string.Format("<color=white>{1}</color>\n\n{0}", stats,item.weapontype);
        }else if(type == "armor" || type == "helmet"){
            this.description = string.Format("<color=white>{1} Armor</color>\n\n{0}", stats, item.armortype);
        }else if(type == "spear" || type == "bomb"){
            this.description = string.Format("This <color=white>{1}</color> deals {0} dmg.",item.dmg,item.type);
        }else if(type == "potion" || type == "scroll"){
            this.description = string.Format("{0}\n\n<color=lime>{1}</color>",item.description, item.effectName);
        }else{
            this.description = string.Format("{0}\n\n<color=lime>{1}</color>",item.description, stats);
        }
        return description;
    }
    /// <summary>
    /// Lists only the non-zero values of the current ItemStats. With a penalty every numeric field
    /// is 0, so only the potion line can appear.
    /// </summary>
    private void constructStats(){
        ItemStats stats = getItemStats();
        StringBuilder builder = new StringBuilder(); 
         if(stats.dmg != 0){
            builder.Append(string.Format("<color=yellow>+{0} Attack</color>\n", stats.dmg));

        }if(stats.def != 0){
            builder.Append(string.Format("<color=yellow>+{0} Defense</color>\n", stats.def));

        }if(stats.bounce != 0){
            builder.Append(string.Format("<color=yellow>+{0}% Resist Magic</color>\n", stats.bounce));

        }if(stats.strength != 0){
            builder.Append(string.Format("<color=lime>+{0} strength</color>\n", stats.strength));

        }if(stats.agility != 0){
            builder.Append(string.Format("<color=lime>+{0} agility</color>\n", stats.agility));

        }if(stats.intellect != 0){
            builder.Append(string.Format("<color=lime>+{0} intellect</color>\n", stats.intellect));

        }if(stats.luck != 0){
            builder.Append(string.Format("<color=lime>+{0} luck</color>\n", stats.luck));

        }if(stats.hp != 0){
            builder.Append(string.Format("<color=yellow>+{0} health</color>\n", stats.hp));

        }if(stats.mp != 0){
            builder.Append(string.Format("<color=yellow>+{0} mana</color>\n", stats.mp));
        }if (stats.sp != 0 ) {
            builder.Append(string.Format("<color=yellow>+{0} stamina</color>\n", stats.sp));

        }if(stats.ability != 0){
            builder.Append(string.Format("<color=yellow>+{0} ability</color>\n", stats.ability));
        }if(stats.stun != 0){
            builder.Append(string.Format("<color=yellow>+{0}% stun</color>\n", stats.stun));

        }if(stats.bleed != 0){
            builder.Append(string.Format("<color=yellow>+{0}% bleed</color>\n", stats.bleed));

        }if(stats.crit != 0){
            builder.Append(string.Format("<color=yellow>+{0}% critical</color>\n", stats.crit));

        }if(stats.evade != 0){
            builder.Append(string.Format("<color=yellow>+{0}% evade</color>\n", stats.evade));

        }if(stats.lifesteal != 0){
            builder.Append(string.Format("<color=yellow>+{0}% lifesteal</color>\n", stats.lifesteal));

        }if(item.isPotion){
            builder.Append(string.Format("<color=white>{0}</color>\n", item.effectName));
        }
        this.stats = builder.ToString();

    }

    /// <summary>
    /// Counted in both the live item and its saved copy; setSavedItem uses a count above 0 to
    /// identify the item on load.
    /// </summary>
    public void addBattle(){
        battleCount ++;
        savedItem.battleCount ++;
    }

    public int getBattleCount(){
        return battleCount;
    }

    /// <summary>
    /// The level label is touched only for identified weapons and armor and stays blank at level 0;
    /// the quantity label appears only for stacks above 1.
    /// </summary>
    public void updateText(){
        if(type == "weapon" || type == "armor"){
            if(lvlText != null && isDiscovered){
                this.lvlText.text = level > 0 ? string.Format("<color=lime>{0}</color>", "Lv:"+level) : string.Empty;
            }
            
        }
        if(qtyText != null){
            this.qtyText.text =  quantity > 1 ? string.Empty + quantity : string.Empty;
        }
    }
    /// <summary>
    /// Removes one copy; when none remain, the saved slot is reset and the GameObject destroyed.
    /// Unity destroys at the end of the frame, so the updateText call after it still runs.
    /// </summary>
    public void discard(){
        
        quantity --;
        savedItem.qty --;
        if(quantity <= 0){
            savedItem.reset();
            Destroy(this.gameObject);
        }
        updateText();
    }
    /// <summary>
    /// Unidentified items show only the identify hint. Identified ones combine the type description
    /// with the enchantment and requirement lines; checkForPenality runs first to refresh
    /// descriptionAdder.
    /// </summary>
    public string getDescription(){

        checkForPenality();
        
        if (isDiscovered){
            Debug.Log("Is discovered: " + isDiscovered);
            String baseDescription = constructDescription();
            
            return baseDescription + descriptionEnchantment + descriptionAdder;
        }else{
            
            return string.Format("<color=red>Item not yet identified. Wear to battle to identify.</color>");
        }
    }

    public void closeItemDescription(){
        menuFinder.closeItemDescription();
    }

    /// <summary>
    /// Shop selling mode (sellID 1 or 2) wins, then items whose location is 1 get the buy panel.
    /// Consumables and similar listed types use their type name; anything else gets equip or
    /// unequip from the parent ItemSlot's location 0 or 1.
    /// </summary>
    private string determineButtonPanel(){
        if(menuFinder.sellID == 1 || menuFinder.sellID == 2){
            return "sell";
        }else if(location == 1){
            return "buy";
        }else{
            switch(item.type){
                case "potion": return item.type;
                case "spear": return item.type;
                case "bomb": return item.type;
                case "food": return item.type;
                case "scroll": return item.type;
                case "book": return item.type;
                case "misc": return item.type;
                case "usable": return item.type;
            }
            switch(GetComponent<RectTransform>().parent.GetComponent<ItemSlot>().location){
                case 0 : return "equip";
                case 1 : return "unequip";
                default: Debug.Log("Error"); return string.Empty;
            }
        }
    }

    /// <summary>
    /// Runs only when the inventory's pickUpItem accepts this item. A copy of the icon is then
    /// placed in the description slot, with the title, the description and a panel. Buy shows the
    /// full cost and sell shows half with integer division, e.g. 45 becomes 22.
    /// </summary>
    public void ShowItemDescription(){
        if(inv.pickUpItem(this)){
            GameObject duplicate = Instantiate(this.gameObject);
            Transform rt = duplicate.transform;
            if(location == 1){
                // Items with location 1 hide the copy's last child in the preview.
                rt.GetChild(rt.childCount-1).gameObject.SetActive(false);
            }
            
            
            string panelName;
            panelName = determineButtonPanel();

            Transform buttonPanel = menuFinder.openItemDescription(panelName);
            Transform slot = menuFinder.itemDescriptionSlot;

            menuFinder.itemTitle.GetComponent<Text>().text = item.name;
            menuFinder.itemDescription.GetComponent<Text>().text = getDescription();
            if(panelName == "buy"){
                try{
                Text text = buttonPanel.GetChild(0).GetChild(1).GetComponent<Text>();
                text.text = string.Format("{0}", getCost());
                }catch(Exception ex){
                    Debug.Log(ex);
                }
            }else if(panelName == "sell"){
                Text text = buttonPanel.GetChild(0).GetChild(1).GetComponent<Text>();
                text.text = string.Format("{0}",getCost()/2);
            }
            // The copy loses its Button so the preview cannot be clicked, then takes the slot's
            // scale and position.
            Destroy(rt.GetComponent<Button>());
            rt.SetParent(slot);
            rt.localScale = slot.localScale;
            rt.position = slot.position;

        }
        
        
        
        
    }

    public bool getEnchantableWeapon(){
        if(type == "weapon"){
            return isEnchantable;
        }
        return false;
    }

    public bool getEnchantableArmor(){
        if(type == "armor"){
            return isEnchantable;
        }
        return false;
    }

    public void setEffect(){
        this.effect = item.getEffect();
    }

    public string getEffect(){
        return this.effect;
    }

    /// <summary>
    /// Identified copies add 30 per bonus level, e.g. cost 100 with bonus 2 gives 160; unidentified
    /// ones cost the base price.
    /// </summary>
    public int getCost(){
        if(isDiscovered){
            return item.cost + (30*this.levelBonus);
        }
        return item.cost;
        
    }

    /// <summary>
    /// Maps a type to shop group 1 or 2, with 0 for any type not listed; staffs, and armor with ID
    /// above 123, go to group 2.
    /// </summary>
    public int getShopLocation(){
        switch(type){
            case "spear": 
            case "bomb":
            case "food":
            case "helmet":
            case "shield":
            case "misc":
                return 1;
            case "weapon": 
                if(item.weapontype == "Staff"){
                    return 2;
                }else{
                    return 1;
                }
            case "armor": 
                if(item.ID > 123){
                    return 2;
                }else{
                    return 1;
                }
            case "potion":
            case "scroll":
            case "ring":
                return 2;
            
        }
        return 0;
    }
    /// <summary>
    /// Items assigned to a shop are identified; a null shop changes nothing else.
    /// </summary>
    public void setShop(Shop shop){
        this.shop = shop;
        if(this.shop != null){
            setDiscovered(true);
            savedItem.isDiscovered = isDiscovered;
        }
        
    }
    public void setShopPosition(int shopPosition){
        this.shopPosition = shopPosition;
    }
    public int getShopPosition(){
        return shopPosition;
    }

    public Shop getShop(){
        return shop;
    }
}
