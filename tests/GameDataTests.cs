// Issue 3: the items' data and the rules the jobs rest on (learned actions, looks, action stats), through the host's scenes.
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test makes its own game through Game.StartNew or Game.EnterPalace, so no test relies on a
/// save left by another; Game.Resume then starts again over the save the test itself made.
/// </summary>
public class GameDataTests
{
    // A new game, a warrior chosen (choosing a class makes the opponents anew).
    static GameStatus Gladiators()
    {
        // StartNew deletes every saved preference and seeds Random with 1, so the opponents that
        // tapping Warrior makes come out the same on each run.
        Game.StartNew();
        Game.Tap("Start", "Warrior");
        return Game.Find<GameStatus>();
    }

    // From Gladiators: the warrior, three points on strength, enters the Palace and closes the tutorial.
    static GameStatus Palace()
    {
        // Follows Gladiators without a new start, so the enemies drawn there are the ones the
        // Palace shows; the half second lets the next screen load before Skip and Close are
        // tapped.
        Game.Tap("AddStrength", "AddStrength", "AddStrength", "Apply", "Begin");
        Host.Run(0.5f);
        Game.Tap("Skip", "Close");
        return Game.Find<GameStatus>();
    }

    // Slot `slot` holding action `id`, learned into the same learned slot as the order-th learned (GameStatus.saveActions).
    static (string, object)[] Learned(int slot, int id, int order) => new (string, object)[] { ("savedActionisLearned" + slot, 1),
        ("savedActionlearnedSlotId" + slot, slot), ("savedActionactionId" + slot, id), ("savedActionStatic" + slot, order) };

    /// <summary>
    /// Asks the database for ids 0 to 199; an id with no item gives null, which the i?.type test
    /// drops, and the names come back in id order so two calls compare position by position.
    /// </summary>
    static string[] Effects(GameStatus gs, string type)
    {
        ItemDatabase db = gs.inventory.GetComponent<ItemDatabase>();
        return Enumerable.Range(0, 200).Select(db.FetchItemByID).Where(i => i?.type == type).Select(i => i.getEffectName()).ToArray();
    }

    [Fact]
    public void EveryItemLoadsAndTenPotionsAndSevenScrollsDrawTheirEffectsOnceForTheGame()
    {
        GameStatus gs = Game.EnterPalace();
        ItemDatabase db = gs.inventory.GetComponent<ItemDatabase>();
        int[] ids = JsonDocument.Parse(File.ReadAllText(Application.dataPath + "/StreamingAssets/Items.json")).RootElement
            .EnumerateArray().Select(e => e.GetProperty("id").GetInt32()).ToArray();
        // Ids must run 0, 1, 2 and on without a gap, duplicate or reordering, so an item's id is
        // also its place in the file.
        Assert.Equal(Enumerable.Range(0, ids.Length), ids);
        Assert.All(ids, id => Assert.Equal("inventory_" + id, db.FetchItemByID(id).Sprite.name));
        string[] potions = Effects(gs, "potion"), scrolls = Effects(gs, "scroll");
        // The effects of the potions and scrolls, in id order, must be exactly the saved lists,
        // and both pools they are drawn from must be empty afterwards.
        Assert.Equal(ItemDatabase.savedEffectList, potions);
        Assert.Equal(ItemDatabase.savedScrollList, scrolls);
        Assert.Equal(new[] { 10, 7 }, new[] { potions.Distinct().Count(), scrolls.Distinct().Count() });
        Assert.Empty(ItemDatabase.potionEffectList.Concat(ItemDatabase.scrollEffectList));
        Assert.All(Enumerable.Range(0, 10), id => Assert.NotNull(db.FetchItemByID(id).getEffect()));
        // Resume starts again without deleting the save, so equal arrays here mean the draw is
        // read back, not made anew.
        gs = Game.Resume();
        Assert.Equal(potions, Effects(gs, "potion"));
        Assert.Equal(scrolls, Effects(gs, "scroll"));
    }

