// Issue 6: the inventory and the shops, played through the host's scenes as a player plays them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Items are placed by writing their save keys and restarting, then checked through the bag's slot
/// objects and the screen's texts and buttons.
/// </summary>
public class InventoryTests
{
    // The game taken up again from the title, its bag as an earlier visit left it: slot, item id, quantity, level,
    // wear left, identified, first enchantment.
    static GameStatus Resume(params (int slot, int id, int qty, int level, float hp, bool known, int enchant)[] items)
    {
        // Each tuple becomes six keys ending in its slot number, the enchantment key also carrying
        // "|0" for the first enchantment; hp is the only float, so Game.Resume writes it with
        // SetFloat and the rest, known turned into 1 or 0, with SetInt. Keys of slots not named
        // keep whatever the save held.
        GameStatus gs = Game.Resume(items.SelectMany(i => new (string, object)[] { ("itemID" + i.slot, i.id), ("itemQty" + i.slot, i.qty),
            ("itemLevel" + i.slot, i.level), ("itemHp" + i.slot, i.hp), ("itemDiscovered" + i.slot, i.known ? 1 : 0),
            ("itemEnchantment" + i.slot + "|0", i.enchant) }).ToArray());
        Game.Tap("Skip");
        return gs;
    }

    /// <summary>
    /// Defaults: one item at level 1, full wear of 100, identified and unenchanted.
    /// </summary>
    static (int, int, int, int, float, bool, int) Item(int slot, int id, int qty = 1, int level = 1, float hp = 100, bool known = true, int enchant = 0)
    {
        return (slot, id, qty, level, hp, known, enchant);
    }

    /// <summary>
    /// Slots 0 to 23 are children of the bag panel and 24 up children of the equipped panel, so
    /// slot 28 is equipped child 4. A slot holding an item has one or three children with the item
    /// last; any other count gives null.
    /// </summary>
    static ItemData InSlot(GameStatus gs, int slot)
    {
        Inventory inv = gs.inventory.GetComponent<Inventory>();
        Transform t = slot < 24 ? inv.inventorySlotPanel.GetChild(slot) : inv.equipedSlotPanel.GetChild(slot - 24);
        return t.childCount == 1 || t.childCount == 3 ? t.GetChild(t.childCount - 1).GetComponent<ItemData>() : null;
    }

