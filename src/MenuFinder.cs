using UnityEngine;
using UnityEngine.UI; //Needed to call UI Objects such as Text

public class MenuFinder : MonoBehaviour {
    public GameObject descriptionPanel; //item description panel
    public GameObject InventoryBackButtonParent; //Back button to close inventory
    public Transform EquipmentPanel; //Player Equipment panel
    public Transform InventorySlotPanel;
    public Transform itemDescriptionSlot; //Item Description Slot Place Holder

    //Item Description Objects
    public Transform itemDescription;
    public Transform itemTitle;

    //Button Panel Objects
    public Transform buttonPanelEquip;
    public Transform buttonPanelUnequip;
    public Transform buttonPanelThrowable;
    public Transform buttonPanelPotion;
    public Transform buttonPanelFood;
    public Transform buttonPanelScroll;
    public Transform buttonPanelBook;
    public Transform buttonPanelNothing;
    public Transform buttonPanelSell;
    public Transform buttonPanelBuy;
    private Transform buttonPanel;
    public Inventory inv;
    public bool isPalace;
    public int location;
    public int sellID = 0;
    public Transform openItemDescription(string buttonPanelString) { //When and item slot is clicked, the panel opens expecting a button command and a message
        getButtonPanel(buttonPanelString); //had to convert all these commands to strings because Unity OnClick() doesn't fit for events where data is stored in an Object
        descriptionPanel.gameObject.SetActive(true);
        buttonPanel.gameObject.SetActive(true);
        if (InventoryBackButtonParent != null) {
            InventoryBackButtonParent.SetActive(false);
        }
        return buttonPanel;
    }
    public void closeItemDescription() {
        inv.dropItem(); //Ensures the item slot is empty so its not duplicated
        descriptionPanel.gameObject.SetActive(false); //Hide the description panel by deactivating it
        if (InventoryBackButtonParent != null) {
            InventoryBackButtonParent.SetActive(true);
        }
        if (buttonPanel != null) {
            buttonPanel.gameObject.SetActive(false); //Hide the current button panel being used
        }
        if (itemDescriptionSlot.childCount != 0) {
            if (itemDescriptionSlot.GetChild(0) != null) {
                Destroy(itemDescriptionSlot.GetChild(0).gameObject); //destroy the item icon that shows up in an item description
            }
        }
    }

    public void setLocation(int i) { //This sets location in inventory for use of the sell button (0=player inventory,1=shop inventory,2=magic shop inventory)
        location = i;
    }
    private void getButtonPanel(string buttonPanelString) { //Click button take an item from the specified inventory via button commands (such as Buy or Sell or Equip or Use)

        if (sellID != 0) { //For when a shop button is pressed instead of call method in Inventory
            buttonPanel = buttonPanelSell;
            return;
        }
        if (location == 1 || location == 2) { //If an item is clicked in a shop inventory display the buy button
            buttonPanel = buttonPanelBuy;
            return;
        }


        switch (buttonPanelString) { //Determines which button panel to display
            case "equip":
                buttonPanel = buttonPanelEquip;
                break;
            case "unequip":
                buttonPanel = buttonPanelUnequip;
                break;
            case "potion": //Potions don't need to be identified to use, so display the correct description

                buttonPanel = buttonPanelPotion;
                buttonPanel.GetComponent<Transform>().GetChild(1).gameObject.SetActive(true);
                break;
            case "scroll":
                if (location == 3) {
                    buttonPanel = buttonPanelNothing;
                } else {
                    buttonPanel = buttonPanelScroll;
                }
                break;
            case "book":
                if (location == 3) {
                    buttonPanel = buttonPanelNothing;
                } else {
                    buttonPanel = buttonPanelBook;
                }
                break;
            case "food":
                if (location == 3) {
                    buttonPanel = buttonPanelNothing;
                } else {
                    buttonPanel = buttonPanelFood;
                }
                break;
            case "usable":
                if (location == 3) {
                    buttonPanel = buttonPanelNothing; //for quest items in the dungeon such as rune stones
                } else {
                    buttonPanel = buttonPanelPotion; //Don't need to identify to quaff all usable items
                    buttonPanel.GetComponent<Transform>().GetChild(1).gameObject.SetActive(false); //hide the identified field for non potion items (such as food)
                }
                break;
            case "sell":
                buttonPanel = buttonPanelSell;
                break;
            case "buy":
                buttonPanel = buttonPanelBuy;
                break;
            case "misc":
                buttonPanel = buttonPanelNothing;
                break;
            default:
                buttonPanel = buttonPanelThrowable;
                break;
        }
    }
    public void closeDescription() { //Call this button's onclick on the description popup panel
        if (InventoryBackButtonParent != null) {
            InventoryBackButtonParent.GetComponent<Transform>().GetChild(0).GetComponent<Button>().onClick.Invoke(); //Resets any changes to the buttons and items within
        }
        buttonPanel.gameObject.SetActive(false);
    }

    public void setInventory() { //Changed to different shops will reset back to normal inventory
        sellID = 0;
        inv.revealAllItems();
        inv.gameStatus.getPlayer().playSound("equip");
    }
    public void setShopSelling() { //normal shop only sells food, scrolls, potions, usables, and misc
        sellID = 1;
        inv.hideItems("magic");
    }
    public void setMagicShopSelling() { //magic shop sells only weapons, armor, helmets, shields, etc (such as bombs and spears)
        sellID = 2;
        inv.hideItems("shop");
    } //These methods will filter what is visible to the player based on type and calls the Inventory to filter the items accordingly
}