    [Fact]
    public void ThePalaceUnlearnsTheMostRecentlyLearnedBeyondFourPlusAbility()
    {
        Game.EnterPalace();
        // Slots 0 to 3 are learned in the new game; slots 4, 5 and 6 are added with orders 7, 5
        // and 6. With room for 4 + ability actions, five here, only the lowest order, slot 5, is
        // kept: slot 6 (order 6) and slot 4 (order 7) are unlearned, the last learned going first.
        GameStatus gs = Game.Resume(Learned(4, 25, 7).Concat(Learned(5, 26, 5)).Concat(Learned(6, 27, 6)).ToArray());
        int[] learned = gs.getSavedActionList().Where(a => a.isLearned).Select(a => a.slotID).ToArray();
        Assert.Equal(new[] { 0, 1, 2, 3, 5 }, learned);
        Assert.Equal(4 + gs.getAbility(), learned.Length);
    }

    [Fact]
    public void AHoodHidesTheHairAndAWeaponShowsItsSprite()
    {
        GameStatus gs = Game.EnterPalace();
        Inventory inv = gs.inventory.GetComponent<Inventory>();
        inv.addItemToInventory(11, 1);
        inv.addItemToInventory(41, 1);
        Game.Tap("Bag", "Leather Hood", "Equip", "Short Sword", "Equip");
        SavedCharacterDisplay look = gs.getPlayerSavedCharacter();
        Transform figure = gs.characterBuilderPlayer.transform;
        // getSprite and the figure's children share indices: 6 is the head item, 7 the weapon, and
        // child 3 is the hair that hidesHair turns off.
        Assert.True(look.hidesHair);
        Assert.False(figure.GetChild(3).gameObject.activeSelf);
        Assert.Equal("character_items_helmets_1", look.getSprite(6).name);
        Assert.Equal("character_items_weapons_1", look.getSprite(7).name);
        Assert.Equal(look.getSprite(7), figure.GetChild(7).GetComponent<SpriteRenderer>().sprite);
        Game.Tap("Leather Hood", "Unequip");
        // Unequipping clears sprite 6, shows the hair again and hides the head layer.
        Assert.Null(look.getSprite(6));
        Assert.True(figure.GetChild(3).gameObject.activeSelf);
        Assert.False(figure.GetChild(6).gameObject.activeSelf);
    }

    [Fact]
    public void APassivesStatsReachAnEnemyInThePalaceAndThePlayerInTheArena()
    {
        GameStatus gs = Gladiators();
        System.Func<Enemy, float[]> pools = e => new[] { e.HP, e.MP, e.SP };
        // Picks the first enemy below id 27 with an action whose stats add health, mana or
        // stamina; entries below zero in availableAction are skipped before getActionByID is
        // called.
        Enemy enemy = gs.getEnemyList().First(e => e.ID < 27 && e.availableAction.Any(a => a >= 0 && gs.getActionByID(a).getActionStats() is ItemStats s && s.hp + s.mp + s.sp > 0));
        // Read before the Palace is entered, so these are the pools without items or passives.
        float[] before = pools(enemy);
        gs = Palace();
        enemy = gs.getEnemy(enemy.ID);
        ItemDatabase db = gs.inventory.GetComponent<ItemDatabase>();
        Item[] worn = enemy.items.Where(i => i >= 0).Select(db.FetchItemByID).ToArray();
        ItemStats[] passives = enemy.availableAction.Where(a => a >= 0).Select(a => gs.getActionByID(a).getActionStats()).Where(s => s != null).ToArray();
        // In the Palace each pool must be its earlier value plus the worn items' and the passives'
        // stats: health 100 with a +10 item and a +20 passive must read 130.
        Assert.Equal(new[] { before[0] + worn.Sum(i => i.hp) + passives.Sum(s => s.hp), before[1] + worn.Sum(i => i.mp) + passives.Sum(s => s.mp),
            before[2] + worn.Sum(i => i.sp) + passives.Sum(s => s.sp) }, pools(enemy));

        gs = Game.Resume(Learned(4, 25, 5)); // toughness: +20 health
        // Read in the Palace before the fight; the arena's GameStatus, found again after the scene
        // change, must show 20 more.
        float health = gs.health;
        Game.Tap("Skip", "Arena", "Chapter1", "Opponent1");
        Host.Run(1);
        Assert.Equal(health + 20, Game.Find<GameStatus>().health);
    }
}