    [Fact]
    public void CarryItems()
    {
        Game.EnterPalace();
        // The taps below show ids 102, 41, 114 and 95 as Bread, Short Sword, Chain Mail and Ring
        // of Luck; the sword is at level 3, half worn and enchanted, the ring unidentified.
        GameStatus gs = Resume(Item(0, 102, qty: 3), Item(1, 41, level: 3, hp: 50, enchant: 1), Item(2, 114), Item(3, 95, known: false));
        Game.Tap("Bag");
        ItemData bread = InSlot(gs, 0), sword = InSlot(gs, 1);
        Assert.Equal("Bread", bread.name);
        Assert.Equal("3", bread.qtyText.text);
        Assert.True(Game.Shows("Lv:3"), Host.Screen());
        // Bag child 23 holds no item but the gold amount.
        Assert.Equal(gs.getGold() + "", gs.inventory.GetComponent<Inventory>().inventorySlotPanel.GetChild(23).GetComponentInChildren<Text>().text);
        // Wear 50 of 100 fills half the green bar.
        Assert.Equal(0.5f, sword.itemGreenBarImg.fillAmount);
        // An enchantment lights the inner child of the item's glow.
        Assert.True(sword.itemGlow.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        Game.Tap("Short Sword");
        Assert.True(Game.Shows("<color=yellow>+6 Attack</color>") && Game.Shows("Enchanted"));
        Assert.NotNull(Host.FindButton("Equip"));
        Game.Tap("CloseItem", "Chain Mail");
        Assert.True(Game.Shows("Requires 12 strength."));
        Game.Tap("CloseItem", "Ring of Luck");
        Assert.True(Game.Shows("Item not yet identified."));
        Game.Tap("CloseItem", "Bread");
        Assert.NotNull(Host.FindButton("Eat"));
    }

    [Fact]
    public void EquipAndUnequip()
    {
        Game.EnterPalace();
        // Ids 41, 40, 114, 92 and 93 appear as Short Sword, Dagger, Chain Mail, Ring of Strength
        // and Ring of Agility.
        GameStatus gs = Resume(Item(0, 41), Item(1, 40), Item(2, 114), Item(3, 92), Item(4, 93));
        SpriteRenderer weapon = gs.characterBuilderPlayer.transform.GetChild(7).GetComponent<SpriteRenderer>();
        Assert.Null(weapon.sprite);
        Game.Tap("Bag", "Short Sword", "Equip");
        // Slot 24 is the weapon slot; the sword's attack bonus is 4, the dagger's 3.
        Assert.Equal("Short Sword", InSlot(gs, 24).name);
        Assert.Equal(4, gs.adderAttack);
        Assert.NotNull(weapon.sprite);
        Game.Tap("Dagger", "Equip"); // the sword goes back to where the dagger was
        Assert.Equal("Dagger", InSlot(gs, 24).name);
        // The sword left slot 0 when equipped, so the swap puts it in slot 1 and leaves slot 0
        // empty.
        Assert.Equal("Short Sword", InSlot(gs, 1).name);
        Assert.Equal(3, gs.adderAttack);
        Game.Tap("Chain Mail", "Equip"); // it needs 12 strength
        // The refused mail stays in bag slot 2 and the armour slot, 27, stays empty.
        Assert.Equal("Chain Mail", InSlot(gs, 2).name);
        Assert.Null(InSlot(gs, 27));
        Game.Tap("Ring of Strength", "Equip", "Ring of Agility", "Equip"); // a warrior has one ring slot
        Assert.Equal("Ring of Strength", InSlot(gs, 28).name);
        Assert.Equal("Ring of Agility", InSlot(gs, 4).name);
        // 10 is two above the 8 this warrior starts with; the Strength scroll in UseItems takes
        // the same 8 to 9.
        Assert.Equal(10, gs.getStrength());
        Game.Tap("Dagger", "Unequip");
        // Unequipped, the dagger takes the empty bag slot 0.
        Assert.Equal("Dagger", InSlot(gs, 0).name);
        Assert.Null(weapon.sprite);

        // With bag slots 0 to 22 filled and 23 holding the gold, the bag is full, so the sword
        // can't come off.
        gs = Resume(Enumerable.Range(0, 23).Select(i => Item(i, 102)).Append(Item(24, 41)).ToArray());
        Game.Tap("Bag", "Short Sword", "Unequip");
        Assert.Equal("Short Sword", InSlot(gs, 24).name);
        Assert.True(Game.Shows("Inventory is full."));

        Game.EnterPalace("Rogue");
        gs = Resume(Item(0, 70));
        Game.Tap("Bag", "Buckler", "Equip"); // a rogue has no shield slot
        Assert.Equal("Buckler", InSlot(gs, 0).name);
    }

    [Fact]
    public void UseItems()
    {
        // Heal and Strength are looked up by effect because each game draws which potion and
        // scroll carries which effect.
        ItemDatabase db = Game.EnterPalace().inventory.GetComponent<ItemDatabase>();
        Item heal = db.FetchItemByID(db.getEffectID("Heal")), strength = db.FetchItemByID(db.getEffectID("Strength"));
        GameStatus gs = Resume(Item(0, 102, qty: 2), Item(1, heal.ID), Item(2, strength.ID), Item(3, 109), Item(4, 132),
            Item(5, 41, hp: 40), Item(6, 141), Item(7, 103));
        // Health 104 - 90 = 14; the bread brings it to 39, a gain of 25, and hunger from 60 to 0.
        gs.updateHealth(-90);
        gs.setHunger(60);
        Game.Tap("Bag", "Bread", "Eat");
        Assert.Equal(39, gs.currentHealth);
        Assert.Equal(0, gs.getHunger());
        Assert.Equal(1, InSlot(gs, 0).quantity);
        Game.Tap("Bag", heal.name, "Use");
        // The heal potion fills health back to its maximum, 104, and names its effect.
        Assert.Equal(104, gs.currentHealth);
        Assert.True(Game.Shows("It contains <color=aqua>heal</color>"));
        Assert.Null(InSlot(gs, 1));
        Game.Tap("Bag", strength.name, "Read");
        Assert.Equal(9, gs.getStrength());
        Game.Tap("Bag", "Gladiator Handbook", "Read");
        Assert.True(Game.Shows("Gladiator Handbook"));
        // The whetstone waits for an item to be chosen; the sword goes from level 1 to 2 and from
        // wear 40 back to 100.
        Game.Tap("CloseBook", "Whetstone", "Use", "Short Sword");
        Assert.Equal(2, InSlot(gs, 5).level);
        Assert.Equal(100, InSlot(gs, 5).getItemHp());
        Game.Tap("Clay Cup", "Discard");
        Assert.Null(InSlot(gs, 7));
        // Training uses up the item in slot 6 and gives experience.
        Game.Tap("CloseBag", "Trainer", "Train");
        Assert.True(gs.getExpRatio() > 0);
        Assert.Null(InSlot(gs, 6));
        gs = Resume(Item(28, 141)); // worn in a ring slot, it trains too
        Game.Tap("Trainer", "Train");
        Assert.True(gs.getExpRatio() > 0);
        Assert.Null(InSlot(gs, 28));
    }

    static ItemData[] Goods(GameStatus gs, string screen)
    {
        // Passing true also returns goods on hidden pages.
        return gs.Canvas.Find(screen + "/Stock/Goods").GetComponentsInChildren<ItemData>(true);
    }

    [Fact]
    public void Shops()
    {
        GameStatus gs = Game.EnterPalace();
        Game.Tap("Shop");
        ItemData[] goods = Goods(gs, "ShopScreen");
        Assert.Contains(goods, d => d.item.ID == 132);
        Assert.Contains(goods, d => d.type == "weapon");
        ItemData sword = goods.First(d => d.type == "weapon");
        int gold = gs.getGold(), cost = sword.getCost();
        Assert.Equal(cost + "", sword.transform.Find("PriceTag").GetComponent<Text>().text);
        Game.Tap("Next");
        // Next shows page 2, where the sword is not a button, and moves the lit dot.
        Assert.Null(Host.FindButton(sword.name));
        Transform dots = gs.Canvas.Find("ShopScreen/Stock/PageDots");
        Assert.True(dots.Find("Page2/On").gameObject.activeSelf && !dots.Find("Page1/On").gameObject.activeSelf);
        Game.Tap("Prev", "Next", "Page1", sword.name);
        Assert.True(Game.Shows(cost + ""));
        Game.Tap("Buy");
        Assert.Equal(gold - cost, gs.getGold());
        // The bought sword keeps the shop's level, comes identified and lands in slot 0.
        Assert.Equal(sword.level, InSlot(gs, 0).level);
        Assert.True(InSlot(gs, 0).getIsDiscovered());
        Game.Tap("Selling", sword.name);
        // Selling pays half the cost, rounded down by integer division: a cost of 25 sells for 12.
        Assert.True(Game.Shows(cost / 2 + ""));
        Game.Tap("Sell");
        Assert.Equal(gold - cost + cost / 2, gs.getGold());
        Assert.Null(InSlot(gs, 0));

        Game.Tap("Buying", goods.First(d => d.type == "food").name, "Buy", "Leave", "MagicShop");
        Assert.Contains(Goods(gs, "MagicShopScreen"), d => d.type == "potion");
        Game.Tap("Selling");
        Image food = InSlot(gs, 0).GetComponent<Image>();
        Assert.Null(Host.FindButton(food.name)); // the magic shop does not deal in food: it can't be picked
        // While selling in the magic shop the food is dimmed to alpha 0.25 and takes no taps; back
        // on Buying it takes taps again.
        Assert.Equal(0.25f, food.color.a);
        Game.Tap("Buying");
        Assert.True(food.raycastTarget);
        // Adding the negative of the gold leaves zero.
        gs.AddGold(-gs.getGold());
        Game.Tap(Goods(gs, "MagicShopScreen")[0].name, "Buy");
        Assert.True(Game.Shows("Not enough Gold!"));
        Assert.Null(InSlot(gs, 1));

        // Taken before the restart, the stock must come back the same, so it is read from the save
        // and not drawn again.
        int[] stock = Goods(gs, "ShopScreen").Select(d => d.item.ID).OrderBy(i => i).ToArray();
        gs = Resume(Enumerable.Range(1, 22).Select(i => Item(i, 103)).ToArray());
        gs.AddGold(1000);
        Game.Tap("Shop");
        Assert.Equal(stock, Goods(gs, "ShopScreen").Select(d => d.item.ID).OrderBy(i => i).ToArray());
        Game.Tap(Goods(gs, "ShopScreen")[0].name, "Buy");
        Assert.True(Game.Shows("Inventory is full."));
        // A purchase refused for lack of room takes no gold: 1000 stays.
        Assert.Equal(1000, gs.getGold());
    }

    // The first fight of chapter I, played (attack, or rest when the stamina is short) until done says so.
    static GameStatus Fight(System.Func<GameStatus, bool> done)
    {
        // The second's wait lets the arena load, and the GameStatus is found again in it. The loop
        // waits a quarter second while it isn't the player's turn, else attacks with 5 stamina or
        // more and rests below; it stops after 400 steps without failing, leaving the check to the
        // caller.
        Game.Tap("Arena", "Chapter1", "Opponent1");
        Host.Run(1);
        GameStatus gs = Game.Find<GameStatus>();
        for (int i = 0; i < 400 && !done(gs); i++)
            if (!gs.getPlayer().isTurn()) Host.Run(0.25f);
            else Game.Tap(gs.currentStamina >= 5 ? "Attack" : "Rest");
        return gs;
    }

    [Fact]
    public void FightingWearsWeaponAndArmour()
    {
        Game.EnterPalace();
        Resume(Item(24, 41, hp: 3), Item(27, 122, hp: 50));
        float armour = 50;
        // Once the sword has broken, the condition writes armour each time it is tested, so the
        // wear that ended the loop is the one checked below.
        GameStatus gs = Fight(g => InSlot(g, 24) == null && (armour = InSlot(g, 27).getItemHp()) < 50);
        Assert.Null(InSlot(gs, 24));
        Assert.Contains("Your <color=\"#FFF154FF\">Short Sword</color> broke!", gs.historyText.text.text);
        Assert.Null(gs.characterBuilderPlayer.transform.GetChild(7).GetComponent<SpriteRenderer>().sprite);
        // The bar shows wear over 100: wear 47 fills 0.47.
        Assert.Equal(armour / 100f, InSlot(gs, 27).itemGreenBarImg.fillAmount);
        // Armour wears in steps of 3, so 50 - armour is 3, 6 and so on.
        Assert.Equal(0, (50 - armour) % 3);
    }

    [Fact]
    public void TakeTheLoot()
    {
        Game.EnterPalace();
        Resume(Enumerable.Range(0, 22).Select(i => Item(i, 103)).Append(Item(24, 41)).ToArray()); // one slot left
        GameStatus gs = Fight(g => Host.FindButton("Palace") != null);
        ItemData[] loot = gs.lootShop.GetComponentsInChildren<ItemData>();
        Assert.True(loot.Length > 1, Host.Screen());
        Game.Tap(loot[0].name, "Take");
        // The first loot fills the one free slot, 22, with its id and quantity.
        Assert.Equal(loot[0].item.ID, InSlot(gs, 22).item.ID);
        Assert.Equal(loot[0].quantity, InSlot(gs, 22).quantity);
        Game.Tap(loot[1].name, "Take");
        Assert.True(Game.Shows("Inventory is full."));
        // The refused loot stays and is now first in the loot list.
        Assert.Equal(loot[1], gs.lootShop.GetComponentsInChildren<ItemData>()[0]);
    }

    [Fact]
    public void ScrollsAndToolsActOnTheItemThenChosenAndItStaysSo()
    {
        ItemDatabase db = Game.EnterPalace().inventory.GetComponent<ItemDatabase>();
        string[] scroll = new[] { "Enchant Weapon", "Identification", "Enchant Armor", "Discovery" }.Select(e => db.FetchItemByID(db.getEffectID(e)).name).ToArray();
        GameStatus gs = Resume(Item(0, db.getEffectID("Enchant Weapon")), Item(1, db.getEffectID("Identification")),
            Item(2, db.getEffectID("Enchant Armor")), Item(3, db.getEffectID("Discovery")), Item(4, 41), Item(5, 95, known: false), Item(6, 122), Item(7, 135));
        Game.Tap("Bag", scroll[0], "Read");
        // Enchant Weapon waits for a choice, and the armour in slot 6 can't be picked.
        Assert.False(InSlot(gs, 6).GetComponent<Image>().raycastTarget);
        Game.Tap("Short Sword");
        Assert.Contains("You have enchanted", gs.historyText.text.text);
        Game.Tap(scroll[1], "Read", "Ring of Luck");
        Assert.True(InSlot(gs, 5).getIsDiscovered());
        // Closing the bag drops Enchant Armor with nothing chosen, and the ring mail stays unlit.
        Game.Tap(scroll[2], "Read", "CloseBag");
        Assert.Contains("You did not enchant any item.", gs.historyText.text.text);
        Assert.False(InSlot(gs, 6).itemGlow.activeSelf);
        Game.Tap("Bag", "Hammer", "Use");
        Assert.False(InSlot(gs, 4).GetComponent<Image>().raycastTarget); // the hammer mends armour
        Game.Tap("Ring Mail");
        // The hammer raised the ring mail from level 1 to 2.
        Assert.Equal(2, InSlot(gs, 6).level);
        Game.Tap(scroll[3], "Read");
        Assert.Contains("You unlocked the next", gs.historyText.text.text);
        // Discovery unlocks enemy 3; the four scrolls are used up, leaving slots 0 to 3 empty.
        Assert.False(gs.getEnemy(3).getSavedCharacter().locked);
        Assert.True(Enumerable.Range(0, 4).All(i => InSlot(gs, i) == null));

        // A restart with no keys written: the enchantment, the identification and the new level
        // must come back from the save.
        gs = Resume();
        Assert.True(InSlot(gs, 4).itemGlow.activeSelf);
        Assert.True(InSlot(gs, 5).getIsDiscovered());
        Assert.Equal(2, InSlot(gs, 6).level);
    }
}
