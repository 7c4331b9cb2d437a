/*
 * An action built from a JSON entry. The first constructor parses every field plus an optional
 * stats block; the second copies an existing action for an enemy. Damage is scaled on every read
 * by the owner's level: the enemy's when one is set, otherwise the player's from GameStatus.
 * getChance rolls the action's chance.
 */
using UnityEngine;
using LitJson;

public class Action
{
	public int category; //-1 passive, otherwise how the enemy chooses it (AvailableAction)
	public int type; //0 combat, 1 utility, 2 specialization, 3 nobody draws it
	public int isMagic; //0 meets armor, 1 magic armor, 2 no armor
	public int chance; //per cent for the effect to strike
	public bool isSelf;
	public bool sticks;
	public int chargingTime;
	private string name, title;
	private float damage, staminaCost, manaCost, castTime;
	private int turns;
	private ItemStats actionStats;
	private GameStatus gameStatus;
	private Enemy enemy;

	public Action(JsonData action, GameStatus gameStatus)
	{
		this.gameStatus = gameStatus;
		name = action["name"].ToString();
		title = action["title"].ToString();
		category = (int)action["category"];
		type = (int)action["type"];
		isMagic = (int)action["isMagic"];
		damage = (float)(double)action["damage"];
		staminaCost = (float)(double)action["stamina"];
		manaCost = (float)(double)action["mana"];
		castTime = (float)(double)action["castTime"];
		turns = (int)action["turns"];
		chance = (int)action["chance"];
		isSelf = (bool)action["isSelf"];
		sticks = (bool)action["sticks"];
		chargingTime = (int)action["chargingTime"];
		// The stats block is optional, and a key missing inside it reads as 0; without the block
		// actionStats keeps its default.
		if(action.ContainsKey("stats"))
		{
			JsonData stats = action["stats"];
			System.Func<string, int> stat = key => stats.ContainsKey(key) ? (int)stats[key] : 0;
			actionStats = new ItemStats(stat("strength"), stat("agility"), stat("intellect"), stat("luck"), stat("hp"), stat("mp"), stat("sp"), stat("dmg"), stat("def"),
				stat("ability"), stat("stun"), stat("bleed"), stat("crit"), stat("evade"), stat("lifesteal"), stat("bounce"), stat("miss"));
		}
	}

	//the enemy's copy: its damage follows the enemy's level
	public Action(Action action, Enemy enemy)
	{
		this.enemy = enemy;
		gameStatus = action.gameStatus;
		name = action.name;
		title = action.title;
		category = action.category;
		type = action.type;
		isMagic = action.isMagic;
		damage = action.damage;
		staminaCost = action.staminaCost;
		manaCost = action.manaCost;
		castTime = action.castTime;
		turns = action.turns;
		chance = action.chance;
		isSelf = action.isSelf;
		sticks = action.sticks;
		chargingTime = action.chargingTime;
		actionStats = action.actionStats;
	}

	public string getName()
	{
		return name;
	}

	public string getTitle()
	{
		return title;
	}

	public float getStaminaCost()
	{
		return staminaCost;
	}

	public float getManaCost()
	{
		return manaCost;
	}

	public float getCastTime()
	{
		return castTime;
	}

	//10% more damage for each level of its owner above the first
	public float getDamage()
	{
		int level = enemy != null ? enemy.level : gameStatus.getLevel();
		// For example, damage 20 at level 3 gives 20 × (1 + 2 × 0.1) = 24, and at level 1 the
		// damage is unchanged.
		return damage * (1f + (level - 1) * 0.1f);
	}

	public int getTurns()
	{
		return turns;
	}

	public bool getChance()
	{
		// Random.Range with ints excludes its upper bound, so the roll is 0 to 99. A chance of 30
		// succeeds on 30 of the 100 values, 0 never succeeds, and 100 or more always does.
		return Random.Range(0, 100) < chance;
	}

	public ItemStats getActionStats()
	{
		return actionStats;
	}
}
