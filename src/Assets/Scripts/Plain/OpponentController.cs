/*
 * Drives the computer opponent's turns. Start reads the current enemy from GameStatus and collects
 * its action IDs, skipping -1. Enemies with an ID of 27 or more are treated as bosses; every other
 * enemy gets a list of AvailableAction entries. update is fed elapsed time: at the start of the
 * opponent's turn it waits one second. Then, once the Player is in the thinking state and not
 * paused or waiting, it picks a move with doAction or doBossAction and queues it on the Player.
 * Boss scripts keep their phase across turns in showDialog, isCharging, actionDone and
 * isTransformed.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpponentController : MonoBehaviour 
{
	private GameObject opObj;
	private GameStatus gameStatus;
	private Player opponent;

	/// <summary>
	/// False at a turn's start, which triggers the one-second wait; true means the wait has run and
	/// a move is due.
	/// </summary>
	private bool startAction;
	private bool isWaiting;
	private float timeToWait;
	private float timeWaited;
	private Enemy currentEnemy;
	private List<Action> actionList;
	/// <summary>
	/// The enemy's action IDs with the -1 entries removed, in their original order.
	/// </summary>
	private int[] possibleAction;
	private int[] turnActions;
	private int[] actionsAllowed;
	private int ID;
	private bool isBoss;
	private bool isCharging;
	private bool actionDone;
	private bool showDialog;
	private bool isTransformed;
	public bool isPause;
	/// <summary>
	/// Set here after big boss moves and while true no move is made; nothing in this class sets it
	/// back to false.
	/// </summary>
	public bool isWait;
	private int actionCount;

	private List<AvailableAction> actionsInQueueList;

	void Start()
	{
		opObj = GameObject.Find ("Opponent");
		opponent = opObj.GetComponent<Player> ();
		gameStatus = opponent.getGameStatus ();
		gameStatus.setOpponentController (this);
		currentEnemy = gameStatus.currentEnemy;
		actionList = gameStatus.getActionList ();
		ID = currentEnemy.ID;
		actionCount = 0;
		// Two passes: count the entries that are not -1 to size the array, then copy them, so
		// {5,-1,8,-1} becomes {5,8}.
		int[] availableActions = currentEnemy.availableAction;

		for(int i = 0;i < availableActions.Length;i++)
		{
			if(availableActions[i] != -1)
				actionCount++;
		}
		possibleAction = new int[actionCount];
		int index = 0;
		for(int i = 0;i < availableActions.Length;i++)
		{
			if(availableActions[i] != -1)
				possibleAction[index++] = availableActions[i];
		}

		// Bosses get no action list, so only doBossAction may run for them.
		if (ID >= 27) 
		{
			isBoss = true;
		}
		if (isBoss == false) 
		{
			createActionList ();
		}
	} 

	public enum State
	{
		think,
		play,
		wait,
		finish
	}
	/// <summary>
	/// After a move, startAction is cleared, so another one-second wait comes before any further
	/// move while the turn lasts.
	/// </summary>
	public void update(float deltaTime)
	{
		if(isWaiting)
		{
			wait(deltaTime);
			return;
		}
		if(opponent.turn)
		{
			if(startAction == false)
			{
				startAction = true;
				timeToWait = 1; 
				isWaiting = true;
				timeWaited = 0;
			}
			else if(opponent.currentState == Player.State.thinking) 
			{
				if(!isPause)
				{
					// Returning here leaves startAction set, so the move is retried every frame
					// until isWait is cleared.
					if(isWait)
						return;
					if(!isBoss)
					{
						doAction();
					}
					else
					{
						doBossAction();
					}
					startAction = false;
				}
				
			}
		}

	}


	/// <summary>
	/// Clearing the charge stops a boss from firing its charged follow-up on its next move.
	/// </summary>
	public void interrupt()
	{
		isCharging = false;
	}


	void wait(float deltaTime)
	{
		timeWaited += deltaTime;
		if(timeWaited >= timeToWait)
		{
			isWaiting = false;
		}
	}

	/// <summary>
	/// Most paths end with actionDone set, so the next call only queues sleep and clears the flag,
	/// making moves alternate with sleeps. ID 29's first dialog returns without setting it, so its
	/// next call acts at once.
	/// </summary>
	private void doBossAction()
	{
		UnityEngine.Debug.Log("----------------------------------------->OPPONENT ACTION IN PROGRESS " + isBoss);
		float hpP = currentEnemy.getPercentHP();
		UnityEngine.Debug.Log ("DOING ACTION: ... PERCENT HP: " + hpP);
		//Only during boss battle
		if (actionDone) 
		{
			opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
			actionDone = false;
			return;
		}
		// First call shows dialog 0. Later, a charge makes the next real move bossSmash unless
		// interrupt clears it. Above 40% HP, charge and attack are equally likely; at or below, it
		// always attacks.
		if (ID == 27)
		{
				if(showDialog == false)
				{
					gameStatus.setUpDialog(0);
					gameStatus.showDialog();
					showDialog = true;
					actionDone = true;
				}
				else
				{
				if(isCharging == true)
				{
					opponent.opponentDoAction(new Player.actionInQueue(opponent.bossSmash));
					opponent.createTextBubble("SMASH!");
					isCharging = false;
					actionDone = true;
					isWait = true;
					return;
				}
				else
				{
					int[] chance;
					if(hpP > 0.4f)
						chance = new int[]{0,1};
					else
						chance = new int[]{1};
					int decision = getRandomValueFromArray(chance);
					switch(decision)
					{
					case 0:
						//charge
						opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCharge));
						opponent.createTextBubble("You just wait!");
						isCharging = true;
						break;
					case 1:
						opponent.opponentDoAction(new Player.actionInQueue(opponent.attack));
						opponent.createTextBubble("Here I come!");
						break;
					}
				}
			}
		}
		else if(ID == 28)
		{
			if(showDialog == false)
			{
				gameStatus.setUpDialog(1);
				gameStatus.showDialog();
				showDialog = true;
				actionDone = true;
			}
			else
			{
				// Charged: above 40% HP it shoots three times in four, above 20% it is half shoot,
				// half cast, otherwise it always casts.
				if(isCharging == true)
				{
					int[] chance;
					if(hpP > 0.4f)
						chance = new int[]{0,0,0,1};
					else if(hpP > 0.2f)
						chance = new int[]{1,1,0,0};
					else
						chance = new int[]{1};
					int choice = getRandomValueFromArray(chance);
					switch(choice)
					{
					case 0:
						opponent.opponentDoAction(new Player.actionInQueue(opponent.boss2Shoot));
						opponent.createTextBubble("Catch!");
						break;
					case 1:
						opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCast));
						opponent.createTextBubble("HAA!");
						break;
					}
					isCharging = false;
					actionDone = true;
					isWait = true;
				}
				else
				{
					// Not charged: above 40% HP half ultimate, half charge; otherwise always the
					// ultimate.
					int[] chance;
					if(hpP > 0.4f)
						chance = new int[]{0,0,1,1};
					else
						chance = new int[]{0};
					int choice = getRandomValueFromArray(chance);
					switch(choice)
					{
					case 0:
						opponent.opponentDoAction(new Player.actionInQueue(opponent.bossUlt));
						opponent.createTextBubble("Come here!");
						isWait = true;
						break;
					case 1:
						opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCharge));
						opponent.createTextBubble("AAAH!");
						isCharging = true;
						break;
					}
				}
			}
		}
		else if(ID == 29)
		{
			// Two phases. First it shows dialog 2, charges, then starts its transform, which
			// resets showDialog so the transformed phase opens with dialog 3.
			if(isTransformed == false)
			{
				if(showDialog == false)
				{
					gameStatus.setUpDialog(2);
					gameStatus.showDialog();
					showDialog = true;
					return;
				}

				else
				{
					if(isCharging == true)
					{
						opponent.opponentDoAction(new Player.actionInQueue(opponent.bossStartTransform));
						isCharging = false;
						isTransformed = true;
						showDialog = false;
						isWait = true;
					}
					else
					{
						opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCharge));
						isCharging = true;
					}
				}
			}
			else
			{
				if(showDialog == false)
				{
					gameStatus.setUpDialog(3);
					gameStatus.showDialog();
					showDialog = true;
					actionDone = true;
				}
				else
				{
					// Choice 1 is the ultimate and anything else a cast: half and half above 20%
					// HP, four in five ultimate below.
					if(isCharging == true)
					{
						int[] chance;
						if(hpP > 0.2f)
							chance = new int[]{0,0,1,1};
						else
							chance = new  int[]{1,1,1,1,0};

						int choice = getRandomValueFromArray(chance);
						switch(choice)
						{
						case 1:
							opponent.opponentDoAction(new Player.actionInQueue(opponent.bossUlt));
							break;
						default:
							opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCast));
							break;
						}
						opponent.createTextBubble("SMASH");
						isCharging = false;
						actionDone = true;
						isWait = true;
					}
					else
					{
						// Above 40% HP half attack, half charge; otherwise it always attacks.
						int[] chance;
						if(hpP > 0.4f)
							chance = new int[]{0,0,1,1};
						else
							chance = new int[]{0};
						int choice = getRandomValueFromArray(chance);
						switch(choice)
						{
						case 0:
							opponent.opponentDoAction(new Player.actionInQueue(opponent.boss3Attack));
							opponent.createTextBubble("Die!");
							isWait = true;
							break;
						case 1:
							opponent.opponentDoAction(new Player.actionInQueue(opponent.bossCharge));
							opponent.createTextBubble("CHARGE");
							isCharging = true;
							UnityEngine.Debug.Log ("Decide to: Block");
							break;
						}

					}
				}
			}
		}
		else if(ID == 30)
		{
			// Integer Random.Range(0,2) gives 0 or 1, and both cases share one branch, so each of
			// these enemies always makes the same move.
			switch(UnityEngine.Random.Range(0,2))
			{
			case 0:
			case 1:
				opponent.opponentDoAction(new Player.actionInQueue(opponent.critterAttack));
				opponent.createTextBubble("Grr!");
				break;
			}
		}
		else if(ID == 31)
		{
			switch(UnityEngine.Random.Range(0,2))
			{
			case 0:
			case 1:
				opponent.opponentDoAction(new Player.actionInQueue(opponent.attack));
				opponent.createTextBubble ("Grr!");
				break;
			}
		}
		else if(ID == 32)
		{
			switch(UnityEngine.Random.Range(0,2))
			{
			case 0:
			case 1:
				opponent.opponentDoAction(new Player.actionInQueue(opponent.attack));
				opponent.createTextBubble ("Graw!");
				break;
			}
		}
		else
		{
			switch(UnityEngine.Random.Range(0,2))
			{
			case 0:
			case 1:
				opponent.opponentDoAction(new Player.actionInQueue(opponent.critterAttack));
				opponent.createTextBubble("Whooo!");
				break;
			}
		}

		actionDone = true;
	}



	/// <summary>
	/// Each entry wraps the shared Action at actionList[ID] and takes its position in
	/// possibleAction as its own ID.
	/// </summary>
	private void createActionList()
	{
		actionsInQueueList = new List<AvailableAction> ();
		for (int i = 0; i < possibleAction.Length; i++) 
		{
			Action tempAction = new Action (actionList[possibleAction[i]],currentEnemy);
			actionsInQueueList.Add (new AvailableAction (possibleAction[i],i,actionList[possibleAction[i]],currentEnemy,opponent));
		}
	}

	/// <summary>
	/// Only id 0 has lines, one of three chosen at random; any other id returns "LINE!".
	/// </summary>
	private string getBossSpeech(int id)
	{
		switch(id)
		{
		case 0:
			switch(getRandom(3))
			{
			case 0:
				return "Die " + gameStatus.getClass().ToLower() + "!";
			case 1:
				return "Here I'come!";
			case 2:
				return "HaHaHa!";
			}
			break;
		case 1:
			break;
		case 2:
			break;
		}
		return "LINE!";
	}


	private int getRandom(int possibilities)
	{
		return UnityEngine.Random.Range (0,possibilities);
	}
	/// <summary>
	/// Picks a slot uniformly, so repeated values weight the outcome: {0,0,0,1} gives 0 three times
	/// in four.
	/// </summary>
	private int getRandomValueFromArray(int[] array)
	{
	return array [UnityEngine.Random.Range (0, array.Length)];	
	}


	/// <summary>
	/// Does nothing for bosses, whose list is never built.
	/// </summary>
	public void refreshActionList()
	{
		if (actionsInQueueList == null)
			return;
		for (int i = 0; i < actionsInQueueList.Count; i++) 
		{
			actionsInQueueList[i].reset ();
		}
	}

	/// <summary>
	/// Keeps each entry whose initialize returns true, sorted so the highest priority comes first.
	/// </summary>
	private void doAction()
	{
		int size = 0;

		List<AvailableAction> usableActions = new List<AvailableAction> ();

		for (int i = 0; i < actionsInQueueList.Count; i++) 
		{

			AvailableAction candidate = actionsInQueueList[i];
			bool isAvailable = candidate.initialize ();
			if(isAvailable)
			{
				size++;
				usableActions.Add(candidate);
			}
			
		}
		usableActions.Sort ();
		UnityEngine.Debug.Log ("Possible actions found:" + size);

		// With exactly two usable actions it sleeps two times in three and blocks otherwise.
		if(size == 2)
		{
			int[] chance = new int[]{0,0,1};
			if(chance[UnityEngine.Random.Range (0,chance.Length)] == 0)
				opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
			else
			{
				opponent.opponentDoAction(new Player.actionInQueue(opponent.block));
				opponent.createTextBubble("Come at me!");
			}
			return;
		}
		// The roll is 0 to 999. Above 850 it takes the second best, from 101 to 850 the best, and
		// from 0 to 100 the lowest; with three usable actions, a roll of 50 picks index 2.
		int decisionResult = UnityEngine.Random.Range (0, 1000);

		int index = 0;
		if(decisionResult > 850)
		{
			index = 1;
		}
		else
			if(decisionResult > 100)
		{
			index = 0;
		}
		else
		{
			index = size - 1;
		}
		AvailableAction action = usableActions[index];
		// The chosen entry is marked as cast even when the frozen branch then replaces it.
		int activateAction = action.cast ();
	
		// While frozen, only a top entry with priority 9000 or more is used; otherwise the turn is
		// a sleep.
		if(opponent.getIsFrozen())
		{
			if(usableActions[0].getPriority() >= 9000)
			{
				activateAction = usableActions[0].cast();
			}
			else
			{
				opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
				return;
			}
		}

		// IDs 0 to 3 map to fixed moves; any other ID is a spell, whose cast time, name and Action
		// are handed to setNextCast before opponentCast is queued.
		switch(activateAction)
		{
		case 0:
			opponent.opponentDoAction(new Player.actionInQueue(opponent.attack));
			opponent.createTextBubble("Attack");
			break;
		case 1:
			opponent.opponentDoAction(new Player.actionInQueue(opponent.block));
			opponent.createTextBubble("Come at me!");
			break;
		case 2:
			opponent.opponentDoAction(new Player.actionInQueue(opponent.shout));
			break;
		case 3:
			opponent.opponentDoAction(new Player.actionInQueue(opponent.sleep));
			break;
		default:
			opponent.setNextCast(action.getCastTime(),action.getActionName(),action.getAction());
			opponent.opponentDoAction(new Player.actionInQueue(opponent.opponentCast));
			break;

		}
	}



}
