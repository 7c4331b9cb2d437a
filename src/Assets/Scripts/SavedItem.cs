/*
 * Persistent record for one inventory slot, where ID -1 marks an empty slot. ItemData writes
 * quantity, level, HP, enchantment flags, battle count and discovered state into it as they
 * change, and sort moves the empty records to the end.
 */
using UnityEngine;

public class SavedItem {
    public int qty = -1;
    public int ID = -1;
    public int level = 1;
    public float itemHp = 1;
    public int currentSlotID = -1;
    public int[] enchantment = new int[3];
    public int equipedBy;
    public int battleCount;
    public bool isDiscovered;

    public SavedItem(int i){
        currentSlotID = i;
    }

    /// <summary>
    /// Returns every field to the empty-slot values, including a currentSlotID of -1 rather than
    /// the constructor's slot.
    /// </summary>
    public void reset(){
        
        Debug.Log("Reset");
        ID = -1;
        qty = -1;
        level = 1;
        itemHp = 1;
        currentSlotID = -1;
        enchantment = new int[3];
        equipedBy = 0;
        battleCount = 0;
        isDiscovered = false;
    }
    private void setSlotID(int i){
        currentSlotID = i;
    }
    public void enchant(int index){
        enchantment[index] = 1;
    }
    /// <summary>
    /// Copies the current values from a live ItemData; enchantment flags and battle count are not
    /// copied here.
    /// </summary>
    public void setItemData(ItemData itemData){
        qty = itemData.quantity;
        ID = itemData.item.ID;
        level = itemData.level;
        itemHp = itemData.getItemHp();
        isDiscovered = itemData.getIsDiscovered();
    }
    public override string ToString()
    {
        return string.Format("savedItemID: {0}, QTY: {1}, Level: {2}", ID, qty, level);
    }
    /// <summary>
    /// Builds a new array with filled records first, in their original order, and empty ones after
    /// them in reverse order: [A, empty1, B, empty2] becomes [A, B, empty2, empty1]. Every element
    /// must be non-null.
    /// </summary>
    public static SavedItem[] sort(SavedItem[] someArray){
        int length = someArray.Length;
        SavedItem[] newArray = new SavedItem[length];
        int nextFilledIndex = 0;
        int nextEmptyFromEnd = 1;
        for(int i=0; i < length; i++){
            SavedItem si = someArray[i];
            if(si.ID == -1){
                newArray[length - nextEmptyFromEnd] = si;
                nextEmptyFromEnd ++;
            }else{
                newArray[nextFilledIndex] = si;
                nextFilledIndex++;
            }
        }
        return newArray;
    }
}
