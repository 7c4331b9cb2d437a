/*
 * Holds combat numbers, built either directly from enemy values or from an Item plus a level
 * bonus. The item constructor reads special bonus values: -1 yields all zeros, and -2 yields only
 * half damage and defence. Any other value adds the bonus to each non-zero base stat.
 */
using UnityEngine;

public class ItemStats{
    public int strength;
    public int agility;
    public int intellect;
    public int luck;
    public int hp;
    public int mp;
    public int sp;
    public int dmg;
    public int def; 
    public int ability;
    public int stun;
    public int bleed;
    public int crit;
    public int evade;
    public int lifesteal;
    public int bounce;
    public int miss;
    public int[] enchantment;
    public bool isWeapon;
    public bool isArmor;
    public int bonus;

    // Basic constructor for enemies
    public ItemStats(int strength, int agility, int intellect, int luck, int hp, int mp, int sp, int dmg, int def,
     int ability, int stun, int bleed, int crit, int evade, int lifesteal, int bounce, int miss){
        this.strength = strength;
        this.agility = agility;
        this.intellect = intellect;
        this.luck = luck;
        this.hp = hp;
        this.mp = mp;
        this.sp = sp;
        this.dmg = dmg;
        this.def = def;
        this.ability = ability;
        this.stun = stun;
        this.bleed = bleed;
        this.crit = crit;
        this.evade = evade;
        this.lifesteal = lifesteal;
        this.bounce = bounce;
        this.miss = miss;
    }

    // Item Constructor
    public ItemStats(Item item, int[] enchantment, string type, int levelBonus){
        if(levelBonus == -1){
            levelBonus = 0;
        }
        else if(levelBonus == -2){
            // Half stats are truncated after the bonus is zeroed, e.g. dmg 7 gives 3.5 and then 3.
            levelBonus = 0;
            dmg = (int)(item.dmg/2f + levelBonus);
            def = (int)(item.def/2f + levelBonus);
        }else{
            
            // A real bonus is stored and added to each non-zero stat. Health and stamina gain 5
            // per level and mana 4, e.g. base hp 20 with bonus 2 gives 30; ability is not scaled.
            this.bonus = levelBonus;
            if(item.strength != 0){
                this.strength = item.strength + levelBonus;
            }if(item.agility != 0){
                this.agility = item.agility + levelBonus;
            }if(item.intellect != 0){
                this.intellect = item.intellect + levelBonus;
            }if(item.luck != 0){
                this.luck = item.luck + levelBonus;
            }
            if(item.hp != 0){
                this.hp = item.hp + (levelBonus * 5);
            }
            if(item.mp != 0){
                this.mp = item.mp + (levelBonus *4);
            }
            if(item.sp != 0){
                this.sp = item.sp + (levelBonus * 5);
            }
            if(item.dmg != 0){
                this.dmg = item.dmg + levelBonus;
            }if(item.def != 0){
                this.def = item.def + levelBonus;
            }if(item.ability != 0){
                this.ability = item.ability;
            }if(item.stun != 0){
                this.stun = item.stun + levelBonus;
            }if(item.bleed != 0){
                this.bleed = item.bleed + levelBonus;
            }if(item.critical != 0){
                this.crit = item.critical + levelBonus;
            }
            if(item.evade != 0){
                this.evade = item.evade + levelBonus;
            }if(item.lifesteal != 0){
                this.lifesteal = item.lifesteal + levelBonus;
            }if(item.bounce != 0){
                this.bounce = item.bounce + levelBonus;
            }
            // miss is copied from accuracy without scaling.
            this.miss = item.accuracy;
            // Arrays are references, so this field points at the caller's array; checkEnchantment
            // only replaces the field, not that array.
            this.enchantment = enchantment;
            checkEnchantment();
            if(type == "armor"){
                this.isArmor = true;
            }else if(type == "weapon"){
                this.isWeapon = true;
            }
        }
        
    }

    /// <summary>
    /// Leaves enchantment null when no entry is 1; otherwise the array stays as given.
    /// </summary>
    private void checkEnchantment(){
        bool hasEnchantment = false;
        for(int i=0; i < enchantment.Length; i++){
            if(enchantment[i] == 1){
                hasEnchantment = true;
                break;
            }
        }
        if(!hasEnchantment){
            enchantment = null;
        }
    }
}
