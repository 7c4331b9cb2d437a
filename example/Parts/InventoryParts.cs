// The inventory and the shops, with their prefabs: built into the Palace, and the inventory into the BattleScene.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class InventoryParts
{
    /// <summary>
    /// These prefabs are made once by BuildPrefabs and shared by every inventory and shop; Build
    /// and BuildShop read them, so BuildPrefabs must run first.
    /// </summary>
    static GameObject slot, shopSlot, item, gold, pageDot, priceTag, sellAnimation, enchantAnimation;

    public static void BuildPrefabs()
    {
        slot = Prefabs.Make("Slot", typeof(Image), typeof(ItemSlot));
        shopSlot = Prefabs.Make("ShopSlot", typeof(ItemSlot));
        // Location 1 is set on the shop slot and on the equipment slots in Build; bag slots leave
        // it unset.
        shopSlot.GetComponent<ItemSlot>().location = 1;

        // RectTransform is a Transform type, so Host.Make passes it to the GameObject constructor
        // instead of adding it as a component.
        item = Prefabs.Make("Item", typeof(RectTransform), typeof(Image), typeof(Button), typeof(ItemData));
        ItemData data = item.GetComponent<ItemData>();
        Host.Label("Level", item.transform);
        Host.Label("Qty", item.transform);
        data.itemGlow = Host.Make("Glow", item.transform, typeof(Image));
        Transform marks = Host.Make("Enchantments", data.itemGlow.transform).transform;
        // Three Enchantment marks sit under the glow, all hidden.
        for (int i = 0; i < 3; i++) Host.Make("Enchantment", marks).SetActive(false);
        data.itemBar = Host.Make("Bar", item.transform);
        data.itemGreenBarImg = Host.Add<Image>("Wear", data.itemBar.transform);
        // Tapping an item opens its description.
        item.GetComponent<Button>().onClick.AddListener(data.ShowItemDescription);

        gold = Prefabs.Make("GoldItem");
        Host.Label("GoldAmount", gold.transform);

        // PageName renames each copy of this dot in its Start.
        pageDot = Prefabs.Make("PageDot", typeof(Button), typeof(PageIndicator), typeof(PageName));
        Host.Label("Page", Host.Make("On", pageDot.transform).transform);
        pageDot.GetComponent<Button>().onClick.AddListener(pageDot.GetComponent<PageIndicator>().goToPage);

        priceTag = Prefabs.Make("PriceTag", typeof(Text));
        // Both animations are built the same way; only their names differ.
        sellAnimation = Animation("SellAnimation");
        enchantAnimation = Animation("EnchantAnimation");
    }

    // A short effect that plays when it shows and removes itself at its end (SellAnimation.destroy).
    static GameObject Animation(string name)
    {
        GameObject go = Prefabs.Make(name, typeof(Animator), typeof(SellAnimation));
        // "play" lasts 0.5 s and calls destroy at its end.
        go.GetComponent<Animator>().runtimeAnimatorController = BattlePrefabs.Controller(BattlePrefabs.Clip("play", 0.5f, "destroy", 0.5f));
        go.AddComponent<DefaultState>().clip = "play";
        return go;
    }

    // The object "Inventory" (Inventory, its ItemDatabase and MenuFinder) with the bag panel ("Bag" opens it, "CloseBag"
    // closes it), the item description with its button panels, the warning and the book screens. Set gameStatus.scene and
    // gameStatus.Player first.
    public static Inventory Build(Transform canvas, GameStatus gameStatus)
    {
        // This flag decides only the potion and throwable panels below.
        bool battle = gameStatus.scene == "BattleScene";
        GameObject holder = Host.Make("Inventory", canvas, typeof(ItemDatabase), typeof(Inventory), typeof(MenuFinder));
        Inventory inv = holder.GetComponent<Inventory>();
        MenuFinder finder = holder.GetComponent<MenuFinder>();
        gameStatus.inventory = holder;
        inv.gameStatus = gameStatus;
        // Reading Player from gameStatus.Player is why that field must be set before Build.
        inv.player = gameStatus.Player.GetComponent<Player>();
        inv.menuFinder = finder;
        finder.inv = inv;
        inv.inventorySlot = slot;
        inv.inventoryItem = item;
        inv.goldItem = gold;
        inv.sellAnimationPrefab = sellAnimation;
        inv.enchantAnimationPrefab = enchantAnimation;
        // goldText starts empty; each BuildShop grows it by one Gold label.
        inv.goldText = new Text[0];

        GameObject bag = inv.inventoryPanel = Host.Make("BagPanel", holder.transform);
        inv.inventorySlotPanel = Host.Make("Slots", bag.transform).transform;
        inv.equipedSlotPanel = Host.Make("Equipment", bag.transform).transform;
        // Six equipment slots are made, two of them named "Ring"; each gets an Empty child and a
        // hidden Glow.
        foreach (string place in new[] { "Weapon", "Helmet", "Shield", "Armor", "Ring", "Ring" })
        {
            Transform equipSlot = Host.Make(place, inv.equipedSlotPanel, typeof(ItemSlot)).transform;
            equipSlot.GetComponent<ItemSlot>().location = 1;
            Host.Make("Empty", equipSlot);
            Host.Make("Glow", equipSlot).SetActive(false);
        }
        finder.InventoryBackButtonParent = Host.Make("BagBack", bag.transform);
        // CloseBag runs finder.setInventory first and then hides the bag, since listeners run in
        // the order they are added.
        Host.Button("CloseBag", finder.InventoryBackButtonParent.transform, finder.setInventory).onClick.AddListener(() => bag.SetActive(false));
        bag.SetActive(false);
        // Bag is made as a direct child of the canvas; the BattleScene moves it into its Actions
        // panel afterwards.
        Host.Button("Bag", canvas, () => bag.SetActive(true));

        Transform description = (finder.descriptionPanel = Host.Make("ItemDescription", canvas)).transform;
        finder.itemDescriptionSlot = Host.Make("ItemShown", description).transform;
        finder.itemTitle = Host.Label("ItemTitle", description).transform;
        finder.itemDescription = Host.Label("ItemText", description).transform;
        Host.Button("CloseItem", description, finder.closeItemDescription);
        // Each item kind gets its own panel held by the finder; buttonPanelNothing holds Discard
        // alone.
        finder.buttonPanelEquip = Panel(description, inv, ("Equip", inv.equipItem));
        finder.buttonPanelUnequip = Panel(description, inv, ("Unequip", inv.unequipItem));
        finder.buttonPanelFood = Panel(description, inv, ("Eat", inv.eatItem));
        finder.buttonPanelScroll = Panel(description, inv, ("Read", inv.readScrollItem));
        finder.buttonPanelBook = Panel(description, inv, ("Read", inv.readBookItem));
        finder.buttonPanelNothing = Panel(description, inv);
        // Child 1 of the potion panel shows for potions only (MenuFinder): throwing happens in the arena.
        finder.buttonPanelPotion = battle ? Panel(description, inv, ("Use", inv.consumeItem), ("Throw", inv.throwItem))
            : Panel(description, inv, ("Use", inv.consumeItem));
        // Outside the arena, a throwable's panel has only Discard.
        finder.buttonPanelThrowable = battle ? Panel(description, inv, ("Throw", inv.throwItem)) : Panel(description, inv);
        // The description starts hidden, as do the warning and the book below.
        description.gameObject.SetActive(false);

        WarningScreen warning = inv.warningScreen = Host.Add<WarningScreen>("Warning", canvas);
        warning.warningText = Host.Label("WarningText", warning.transform);
        Host.Button("OK", warning.transform, warning.hideWarningWindow);
        warning.gameObject.SetActive(false);

        BookScreen book = inv.readBookScreen = Host.Add<BookScreen>("Book", canvas);
        book.title = Host.Label("BookTitle", book.transform);
        book.picture = Host.Add<Image>("Picture", book.transform);
        Host.Button("CloseBook", book.transform, () => book.gameObject.SetActive(false));
        book.gameObject.SetActive(false);
        return inv;
    }

    /// <summary>
    /// Each panel gets its listed buttons and then Discard last, and starts hidden.
    /// </summary>
    static Transform Panel(Transform description, Inventory inv, params (string name, UnityAction onClick)[] buttons)
    {
        Transform panel = Host.Make("Buttons", description).transform;
        foreach ((string name, UnityAction onClick) b in buttons) Host.Button(b.name, panel, b.onClick);
        Host.Button("Discard", panel, inv.discardItem);
        panel.gameObject.SetActive(false);
        return panel;
    }

    // Buy, sell and take: the button's second child shows the price (ItemData.ShowItemDescription).
    static Transform PricePanel(Transform description, string name, UnityAction onClick)
    {
        Transform panel = Host.Make(name + "Panel", description).transform;
        Transform button = Host.Button(name, panel, onClick).transform;
        // Coin must stay before Price, keeping Price as the button's second child.
        Host.Make("Coin", button);
        Host.Label("Price", button);
        panel.gameObject.SetActive(false);
        return panel;
    }

    // shopType 0: the shop, 1: the magic shop, 2: the loot of a won fight (becomes gameStatus.lootShop). Build the inventory
    // first. A shop's screen (the object named name: gold, "Buying", "Selling", "Leave", the goods with "Prev", "Next" and the
    // page dots) starts closed: the scene opens it. The loot is the object named name holding its slots; it fills when
    // it is first shown.
    public static Shop BuildShop(string name, Transform canvas, GameStatus gameStatus, int shopType)
    {
        // The inventory is read from gameStatus.inventory, which Build sets, so Build must come
        // first.
        Inventory inv = gameStatus.inventory.GetComponent<Inventory>();
        MenuFinder finder = inv.menuFinder;
        Transform description = finder.descriptionPanel.transform;
        if (shopType == 2)
        {
            Shop loot = Host.Make(name, canvas, typeof(Shop)).GetComponent<Shop>();
            Setup(loot, inv, true, false);
            // Loot gets eight copies of shopSlot and none of the shop's gold label, arrows or page
            // dots.
            for (int i = 0; i < 8; i++) Object.Instantiate(shopSlot, loot.transform);
            // The loot's Take panel goes into buttonPanelBuy, so in a scene with loot that field
            // holds Take, and the Buy/Sell branch below is skipped.
            finder.buttonPanelBuy = PricePanel(description, "Take", inv.takeItem);
            gameStatus.lootShop = loot;
            return loot;
        }
        // Buy and Sell are made only by the first shop of an inventory; later shops, such as the
        // magic shop, share them.
        if (finder.buttonPanelBuy == null)
        {
            finder.buttonPanelBuy = PricePanel(description, "Buy", inv.buyItem);
            finder.buttonPanelSell = PricePanel(description, "Sell", inv.sellItem);
        }
        GameObject panel = Host.Make(name, canvas);
        // Resize copies into a one-larger array; after two shops, goldText holds two labels, one
        // per shop.
        System.Array.Resize(ref inv.goldText, inv.goldText.Length + 1);
        inv.goldText[inv.goldText.Length - 1] = Host.Label("Gold", panel.transform);
        GameObject stock = Host.Make("Stock", panel.transform);
        Shop shop = Host.Make("Goods", stock.transform, typeof(Shop)).GetComponent<Shop>();
        Setup(shop, inv, false, shopType == 1);
        // flipPage takes 0 for Prev and 1 for Next; Prev starts hidden.
        shop.arrowLeft = Host.Button("Prev", stock.transform, () => shop.flipPage(0)).gameObject;
        shop.arrowLeft.SetActive(false);
        shop.arrowRight = Host.Button("Next", stock.transform, () => shop.flipPage(1)).gameObject;
        shop.pageDotPanel = Host.Make("PageDots", stock.transform).transform;
        shop.pageIndicatorPrefab = pageDot;
        GameObject bag = inv.inventoryPanel;
        // Buying shows the goods and hides the bag, Selling does the reverse (in the magic shop's
        // selling mode for shopType 1), and Leave hides both; each runs its finder call first.
        Host.Button("Buying", panel.transform, finder.setInventory).onClick.AddListener(() => { stock.SetActive(true); bag.SetActive(false); });
        Host.Button("Selling", panel.transform, shopType == 1 ? finder.setMagicShopSelling : finder.setShopSelling)
            .onClick.AddListener(() => { stock.SetActive(false); bag.SetActive(true); });
        Host.Button("Leave", panel.transform, finder.setInventory).onClick.AddListener(() => { panel.SetActive(false); bag.SetActive(false); });
        panel.SetActive(false);
        return shop;
    }

    static void Setup(Shop shop, Inventory inv, bool isLoot, bool isMagic)
    {
        shop.inventory = inv;
        shop.shopMenuFinder = inv.menuFinder;
        shop.slotPrefab = shopSlot;
        shop.priceTagPrefab = priceTag;
        // isLoot is true only on the shopType 2 path; isMagic is true only for shopType 1.
        shop.isLoot = isLoot;
        shop.isMagic = isMagic;
    }
}

// The host's names for the page dots the shop makes (copies of one prefab, told apart on screen by their place): "Page1" …
public class PageName : MonoBehaviour
{
    /// <summary>
    /// The name is the page id plus one: id 0 gives "Page1", id 2 gives "Page3".
    /// </summary>
    void Start() { name = "Page" + (GetComponent<PageIndicator>().id + 1); }
}
