/*
 * Wraps one enemy action with a per-round priority score, so it can be ranked against the enemy's
 * other actions. initialize checks the action's stamina and mana cost against the enemy and sets
 * the priority from the action category and the state of the fight. cast marks the action as used
 * and reset clears that mark. CompareTo puts higher priority first, so a sorted list has the best
 * candidate at index 0.
 */
using UnityEngine;
using System;

public class AvailableAction : IComparable<AvailableAction>
{
public	int actionID;
public	int ID;
	private bool justCast;
	private bool isPassive;
	private Action action;
	private Enemy currentEnemy;
	private Player opponent;
	private int priority;
public 	AvailableAction(int actionID, int ID,Action action, Enemy currentEnemy, Player opponent)
	{
		this.opponent = opponent;
		this.action = action;
		this.actionID = actionID;
		this.ID = ID;
		this.currentEnemy = currentEnemy;
		// Category -1 marks a passive action: reset leaves it alone and initialize always rejects
		// it.
		if(action.category == -1)
		{
			isPassive = true;
		}
	}

	public Action getAction()
	{
		return action;
	}

	/// <summary>
	/// Action ID 0 never sets justCast, so it stays usable every round; any other ID is locked out
	/// until reset.
	/// </summary>
	public int cast()
	{
		if (actionID != 0) 
		{
			justCast = true;
		}
		return actionID;
	}

	public bool getCast()
	{
		return justCast;
	}

	/// <summary>
	/// Passive actions keep their state; the others get their cast mark cleared and priority back
	/// to -100.
	/// </summary>
	public void reset()
	{
		if(isPassive)
			return;
		justCast = false;
		priority = -100;
	}
	public float getCastTime()
	{
		return action.getCastTime ();
	}
	public string getActionName()
	{
		return action.getName ();
	}
	public string getActionTitle()
	{
		return action.getTitle ();
	}

	/// <summary>
	/// Reversed comparison, so priorities 150, 10 and 300 sort as 300, 150, 10.
	/// </summary>
	public int CompareTo(AvailableAction other)
	{
		if (other.priority > priority) 
		{
			return 1;
		}
		else if(other.priority < priority)
		{
			return -1;
		}
		return 0;
	}

	public override string ToString ()
	{
		return string.Format ("ID: {0} - Action: {1}", ID, action.getTitle ());
	}

	public int getPriority()
	{
		return priority;
	}

	public bool initialize()
	{
		// A used or passive action is rejected and drops another 1000 on each call until reset
		// restores -100.
		if(isPassive ||justCast)
		{
			priority = priority - 1000;
			return false;
		}
		bool activate = false;

		// Action ID 3 is always usable and keeps whatever priority it already had.
		if(actionID == 3)
		{
			activate = true;
			return true;
		}

		float currentSP = currentEnemy.currentSP;
		float currentMP = currentEnemy.currentMP;
		float hpP = currentEnemy.getPercentHP();

		// If either cost is more than the enemy has, no case runs, false is returned and the
		// priority is left unchanged.
		if(action.getStaminaCost() <= currentSP && action.getManaCost() <= currentMP)
		{
			switch(action.category)
			{
			case 0:
				priority = 150;
				activate = true;
				break;
			case 1:
				priority = 10;
				activate = true;
				break;
			// Priority rises as health falls: at 95% HP rejected, at 85% 10, at 60% 100, at 40%
			// 200.
			case 2:
				if (hpP >= 0.9f) 
				{
					priority = -100;
					activate = false;
				}
				else if (hpP > 0.8f)
				{
					priority = 10;
					activate = true;
				}
				else if(hpP > 0.5f)
				{
					priority = 100;
					activate = true;
				}
				else 
				{
					priority = 200;
					activate = true;
				}
				break;
			// Used only while the opponent lacks an effect named after this action; category 4
			// checks the opponent's own opponent instead.
			case 3:
				if(!opponent.hasEffect(action.getName()))
				{
					priority = 300;
					activate = true;
				}break;
			case 4:
				if(!opponent.getOpponent().hasEffect(action.getName()))
				{
					priority = 300;
					activate = true;
				}break;
			// The 9000 priority is what the controller's frozen check looks for.
			case 5:
				if (opponent.getIsFrozen()) 
				{
					priority = 9000;
					activate = true;
				}break;
			case 6:
				if(!opponent.hasEffect(action.getName()))
				{
					priority = 100;
					activate = true;
				}break;
			// MP ratio 0.2 gives 1000, 0.5 gives 100, and above 0.7 the action is rejected.
			case 103:
				if (currentEnemy.getMPRatio() <= 0.3f) 
				{
					priority = 1000;
					activate = true;
				}
				else if(currentEnemy.getMPRatio () <= 0.7f)
				{
					priority = 100;
					activate = true;
				}
				else
				{
					priority = -100;
					activate = false;
				}
				break;
			}
		}
		return activate;
	}
}
