/*
 * Drives one fighter in a turn-based duel, either the player or the opponent, and also plays idle
 * animations for the same character outside the battle scene. An outer loop calls update and
 * lateUpdate each frame. In battle, update either counts down a pending wait or moves the body
 * forward, back or into an evade. A turn runs startTurn, then an action such as attack, cast,
 * shout, block or sleep, and ends with finishTurn, which calls the paired instance's startTurn.
 * Melee, effect and enchantment damage lands through applyDamage on the receiving instance, which
 * reads the player's stats or gameStatus.currentEnemy depending on isPlayer. Timed effects live in
 * effectList and are ticked at each turn start; flags such as isAsleep, isBroken or isWeaken, set
 * through the public setters, change how turns and damage resolve.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class Player : MonoBehaviour {

	/// <summary>
	/// Maximum health; Awake copies it into currentHealth.
	/// </summary>
	public int health;
	private int currentHealth;
	public GameStatus gameStatus;
	public GameObject dimBlock;
	public characterPicture characterPicture;
 
 	/// <summary>
 	/// Sign applied to the translation in moving(). move sets it to forward or -forward, and stop
 	/// resets it to forward.
 	/// </summary>
 	public int direction = 1;

   	/// <summary>
   	/// +1 for the instance named "Player" and -1 for the mirrored opponent. Positions are
   	/// multiplied by it in comparisons, so one code path serves both facing directions.
   	/// </summary>
   	public int forward = 1;
	private Moving movement;
	/// <summary>
	/// True from startTurn until finishTurn. isTurn, isMoving, freeze and the sleep and stun
	/// setters read it to know whether this side currently holds the turn.
	/// </summary>
	public  bool turn;
	public State currentState;
	private float speed = 2f;
	public float accelerationX;
	private MenuManager menuManager;
	public float angularSpeed;
	public float maxAngle;

	/// <summary>
	/// Filled in Awake from GameStatus. Start then resolves its Player component into
	/// opponentPlayer, through which finishTurn, shouts and damage reach the other side.
	/// </summary>
	private GameObject opponent;
	private Player opponentPlayer;

	private  GameObject floatingTextObject;
	public GameObject buttonsToHidePanel;
	/// <summary>
	/// Cleared by checkIfAlive when a hit is fatal. updateEffectList checks it after each effect so
	/// it stops ticking once this side has died.
	/// </summary>
	private bool alive = true;

	/// <summary>
	/// World position captured in Awake. Backward movement ends when the body passes this point,
	/// evade pulls toward it, and moveShaddow measures the shadow's vertical gap from it.
	/// </summary>
	private Vector2 initialPosition;
	private Vector2 opponentPosition;

	public Transform playerTransform;
	public Transform spriteTransform;
	public Transform spriteShaddow;

	/// <summary>
	/// Active timed effects, looked up by effectName. There is at most one entry per name, because
	/// createEffect resets an existing entry instead of adding a second one.
	/// </summary>
	private List<Effect> effectList = new List<Effect> ();

	private string playerString;

	private string opponentString;

	/// <summary>
	/// Chooses whose stats this instance reads and writes: true uses GameStatus's own player
	/// fields, false uses gameStatus.currentEnemy. Outside the battle scene it is forced to true.
	/// </summary>
	private bool isPlayer;

	/// <summary>
	/// Wait timer: waitFor sets timeToWait and zeroes timeWaited, and wait() adds each frame's
	/// deltaTime until the total reaches timeToWait.
	/// </summary>
	private float timeToWait;
	private float timeWaited;
	private bool isWaiting;

	/// <summary>
	/// Set by block and reset at the start of this side's own next turn, so the opponent's hits in
	/// between are halved in applyDamage.
	/// </summary>
	private bool isBlocking;
	private  bool isShouting;
	private bool isFrozen;
	private bool isBerserk;
	private bool isHaste;
	private bool isWeaken;
	private bool isResurrect;
	private bool isBroken;
	private bool isCharging;
	private bool isAsleep;
	private bool isStunned;
	/// <summary>
	/// Turn count handed to startCharging. startTurn fires the charged spell at this side's next
	/// turn while isCharging is still set.
	/// </summary>
	private int turnsToCharge;
	/// <summary>
	/// Melee damage queued by attack or critterAttack. hitPlayer or critPlayer apply it and reset
	/// it to 0, so a second call deals nothing.
	/// </summary>
	private float nextDamage;

	/// <summary>
	/// Callback stored by waitFor and run once, then cleared, when the wait ends.
	/// </summary>
	public actionInQueue nextAction;
	public actionInQueue spellCharged;
	public bool isPalace;
	private int turnCount;
	public Transform effectPanel;
 	public GameObject effectImagePrefab;
 	private string nextCastString;
 	private float nextCastTime;
 	/// <summary>
 	/// Forward-movement limit on x. Start sets it to 1.5 times the opponent's x, and boss 27
 	/// overrides it in setBoss.
 	/// </summary>
 	private float hitPositionX;
  	
  	public bool isBoss;
  	public bool isCritter;
  	private int bossID;
  	public GameObject pivotObject;

  	private bool isGameOver;
  	private Transform playerCanvas;
  	/// <summary>
  	/// Base font size for floating combat text; floatText multiplies it by the requested size
  	/// factor.
  	/// </summary>
  	private int CBTsize;
  	/// <summary>
  	/// Five pooled floating-text objects. floatText fills the first inactive one, so at most five
  	/// texts show at once.
  	/// </summary>
  	private GameObject[] CBTprefab = new GameObject[5];
  	private GameObject DUSTprefab;
  	private GameObject textBubblePrefab;
  	private AudioSource audioSource;

  	private int[] enchantmentWeapon;
  	private int[] enchantmentArmor;
  	private bool isBattleScene;
  	private float dt;
  	/// <summary>
  	/// Idle-animation interval outside battle. After each roll it is re-drawn between 3 and 6 in
  	/// the units of deltaTime.
  	/// </summary>
  	private float dtMax = 5f;
  	/// <summary>
  	/// Stays true until this side takes a hit with positive damage. The enemy's killPlayerAnimation
  	/// reads it on the player for the "untouchable" trophy.
  	/// </summary>
  	private bool untouchable = true;

  	private Vector2 shaddowInitialPosition;

  	/// <summary>
  	/// Action resolved by setNextCast. cast uses it instead of a lookup by name when actionID is
  	/// -1.
  	/// </summary>
  	private Action nextActionToCast;
  	private Action chargingAction;
  	private Action currentAction;
  	/// <summary>
  	/// 0, 1 or 2, set by checkForHunger. It raises damage taken in applyDamage and the miss chance
  	/// in isMiss.
  	/// </summary>
  	private int hungerLevel;

  	/// <summary>
  	/// Counts every applyDamage call on this instance. A kill on the first hit unlocks the
  	/// "instakill" trophy.
  	/// </summary>
  	private int timesDamaged;

  	private GameObject deadExplosionObject;

	/// <summary>
	/// Signature of callbacks queued by waitFor and opponentDoAction, such as finishTurn, resurrect
	/// or callGameWonScreen.
	/// </summary>
	public delegate void actionInQueue();


	/// <summary>
	/// MAIN UPDATE LOOP
	/// </summary>
	/// <param name="deltaTime">Delta time.</param>
	public void update(float deltaTime){

		// In battle a pending wait blocks movement entirely. Only after it expires does moving()
		// run again on later frames.
		if(isBattleScene)
		{
			if (isWaiting) {
				wait (deltaTime);
				return;
			}
			moving (deltaTime);
		}
		else
		{
			// Outside battle, the character idles: dt accumulates until it passes dtMax, then a
			// random animation is tried.
			dt += deltaTime;
			if(dt > this.dtMax)
			{
				// A jump plays half the time. Otherwise a flip plays with a 25% chance, which is
				// 12.5% of the rolls overall; in the remaining 37.5% nothing plays.
				if(this.getChance(50)){
					spriteTransform.GetComponent<Animator>().SetTrigger("jump");
				}
				else if(this.getChance(25))
				{
					spriteTransform.GetComponent<Animator>().SetTrigger("flip");
				}
				
				dt = 0;
				dtMax = UnityEngine.Random.Range(3f,6f);
				
			}
			// Effects also tick every frame outside battle, not once per turn as in startTurn.
			updateEffectList();
		}


	}

	public void lateUpdate(float deltaTime)
	{
		if(spriteTransform != null)
		{
			// Keeps the shadow under the sprite horizontally while keeping the shadow's own
			// height, so jumps and lunges don't lift it.
			this.spriteShaddow.position = new Vector2(spriteTransform.position.x,spriteShaddow.position.y);
		}

	}


	public void moveShaddow(Vector2 position)
	{
		// Saves the current shadow position so the parameterless overload can restore it. The y
		// offset is half the gap between the start height and the shadow: with initial y 0 and
		// shadow y -1, the gap is 1 and the shadow goes to position.y - 0.5.
		this.shaddowInitialPosition = this.spriteShaddow.position;
		float diffY = initialPosition.y - spriteShaddow.position.y;
		this.spriteShaddow.position = new Vector3(position.x, position.y - (diffY / 2));
	}

	/// <summary>
	/// Restores the position saved by the other overload; it must have been called first.
	/// </summary>
	public void moveShaddow(){
		this.spriteShaddow.position = this.shaddowInitialPosition;
	}


	/// <summary>
	/// Runs before Start. gameStatus and characterPicture must already be assigned, because both
	/// are read here.
	/// </summary>
	void Awake(){
		
		this.audioSource = GetComponent<AudioSource>();

		turnCount = 0;
		movement = Moving.Stop;
		currentState = State.thinking;
		currentHealth = health;
		// The first child is treated as the animated sprite; every Animator trigger in this class
		// goes through spriteTransform.
		playerTransform = this.gameObject.GetComponent<RectTransform>();
		spriteTransform = playerTransform.GetChild (0).GetComponent<Transform> ();
		initialPosition = new Vector2 (this.gameObject.transform.position.x, this.gameObject.transform.position.y);

		// Floating text and bubbles attach to a "PlayerCanvas" child in battle, or to the canvas
		// supplied by characterPicture elsewhere.
		if(gameStatus.scene == "BattleScene")
		{
			playerCanvas = playerTransform.FindChild("PlayerCanvas");
			this.isBattleScene = true;
		}
		else
		{
			playerCanvas = characterPicture.getPlayerCanvas();
		}
		// The object's name picks the side. "Player" faces right with forward 1; any other
		// non-palace instance is the opponent, mirrored with forward -1.
		if(this.gameObject.name == "Player")
		{
			opponent = gameStatus.Opponent;
			opponentString = "Opponent";
			playerString = "Player" ;
			forward = 1;
			isPlayer = true;
		}
		else if(!isPalace)
		{
			// When isPalace is set and the name is not "Player", neither branch runs, so opponent
			// stays null and Start skips the opponent lookup.
			opponent = gameStatus.Player;
			playerString = "Opponent";
			opponentString = "Player";
			this.forward = -1;
			// Mirrors the root and the sprite child, and turns children 1 and 2 half a turn around
			// the up axis, so this side faces the player.
			this.playerTransform.localScale = new Vector3 (-1, 1, 1);
			this.playerTransform.GetChild (0).localScale = new Vector3 (-1, 1, 1);
			this.playerTransform.GetChild (1).Rotate (Vector3.up, 180);
			this.playerTransform.GetChild (2).Rotate (Vector3.up, 180);
		}
		// Outside battle there is no separate sprite child to drive, so animations and castings
		// target the root transform.
		if (!isBattleScene) {
			isPlayer = true;
			this.spriteTransform = this.playerTransform; // castings are given to player not the sprite is not set
		}

		// Must run after playerCanvas and forward are set, because the pooled texts are parented
		// to that canvas and scaled by forward.
		this.setUpExtras();
	}

	public int getTurnCount()
	{
		return turnCount;
	}

	public bool getUntouchable()
	{
		return untouchable;
	}

	public int[] getEnchantmentWeapon()
	{
		return this.enchantmentWeapon;
	}

	public int[] getEnchantmentArmor()
	{
		return this.enchantmentArmor;
	}

	/// <summary>
	/// Takes pooled objects once and reuses them for the whole fight: five combat-text slots, one
	/// dust effect and one text bubble.
	/// </summary>
	private void setUpExtras(){
		this.CBTsize = 40;

		for(int i=0; i<this.CBTprefab.Length;i++)
		{
			this.CBTprefab[i] = ObjectPooler.getPrefab("CBT");
			Transform t = this.CBTprefab[i].GetComponent<Transform>();
			t.SetParent(this.playerCanvas);
			t.localPosition = this.playerCanvas.transform.position;
			// The x scale follows forward, matching the mirroring applied to the opponent in
			// Awake.
			t.localScale = new Vector3(1 * this.forward,1,1);
			t.GetComponent<Text>().text = string.Empty;
			t.GetComponent<Text>().fontSize = this.CBTsize;

		}


		this.DUSTprefab = ObjectPooler.getPrefab("dust");

		this.textBubblePrefab = ObjectPooler.getPrefab("textBubble");
		Transform tbt = this.textBubblePrefab.GetComponent<Transform>();
		tbt.SetParent(this.playerCanvas);
		tbt.position = this.playerCanvas.transform.position;
		tbt.localScale = new Vector3(1,1,1);

		Transform tbScale = this.textBubblePrefab.GetComponent<Transform>().GetChild(0).GetChild(0);
		// Only the bubble's inner content is flipped by forward; the bubble root keeps unit scale.
		tbScale.localScale = new Vector3(forward * tbScale.localScale.x, 1,1);

	}


	/// <summary>
	/// Runs after every Awake, so the opponent's Awake has already set up its fields before they
	/// are read here.
	/// </summary>
	void  Start () {

		this.menuManager = GameObject.Find("Canvas").transform.GetComponent<MenuManager>();
		if(opponent != null)
		{
			opponentPosition = opponent.transform.position;
			opponentPlayer = opponent.GetComponent<Player>();
			// Example: with the opponent at x = 4, the limit is 6; a right-facing attacker turns
			// back only after passing x = 6, unless the trigger collision stops it first.
			hitPositionX = opponentPosition.x * 1.5f;
		}
	}


	public void setSpeed(float speed)
	{
		this.speed = speed;
	}

	/// <summary>
	/// Needs Start to have run, because several cases call opponentPlayer. Calling
	/// opponentPlayer.finishTurn ends the other side's turn, which in turn calls this instance's
	/// startTurn, so the boss acts next.
	/// </summary>
	public void setBoss(int val)
	{

		this.isBoss = true;
		this.bossID = val;
		switch(bossID)
		{
			case 27:
				// This boss stops 0.35 left of its parent's x and walks at 0.8 instead of the
				// default 2.
				this.hitPositionX = this.GetComponent<Transform>().parent.position.x -.35f;
				this.speed = .8f;
				GameStatus.unlockTrophy("boss_0");
				opponentPlayer.finishTurn();
				break;
			case 28:
				GameStatus.unlockTrophy("boss_1");
				opponentPlayer.finishTurn();
				break;
			case 29:
				GameStatus.unlockTrophy("boss_2");
				opponentPlayer.finishTurn();
				break;
			// 291 is the id bossTransform passes to createBoss. It gets no trophy and no turn
			// handoff here, and it is not marked as a critter.
			case 291:
				break;
			default:
				// Any other id counts as a critter, which changes the grunt and death sounds and
				// saves the critter id on death.
				isCritter = true;
				break;
		}
	}


	public void updatePicture(int id)
	{
		if(this.characterPicture != null)
		{
			this.characterPicture.update(id);
		}
	}

	public void updatePicture(SpriteRenderer[] spriteRenderer)
	{
		if(this.characterPicture != null)
		{
			this.characterPicture.update(spriteRenderer);
		}
	}


	/// <summary>
	/// Same handoff as in setBoss: ending the other side's turn starts this one's.
	/// </summary>
	public void setEnemy()
	{
		opponentPlayer.finishTurn();
	}




	/// <summary>
	/// Turn on
	/// </summary>
	public void startTurn()
	{
		// Once the fight is over, turns no longer alternate, which stops the finishTurn/startTurn
		// chain.
		if(this.isGameOver)
		{
			return;
		}

		this.bringToFront(this.isPlayer);

		// Counts this side's turns. The "rampage" trophy checks that the player won on turn 1.
		this.turnCount++;
		// Cleared here, not in finishTurn, so a block covers the opponent's whole turn.
		this.isBlocking = false;

		/** 
		 * IF THERE ARE EFFECTS IS DONE HERE 
		 * 
		 * **/
		updateEffectList();


		showButtons();
		// A sleeping or stunned side skips its action: after 1 unit of waiting, wait() runs
		// finishTurn and the turn passes back.
		if(isAsleep || isStunned)
		{
			waitFor(1f,finishTurn);
			createTextBubble("Zzz");
			return;
		}

		// Fires the spell stored by startCharging at the start of the next own turn, unless
		// interrupt cleared isCharging in between.
		if(isCharging)
		{
			castChargedSpell();
		}

		if(this.isPlayer)
		{
			// Each player turn adds 3 hunger through GameStatus before the action buttons are
			// refreshed.
			this.gameStatus.updateHunger(3);


			gameStatus.refreshActionButtons();
		}
		else
		{
			if(gameStatus.getOpponentController() != null)
			{
				gameStatus.getOpponentController().refreshActionList();
			}

		}
		// Checked again because the effect ticks or a charged spell above can end the game during
		// this call.
		if(isGameOver)
		{
			return;
		}
		currentState = State.thinking;
		turn = true;
	}


	/// <summary>
	/// Cancels a charge in progress. It relies on the "charge" entry that the channeling effect
	/// registered when charging began.
	/// </summary>
	private void interruptCharge()
	{
		if(this.isCharging)
		{
			this.spriteTransform.GetComponent<Animator>().SetBool("isCharging",false);
			this.isCharging = false;
			this.turnsToCharge = 0;
			// Removing the effect also clears its visual; the charged spell will not fire.
			this.getEffect("charge").removeEffect();
		}
	}



	/// <summary>
	/// Stores the action and ends the turn at once. The mana and stamina were already taken by the
	/// cast call that led here.
	/// </summary>
	private void startCharging(Action action, int turnsToCharge, string spellName){
		floatText("Charging!","aqua",1.5f);
		this.chargingAction = action;
		this.turnsToCharge = turnsToCharge;

		this.isCharging = true;
		this.spriteTransform.GetComponent<Animator>().SetBool("isCharging",true);


		if(this.isPlayer)
		{
			this.updateHistoryText( string.Format("You're for charging <color=\"#FFF154FF\">{0}</color>",this.chargingAction.getTitle()),"aqua");
		}
		else
		{
			this.updateHistoryText( string.Format("<color=\"#FFF154FF\">{0}</color> charges for <color=\"#FFF154FF\">\"{1}\"</color>",this.gameStatus.currentEnemy.enemyName,this.chargingAction.getTitle()),"red");
		}

		// Passes the turn; the spell fires in startTurn on this side's next turn.
		finishTurn();
	}


	/// <summary>
	/// Clears the charge state first, so the cast below runs with charged true and skips the
	/// resource checks.
	/// </summary>
	private void castChargedSpell()
	{
		turnsToCharge = 0;
		this.isCharging = false;
		this.spriteTransform.GetComponent<Animator>().SetBool("isCharging",false);
		this.chargedCast();

		this.playSound("charge",1f, .9f);
		this.getEffect("charge").removeEffect();
		
	}

	public void bringToFront(bool boolIsPlayer){
		this.gameStatus.bringToFront(this.isPlayer);
	}

	/// <summary>
	/// A all the actions call this method to move the player sprite
	/// </summary>
	public void startAction()
	{
		// Setting the moving state lets OnTriggerEnter2D treat the next contact with the opponent
		// as a melee hit.
		this.currentState = State.moving;
	}

	public void backStab()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("backStab");
		this.startAction();
	}

	public void pickpocket()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("pickpocket");
		this.startAction();
	}

	public void bash()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("bash");
		this.startAction();
	}

	public void toss0()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("toss0");
	}

	/// <summary>
	/// Cancels any charge before the pull animation plays.
	/// </summary>
	public void boss2Pull()
	{
		this.interruptCharge();
		this.spriteTransform.GetComponent<Animator>().SetTrigger("boss2Pull");
		this.gameStatus.shakeCameraHorizontal();
	}

	public void boss2ThrowUp()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("boss2TossUp");
	}

	public void boss2ThrowDown()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("boss2TossDown");
	}

	public void boss2ThrowBack()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("boss2TossBack");
		this.gameStatus.shakeCameraHorizontal();
	}

	public void bossSmash()
	{
		this.spriteTransform.GetComponent<Animator>().SetBool("Charging",false);
		this.spriteTransform.GetComponent<Animator>().SetTrigger("smash");
	}

	public void boss2heal()
	{
		this.spriteTransform.GetComponent<Animator>().SetBool("Charging",false);
		this.spriteTransform.GetComponent<Animator>().SetTrigger("Cast");
	}

	public void bossCastDarkMissile()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("shoot");
	}
	public void bossCharge()
	{
		this.spriteTransform.GetComponent<Animator>().SetBool("Charging",true);
		this.initDust();
		this.playSound("charge_boss");
		this.gameStatus.shakeCameraVertical();
	}

	public void bossStartTransform()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("Transform");
	}

	public void bossTransform()
	{
		this.gameStatus.createBoss(291);
	}

	public void bossShoot()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("shoot");
	}

	public void bossUlt()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("ultimate");
		this.spriteTransform.GetComponent<Animator>().SetBool("Charging",false);
	}
	//above are boss methods for custom animations

	public void breakshield()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("breakshield");
		this.startAction();
	}

	public void pierce()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("pierce");
		this.startAction();
	}

	//this method is called from the player trigger at the hit frames to creates the effect
	public void setPierceEffect(){
		this.createSplashEffect("backstabExplosionPrefab");
		// Runs on the target: it reads the attacker's current action for damage, chance and
		// duration, applies damage with the action's isMagic code, and then may add a bleed.
		Action action = this.getOpponent().getCurrentAction();
		this.applyDamage((int)action.getDamage(),"red","effect",action.isMagic);
		if(this.getChance(action.chance))
		{
			this.setEffect("pierce",action.getTurns());
		}
	}
	//this method is called from the player trigger at the hit frames to creates the effect for backstab
	public void setBackStabEffect(){
		this.createSplashEffect("backstabExplosionPrefab");
		// Identical to setPierceEffect, including the "pierce" effect it applies.
		Action action = this.getOpponent().getCurrentAction();
		this.applyDamage((int)action.getDamage(),"red","effect",action.isMagic);
		if(this.getChance(action.chance))
		{
			this.setEffect("pierce",action.getTurns());
		}
	}
	//this method is called from the player trigger at the hit frames to creates the effect for bash
	public void setBashEffect(){
		
		// The bash effect maps to the stun handling in setEffect; the camera then shakes
		// vertically.
		Action action = this.getOpponent().getCurrentAction();
		this.applyDamage((int)action.getDamage(),"red","effect",action.isMagic);
		if(this.getChance(action.chance))
		{
			this.setEffect("bash",action.getTurns());
		}
		this.gameStatus.shakeCameraVertical();
	}

	public void critterAttack()
	{
		this.spriteTransform.GetComponent<Animator>().SetTrigger("Hit_0");
		// Queues the opponent damage from GameStatus as the next melee damage, for the hit event
		// to apply.
		this.nextDamage = this.gameStatus.getOpponentDamage();
		this.startAction();
	}


	public void boss2Shoot()
	{
		
		this.spriteTransform.GetComponent<Animator>().SetTrigger("shoot");
		this.spriteTransform.GetComponent<Animator>().SetBool("Charging",false);
	}

	public void boss3Attack(){
		this.spriteTransform.GetComponent<Animator>().SetTrigger("Hit_0");
		// Integer Random.Range excludes its upper bound, so hitType is 0 or 1.
		this.spriteTransform.GetComponent<Animator>().SetInteger("hitType", UnityEngine.Random.Range(0,2));//for eye attack
	}

	public void bossCast(){
		this.spriteTransform.GetComponent<Animator>().SetTrigger("Cast");
		this.spriteTransform.GetComponent<Animator>().SetBool("Charging",false);
	}

	public void attack()
	{
		// Stamina cost comes from the "attack_normal" action and is halved under berserk; for
		// example, a cost of 10 becomes 5.
		Action action = this.gameStatus.getAction("attack_normal");
		
		float stamina = action.getStaminaCost();

		if(isBerserk)
		{
			stamina /= 2;
		}

		if(this.isPlayer)
		{

			// A false return from updateStamina counts as not enough stamina. A berserk fighter
			// then falls asleep instead of only showing a bubble.
			if (!gameStatus.updateStamina (-stamina)) {
				if (isBerserk) {
					sleep ();
				} else {

					this.createTextBubble ("Need stamina!");
				}
				this.gameStatus.shakeCameraHorizontal ();
				return;
			}
		}
		else
		{
			if(!this.gameStatus.currentEnemy.updateStamina(-stamina))
			{
				if (isBerserk) {
					sleep ();
				} else {
					createTextBubble("Need stamina!");
				}
				this.gameStatus.shakeCameraHorizontal();
				return;
			}
		}
		// The damage is fixed now, before the walk, and applied later by hitPlayer or critPlayer.
		if(this.isPlayer)
		{
			this.blockButtons();
			this.nextDamage = gameStatus.getDamage ();
		}
		else
		{
			this.nextDamage = this.gameStatus.getOpponentDamage();
		}
		// Starts the forward walk; moving() and OnTriggerEnter2D resolve the hit.
		this.move("forward");
		this.startAction ();
	}



	public Action getCurrentAction()
	{
		return currentAction;
	}




	/// <summary>
	/// Cast the specified timeSeconds, spellName and actionID.
	/// </summary>
	/// <param name="timeSeconds">Time seconds.</param>
	/// <param name="spellName">Spell name.</param>
	/// <param name="actionID">Action I.</param>
	/// <param name="charged">If set to <c>true</c> charged.</param>

	public void cast(float timeSeconds, string spellName, int actionID, bool charged)
	{
		// An actionID of -1 means the opponent path: the action comes from setNextCast instead of
		// a lookup by spell name.
		if(actionID != -1)
		{
			//the frenzy effect cast undefined spell name
			this.currentAction = this.gameStatus.getAction(spellName);
		}
		else
		{
			this.currentAction = this.nextActionToCast;
		}

		// The missile prefab's pool key is derived from the spell name, for example "fireball"
		// gives "fireballSpellPrefab".
		String path = spellName + "SpellPrefab";

		Enemy enemy = this.gameStatus.currentEnemy;

		/**
		 * Check for mana and stamina
		 **/
		if(!charged)
		{
			// Mana and stamina are both checked before either is spent, so a failed stamina check
			// costs no mana. Only the player's failure shakes the camera.
			if (isPlayer) {
				float manaCost = currentAction.getManaCost ();
				if (!gameStatus.checkForMana (manaCost)) {
					this.createTextBubble ("Need Mana!");
					this.gameStatus.shakeCameraHorizontal ();
					return;
				}
				float staminaCost = currentAction.getStaminaCost ();
				if (!gameStatus.checkForStamina (staminaCost)) {
					this.createTextBubble ("Need stamina!");
					this.gameStatus.shakeCameraHorizontal ();
					return;
				}
				gameStatus.updateMana (-manaCost);
				gameStatus.updateStamina (-staminaCost);
				this.updateHistoryText (string.Format ("You cast <color=\"#FFF154FF\">{0}</color>", 
					currentAction.getTitle ()), "white");
			} else {
				float manaCost = currentAction.getManaCost ();
				if (!enemy.checkForMana (manaCost)) {
					this.createTextBubble ("Need Mana!");
					return;
				}
				float staminaCost = currentAction.getStaminaCost ();
				if (!enemy.checkForStamina (staminaCost)) {
					this.createTextBubble ("Need stamina!");
					return;
				}
				enemy.updateMana (-manaCost);
				enemy.updateStamina (-staminaCost);
				this.updateHistoryText (string.Format ("{1} casts <color=\"#FFF154FF\">{0}</color>", 
					currentAction.getTitle (),enemy.enemyName), "white");
			}
		}
		else
		{
			// A charged cast was paid for when charging began, so it only logs the cast here.
			if(isPlayer)
			{
				this.updateHistoryText (string.Format ("You cast <color=\"#FFF154FF\">{0}</color>", 
					currentAction.getTitle ()), "white");
			}
			else
			{
				//opponent's updated is based on charging NOT casting
				
			}
		}

		/**
		 * Lock the action of the spell from reuse
		 **/
		if(actionID != -1)
		{
			// Locks the action before the charging check, so a spell that starts charging is
			// locked right away.
			this.gameStatus.lockAction(actionID);
		}

		/**
		 * Collect the values needed to cast the spell
		 **/
		float dmg = this.currentAction.getDamage();
		bool isSelf = this.currentAction.isSelf;
		bool sticks = this.currentAction.sticks;

		//if the spell requires charging	
		if(!charged && currentAction.chargingTime > 0)
		{
			// Non-charged spells with a charging time stop here: resources are spent, the turn
			// ends in startCharging, and startTurn later re-enters cast with charged true.
			this.startCharging(currentAction,currentAction.chargingTime,currentAction.getTitle());
			this.setEffect("channeling",currentAction.chargingTime);
			return;
		}

		/**
		 * Execute special effect before casting
		 **/
		switch(spellName)
		{
			// Heals the caster by the action's damage plus its intellect, for example 20 + 15 =
			// 35.
			case "heal":
				int value = 0;
				if(this.isPlayer)
				{
					value = (int)this.currentAction.getDamage() + this.gameStatus.getIntellect();
					this.gameStatus.updateHealth(value);
				}
				else
				{
					value = (int)this.currentAction.getDamage() + this.gameStatus.currentEnemy.intellect;
					this.gameStatus.currentEnemy.updateHealth(value);
				}
				
				playSound("heal");
				break;
			// Mana gained = stamina cost × intellect / 10, truncated. A cost of 20 at intellect 25
			// gives 20 × 2.5 = 50 mana.
			case "charge":
				int manaGain = 0;
				float stamina;
				int intel;
				if(this.isPlayer)
				{
					intel = this.gameStatus.getIntellect();
					stamina = this.gameStatus.currentStamina;
					this.gameStatus.refreshActionButtonsCharge();
					//how many ever percent left on the current stamina to this exponent
					manaGain = (int)(currentAction.getStaminaCost()*(1.0f*(intel/10f)));
					this.gameStatus.updateMana(manaGain);
				}
				else
				{
					intel = this.gameStatus.currentEnemy.intellect;
					stamina = this.gameStatus.currentEnemy.currentSP;
					//how many ever percent left on the current stamina to this exponent
					manaGain = (int)(currentAction.getStaminaCost()*(1.0f*(intel/10f)));
					this.gameStatus.currentEnemy.updateMana(manaGain);
				}
				break;
			case "haste":

				this.playSound("charge");
				this.isHaste = true;
				//set it in the cast
				break;
			// Drains the action's damage plus the caster's intellect, capped at the target's
			// current mana. With 10 + 15 = 25 against 18 mana, 18 moves to the caster.
			case "manasteal":
				playSound("woosh");
				int playerIntellect = 0;
				int enemyIntellect = 0;
				int amount = 0;
				int targetMana = 0;
				if(isPlayer)
				{
					playerIntellect = this.gameStatus.getIntellect();
					amount = (int)currentAction.getDamage() + playerIntellect;
					targetMana = (int)this.gameStatus.currentEnemy.currentMP;
					
					if(targetMana < amount)
					{
						amount = targetMana;
					}
					this.gameStatus.currentEnemy.updateMana(-amount);
					this.gameStatus.updateMana(amount);
				}
				else
				{
					enemyIntellect = this.gameStatus.currentEnemy.intellect;
					amount = (int)currentAction.getDamage() + enemyIntellect;
					targetMana = (int)this.gameStatus.currentMana;
					if(targetMana < amount)
					{
						amount = targetMana;
					}
					this.gameStatus.updateMana(-amount);
					this.gameStatus.currentEnemy.updateMana(amount);
				}

				// The target also takes half the drained amount, rounded down by integer division
				// (18 gives 9), through the isMagic 1 path.
				this.getOpponent().applyDamage(amount/2,"white", "magic", 1);
				this.getOpponent().setEffect(spellName, currentAction.getTurns());
				break;
		}

		/**
		 * Cast the missile
		 **/
		try
		{
			// A null pool result skips the missile, but the sound still plays. An
			// ArgumentException is swallowed, and the finally block spawns dust either way.
			GameObject missile = ObjectPooler.instantiate(path);
			if(missile != null)
			{

				Transform missileTransform = missile.transform;
				Missile missileBehaviour = missileTransform.GetComponent<Missile>();
				if(sticks)
				{
					// Sticking missiles follow the caster's sprite instead of travelling.
					missileTransform.GetComponent<Missile>().stickTo(this.spriteTransform);
				}
					
				missileBehaviour.castMissile(this.gameStatus,this.getTarget(),spellName,dmg,forward,this.currentAction.getTurns(), currentAction.isMagic);
				missileBehaviour.setChance(this.currentAction.getChance());
				// The missile is placed and activated only after castMissile has configured it.
				missileTransform.position = this.playerTransform.GetChild(0).position;
				missile.SetActive(true);
			}
			
			this.playSound("cast_missile_0");
		}catch(ArgumentException)
		{
			
		}
		finally
		{
			// Runs whether or not the missile was created or threw, so every cast leaves a dust
			// puff.
			GameObject dust = ObjectPooler.instantiate("dustmissile");
			if(dust != null)
			{
				this.rePosition(dust.transform,this.playerTransform,false);
				dust.SetActive(true);
			}
			this.playSound("dust",.05f);

		}



	
		
		

		/**
		 * Do case specific sprite behaviour. Animation if need
		 **/
		switch(spellName)
		{
			// Melee-style spells play their own animation and enter the moving state instead of a
			// cast pose.
			case "backstab":
				backStab (); 
				break;
			case "pickpocket":
				pickpocket();
				break;
			case "bash":
				this.bash ();
				break;
			case "breakshield":
				breakshield();
				break;
			case "pierce":
				pierce();
				break;
			default:
			// Bosses skip the generic cast pose and bubble; their animations come from the boss
			// methods above.
			if(!this.isBoss)
			{
				// Self spells put their effect on this side immediately, which is why they enter
				// castingSelf instead of casting.
				if (isSelf) {

					//this method will explicitly add the intended spell effect to the self
					this.setEffect (spellName, currentAction.getTurns ());

					this.playerTransform.GetChild (0).GetComponent<Animator> ().SetTrigger ("shout");

					currentState = State.castingSelf;//modifed states only if new spell

					this.createTextBubble (getSelfString ());

				} else {
					this.playerTransform.GetChild (0).GetComponent<Animator> ().SetTrigger ("Cast");

					this.currentState = State.casting;//modified status becasue after its done the player will revert to weapon state

					this.createTextBubble (getCatchString ());
				}
			}
				break;
		}

		// Starts the wait that ends the cast; wait() then calls checkIfTurnIsOver.
		castFor(timeSeconds);
	}

	public void checkForHunger(bool sound)
	{
		// removeHunger clears the level and any hunger effects first, so repeated checks don't
		// stack.
		int val = this.gameStatus.getHunger();
		this.removeHunger();

		// Above 159 sets level 2 without the sound, above 99 sets level 2, above 49 sets level 1,
		// and 49 or less leaves level 0. For example, 120 gives level 2 and a 2-turn hunger
		// effect.
		if(val > 159){
			this.setEffect("hunger",2);
			hungerLevel = 2;
			this.updateHistoryText(string.Format("You are really starving."),"red");
		}
		else if(val > 99){
			this.setEffect("hunger",2);
			hungerLevel = 2;
			this.updateHistoryText(string.Format("You are starving."),"red");
			if(sound){
				this.playSound("hunger",.08f);
			}
		}
		else if(val > 49)
		{
			hungerLevel = 1;
			this.updateHistoryText(string.Format("You are hungry."),"red");
			this.setEffect("hunger",1);
			if(sound){
				this.playSound("hunger",.08f);
			}
		}

		// Above 180 the hunger message is still logged, then the player dies of hunger.
		if(val > 180)
		{
			GameStatus.reasonOfDeath("hunger");
			this.kill();
		}
	}




	private void chargedCast()
	{
		// Passes actionID 1, which is not -1, so cast looks the action up by name and locks action
		// id 1.
		this.cast(chargingAction.getCastTime(),chargingAction.getName(),1,true);
	}


	
	//END OF ACTION SECTION



	private string getCatchString()
	{
		// Picks one line at random; the integer Range excludes its upper bound, so every index is
		// valid.
		string[] items = new string[]{"Catch this!","Let's see...","This one might hurt!","Eat this!","Hmm..."};
		return items[UnityEngine.Random.Range(0,items.Length)];
	}

	private string getSelfString()
	{
		string[] items = new string[]{"Let's get serial!","Now it's personal!","I will hurt you!","Arg!","Hmm...","This will be fun"};
		return items[UnityEngine.Random.Range(0,items.Length)];
	}

	public void receiveShout()
	{
		// Runs on the shout's target. playerStr is this side's strength and opponentStr the
		// shouter's.
		int playerStr = 0;
		int opponentStr = 0;
		if(this.isPlayer)
		{
			playerStr = this.gameStatus.getStrength();
			opponentStr = this.gameStatus.currentEnemy.strength;
		}
		else
		{
			opponentStr = this.gameStatus.getStrength();
			playerStr = this.gameStatus.currentEnemy.strength;
		}


		// Only a stronger shouter deals damage: with target 10 and shouter 20, (20 - 10) × 1.4 =
		// 14; a weaker shouter gives 0.
		int addedDamage = (int)((opponentStr - playerStr) * 1.4f);
		
		if (addedDamage < 0) {
			addedDamage = 0;
		}
		
		// With playerStr 10 and 14 added damage, 10 + (20 × 14) / 10 = 38% chance to be tossed;
		// the chance never exceeds 75.
		int turnOverPercentage = (int)(10 + ((10 + playerStr) * addedDamage * 1f) / playerStr);
		
		if (turnOverPercentage > 75) {
			turnOverPercentage = 75;
		}
		
		// A successful toss also interrupts any charge in progress.
		if (UnityEngine.Random.Range (0, 100) < turnOverPercentage) {
			//this will be a send back spell
			
			this.playerTransform.GetChild (0).GetComponent<Animator> ().SetTrigger ("toss0");
			
			
			this.interrupt();
			
			this.gameStatus.shakeCameraVertical ();
			
			
			this.createTextBubble ("!");

			if(addedDamage != 0)
			{
				this.applyDamage (addedDamage, "white", "shout", 1);
			}
		} else {
			// A failed toss with no damage only taunts back.
			if (addedDamage == 0) {

				this.createTextBubble(findFailedShout());
			} else {
				this.applyDamage (addedDamage, "white", "shout", 1);
			}
		}
	}

	public void interrupt()
	{
		// Bosses also clear their "Charging" animation and notify the opponent controller.
		this.interruptCharge();
		if(this.isBoss)
		{
			this.playerTransform.GetChild(0).GetComponent<Animator>().SetBool("Charging",false);
			this.gameStatus.getOpponentController().interrupt();
		}
	}

	public void shout()
	{
		// Stamina is checked, then spent. The shout itself resolves when the 0.5 wait ends and
		// wait() calls the opponent's receiveShout.
		Action action = this.gameStatus.getAction("shout");
		float statCost = action.getStaminaCost();
		
		if(isPlayer)
		{
			if(!this.gameStatus.checkForStamina(statCost))
			{
				this.createTextBubble("Need stamina!");
				this.gameStatus.shakeCameraHorizontal();
				
				return;
			}

			updateHistoryText(string.Format("You <color=\"#FFF154FF\">shout</color>.",
			                                this.gameStatus.currentEnemy.enemyName),"white");

			this.gameStatus.updateStamina(-statCost);
		}
		else
		{
			if(!this.gameStatus.currentEnemy.checkForStamina(statCost))
			{
				this.createTextBubble("Need stamina!");
				
				this.gameStatus.shakeCameraHorizontal();
				
				return;
			}

			updateHistoryText(string.Format("{0} <color=\"#FFF154FF\">shouts</color>.",
			                                this.gameStatus.currentEnemy.enemyName),"white");
			
			this.gameStatus.currentEnemy.updateStamina(-statCost);
		}



		this.playSound ("shout");

		// Locks action id 2 in GameStatus.
		this.gameStatus.lockAction(2);
		this.isShouting = true;
		this.createTextBubble (findShout ());

		this.playerTransform.FindChild("Sprite").GetComponent<Animator> ().SetTrigger ("shout");
		this.initSplash ();
		this.blockButtons ();
		// Flags and wait set here are read by wait(); isShouting makes it call the opponent's
		// receiveShout once.
		waitFor (0.5f);
	}

	public void addGold()
	{
		if(!this.isPlayer)
		{
			return;
		}
	}



	public void block()
	{
		// A false return from updateStamina counts as too little stamina.
		Action action = this.gameStatus.getAction("block");
		float statCost = action.getStaminaCost();
		
		if(isPlayer)
		{
			if(!this.gameStatus.updateStamina(-statCost))
			{
				this.createTextBubble("Need stamina!");
				this.gameStatus.shakeCameraHorizontal();
				
				return;
			}

			updateHistoryText(string.Format("You adopt a defensive stance"),"white");
		}
		else
		{
			if(!this.gameStatus.currentEnemy.updateStamina(-statCost))
			{
				this.createTextBubble("Need stamina!");
				
				this.gameStatus.shakeCameraHorizontal();
				
				return;
			}
			updateHistoryText(string.Format("{0} adopts a <color=\"#FFF154FF\">defensive stance</color>.",
			                                this.gameStatus.currentEnemy.enemyName),"white");
		}

		// The block visual lasts 1 turn, while isBlocking is cleared in startTurn.
		setEffect("block",1);

		this.playerTransform.GetChild (0).GetComponent<Animator> ().SetTrigger ("shout");
		this.isBlocking = true;
		// Blocking also rests for 0.5 and ends the turn, through sleep.
		this.sleep (0.5f);
	}

	public void sleep()
	{
		// Rests for 1 and shows the sleep visual; setEffect is passed 0 turns.
		this.sleep(1f);
		this.setEffect("sleep",0);

	}
	
	public void sleep(float r)
	{
		// Berserk doubles the rest amount, for example 0.5 becomes 1, before GameStatus or the
		// enemy applies it.
		if (this.isPlayer) {
			if(isBerserk)
			{
				r *= 2;
			}
			gameStatus.sleep (r);

			updateHistoryText(string.Format("You <color=\"#FFF154FF\">rest</color>."),"lime");
			
		} else {
			if(isBerserk)
			{
				r *= 2;
			}

			this.gameStatus.currentEnemy.sleep(r);

			updateHistoryText(string.Format("{0} <color=\"#FFF154FF\">rests</color>.",
			                                this.gameStatus.currentEnemy.enemyName),"white");
			
		}

		this.playSound("snore");

		this.playerTransform.GetChild (0).GetComponent<Animator> ().SetTrigger ("shout");

		// Resting always ends the turn.
		this.finishTurn ();
	}

	//END ACTION SECTION





	/// <summary>
	/// finishes the current player action and hands the turn over the other player
	/// </summary>
	public void finishTurn()
	{
		// Both states are set; waiting is the one that remains.
		this.hideButtons();
		currentState = State.finished;
		currentState = State.waiting;
		turn = false;//begins the next players turn

		// The opponent's startTurn runs synchronously, before this side's isWaiting is cleared on
		// the next line.
		this.opponentPlayer.startTurn();
		this.isWaiting = false;//makes sure the player is not not waiting, which is weird i know...
	}



	/// <summary>
	/// Change the state of the player from thinking to moving, and is able to take an action
	/// </summary>
	/// <param name="str">String.</param>
	public void move(string str)
	{
		// Every move turns on the walk animation and enters the moving state, even for an
		// unrecognised string.
		if(this.isGameOver)
		{
			return;
		}
		this.spriteTransform.GetComponent<Animator>().SetBool("Walk",true);
		if (str == "forward") {
			movement = Moving.Forward;
			direction = forward;


			this.initDust();
		} else if (str == "back") {
			// The collider is off while walking back, so the retreat can't register a second
			// contact; stop turns it back on.
			this.GetComponent<Transform> ().GetComponent<BoxCollider2D> ().enabled = false; // make sure you cant collide with the other player a
			movement = Moving.Back;
			direction = -this.forward;
		} else if (str == "evade") {
			movement = Moving.Evade;
			direction = -this.forward;
		}
		this.currentState = State.moving; // used in conjunction with the collider2d to 
											//boolean variable for when you can collide with the other player
		this.spriteTransform.position = this.playerTransform.position;
	}

	public bool isMoving()
	{
		if(turn)
		{
			// True only while this side holds the turn and is walking or casting on itself.
			if(currentState == State.moving || currentState == State.castingSelf)
			{ 
				return true;
			}
		}
		return false;
	}

	public void stop(){
		// Outside battle there is no movement to stop.
		if(!this.isBattleScene)
		{
			return;
		}
		this.spriteTransform.GetComponent<Animator>().SetBool("Walk",false);
		this.GetComponent<Transform>().GetComponent<BoxCollider2D>().enabled = true;
		
		movement = Moving.Stop;
		direction = this.forward;
	}
	/// <summary>
	/// Check to see if its the players turn
	/// </summary>
	/// <returns><c>true</c>, if turn was ised, <c>false</c> otherwise.</returns>
	public bool isTurn()
	{
		// Ready for input: this side's turn, and no action is in progress.
		return turn && currentState == State.thinking;
	}

	/// <summary>
	/// This method is to handle moving the pleyer sprite
	/// </summary>
	/// <param name="deltaTime">Delta time. math time from FixedUpdate</param>
	private void moving(float deltaTime)
	{
		switch(movement)
		{
			case Moving.Forward:
				// Multiplying by forward makes one test serve both sides. For forward -1 and a
				// limit of -6, it fires once x drops below -6.
				playerTransform.Translate(Vector2.right * deltaTime * speed * direction);
				if(this.transform.position.x * this.forward > this.hitPositionX * this.forward)
				{
					
					// Bosses stop and strike at the limit; others turn back.
					if(this.isBoss)
					{
						this.stop();
						this.spriteTransform.GetComponent<Animator>().SetTrigger("Hit_0");
					}
					else
					{
						move("back");
					}
					Debug.Log(playerString + " has reached the limit...");
					
				}
				break;
			case Moving.Back:
				// Passing behind the start point snaps the body to it and re-checks the turn.
				playerTransform.Translate(Vector2.right * deltaTime * speed * direction);
				if(this.forward * playerTransform.position.x < this.forward * this.initialPosition.x)
				{
					playerTransform.position = initialPosition;
					stop();

					this.checkIfTurnIsOver();
				}
				break;
			case Moving.Evade:
				// Each frame nudges 0.03 in the evade direction and then moves 5% of the way back
				// toward the start; this case has no end condition.
				this.transform.position = Vector3.Lerp(new Vector3(this.transform.position.x + (.03f * this.direction),
               	                                                           this.transform.position.y,
                        	                                                   this.transform.position.z), initialPosition, .05f); 
				break;
				
			case Moving.Stop:
				break;
		}
	}
	/// <summary>
	/// Checks to see if turn is over, if any ation was preformed 
	/// </summary>
	public void checkIfTurnIsOver()
	{
		if(isGameOver)
		{
			return;
		}
		// A block ends the turn. Otherwise control returns to thinking with the buttons shown, so
		// a melee round trip does not end the turn by itself.
		if(isBlocking)
		{
			this.finishTurn();
		}
		else
		{

			showButtons();
			currentState = State.thinking;//start thinking
		}
	}
	//END CHECK SECTION


	public void  hitPlayer()
	{
		// Applies the queued damage as a "hit" through the armor path, then the weapon
		// enchantments.
		opponentPlayer.applyDamage((int)nextDamage, "white","hit", 0);
		this.applyEnchantmentWeapon();
		this.nextDamage = 0;
	}

	public void critPlayer()
	{
		this.playSound("hit_sword",1f);
		// Doubles the queued damage, truncated: 7.5 gives 15.
		opponentPlayer.applyDamage((int)(nextDamage * 2), "red","critical", 0);
		this.applyEnchantmentWeapon();
		this.nextDamage = 0;
	}

	public void miss()
	{
		opponentPlayer.floatText("MISS","white",0);
	}

	public void evade()
	{
		this.playerTransform.GetChild (0).GetComponent<Animator> ().SetTrigger ("evade1");
	}

	public bool isCritical()
	{
		// Random.Range(0,100) yields 0 to 99, so a crit chance of 25 succeeds on 25 of 100 values.
		int crit = 0; 
		if(this.isPlayer)
		{
			crit = this.gameStatus.chanceToCrit;
		}
		else
		{
			crit = this.gameStatus.currentEnemy.chanceToCrit;
		}
		if(UnityEngine.Random.Range(0,100) >= crit)
		{
			return false;
		}
		return true;
	}

	public bool isBleed()
	{
		int bleed;
		if(this.isPlayer)
		{
			bleed = this.gameStatus.chanceToBleed;
		}
		else
		{
			bleed = this.gameStatus.currentEnemy.chanceToBleed;
		}
		if(UnityEngine.Random.Range(0, 100) >= bleed)
		{
			return false;
		}
		return true;
	}

	public bool isStun()
	{
		int stun;
		if(this.isPlayer)
		{
			stun = this.gameStatus.chanceToStun;
		}
		else
		{
			stun = this.gameStatus.currentEnemy.chanceToStun;
		}
		if(UnityEngine.Random.Range(0, 100) >= stun)
		{
			return false;
		}
		return true;
	}
		
	/// <summary>
	/// If you are bounced you get hit with your own spell
	/// </summary>
	/// <param name="name">Name of the spell</param>
	public void bounce(String name)
	{

		this.playSound("cast_missile_0");
		this.playSound("crowd_victory",.5f);
		this.floatText("Bounce","white",1.2f);
		spriteTransform.GetComponent<Animator>().SetTrigger("onHit");

		if(this.isPlayer)
		{
			updateHistoryText(string.Format("Missile <color=aqua>bounces</color> off of you!"),"lime");
		}
		else
		{
			updateHistoryText(string.Format("Missile <color=aqua>bounces</color> off of {0}.",
			                                this.gameStatus.currentEnemy.enemyName),"red");
		}
	}

	public bool isBounce()
	{
		int bounce;
		if(this.isPlayer)
		{
			bounce = this.gameStatus.chanceToBounce;
		}
		else
		{
			bounce = this.gameStatus.currentEnemy.chanceToBounce;
		}
		// Same percentage roll as the other chance checks.
		return UnityEngine.Random.Range(0, 100) < bounce;
	}

	/// <summary>
	/// Returns true if the player misses
	/// </summary>
	/// <returns><c>true</c>, if miss was ised, <c>false</c> otherwise.</returns>
	public bool isMiss()
	{
		int miss;
		if(this.isPlayer)
		{
			// Hunger adds to the player's miss chance: base 10 becomes 18 at level 1 and 27 at
			// level 2.
			miss = this.gameStatus.chanceToMiss;
			//if hungry then higher chance to miss
			if(hungerLevel == 1)
			{
				miss = miss + 8;
			}
			else if(hungerLevel == 2)
			{
				miss = miss + 17;
			}
		}
		else
		{
			miss = this.gameStatus.currentEnemy.chanceToMiss;
		}
		if(UnityEngine.Random.Range(0, 100) >= miss)
		{
			return false;
		}
		playSound("miss");

		if(isPlayer)
		{
			updateHistoryText(string.Format("You miss!"),"red");
		}
		else
		{
			updateHistoryText(string.Format("{0} misses his attack!",this.gameStatus.currentEnemy.enemyName),"lime");
		}

		return true;
	}
	/// <summary>
	/// Evades the the next attack based on the evade ratio
	/// this will negate damage from hit and bash
	/// </summary>
	/// <returns><c>true</c>, if evade was ised, <c>false</c> otherwise.</returns>
	public bool isEvade()
	{
		// Sleeping or stunned fighters can never evade.
		if(isAsleep || isStunned)
		{
			return false;
		}
		int evadeChance;
		if(this.isPlayer)
		{
			evadeChance = this.gameStatus.chanceToEvade;
		}
		else
		{
			evadeChance = this.gameStatus.currentEnemy.chanceToEvade;
		}
		if(UnityEngine.Random.Range(0, 100) >= evadeChance)
		{
			return false;
		}
		this.floatText("EVADE","red",0);
		playSound("miss");
		playSound("crowd_victory",.5f);

		if(isPlayer)
		{
			updateHistoryText(string.Format("You successfully evade!"),"lime");
		}
		else
		{
			updateHistoryText(string.Format("{0} evades your attack",this.gameStatus.currentEnemy.enemyName),"red");
		}

		evade ();

		return true;
	}

	private bool getChance(int percent)
	{
		// True with percent/100 probability: 50 succeeds for values 0 to 49. Any value of 0 or
		// less never succeeds, and 100 or more always does.
		if(UnityEngine.Random.Range(0, 100) >= percent)
		{
			return false;
		}
		return true;
	}




	/// <summary>
	/// Used for checking the collisions between the sprites at the end of the melee attack
	/// </summary>
	/// <param name="col">Col.</param>
	void OnTriggerEnter2D(Collider2D col){

		// Casting states ignore contacts, so a missile cast never counts as a melee hit.
		if(this.currentState == State.casting)
		{
			return;
		}
		else if(this.currentState == State.castingSelf)
		{
			return;
		}
		if(this.isGameOver)
		{
			return;
		}



		// Only a walking attacker touching the tag of the other side counts as a hit.
		if (this.currentState == State.moving && col.tag == opponentString) {
			
			this.stop (); // the player has hit the other player thats logic is being.. caught..in the other player
			// Order matters: the attacker's miss is rolled first, then the defender's evade, then
			// the crit.
			if (!this.isMiss ()) {					// " player does this player take damage..."
				
				if (!opponentPlayer.isEvade ()) {
				
					if(this.isCritical())
					{
						spriteTransform.GetComponent<Animator>().SetTrigger("Hit_1");
						if(this.isPlayer)
						{
							updateHistoryText(string.Format("You deal a critical strike!"),"lime");
						}
						else
						{
							updateHistoryText(string.Format("{0} deals a critical strike",
							                                this.gameStatus.currentEnemy.enemyName),"red");
						}
					}
					else
					{
						spriteTransform.GetComponent<Animator>().SetTrigger("Hit_0");
					}

					// moving() has no Jump case, so the body stays where the contact stopped it
					// until something else moves it.
					movement = Moving.Jump;//jumps back to the original position so the player can see the attack

				} else {

					/**
					 * SUCCESSFUL evade!
					 * 
					 */
					move ("back");

				}
					
			} else {

				/**
				 * MISSED!
				 * **/
				spriteTransform.GetComponent<Animator>().SetTrigger("miss");
				movement = Moving.Jump;
			}

		} 


	}



	private Color getColor(string colorString)
	{
		Color c;
		c = new Color();
		// Unknown names fall through to the default Color, which has every component at 0.
		switch(colorString)
		{
			case "red":
				c.r = 1;
				c.g = 0;
				c.b = 0;
				c.a = 1;
				break;
			case "blue":
				c.r = 0;
				c.g = 0;
				c.b = 1;
				c.a = 1;
				break;
			case "green":
				c.r = 0;
				c.g = 1;
				c.b = 0;
				c.a = 1;
				break;
			case "white":
				c.r = 1;
				c.g = 1;
				c.b = 1;
				c.a = 1;
				break;
			case "orange":
				c.r = 1;
				c.g = 0.5f;
				c.b = 0.016f;
				c.a = 1;
				break;
		}
		return c;
	}

	public void floatText(string text,string color, float textSize)
	{

		// For example, 40 × 1.5 gives a font size of 60.
		int size = (int)(this.CBTsize * textSize);

		string prefix = string.Empty;
		for(int i=0; i < this.CBTprefab.Length;i++)
		{
			
			// Each busy slot before the free one adds two blank lines, so stacked texts don't
			// overlap; with slots 0 and 1 busy, slot 2 starts four lines down. If all five are
			// busy, the text is dropped.
			if(this.CBTprefab[i].activeSelf)
			{
				prefix += "\n\n";
			}
			else
			{
				
				Text t = this.CBTprefab[i].GetComponent<Text>();
				t.fontSize = size;
				t.text = String.Format("{2}\n<color={0}>{1}</color>", color,text,prefix);
				
				
				this.CBTprefab[i].SetActive(true);

				break;
			}
		}

	}



	public void createTextBubble(string str)
	{
		// Each call reuses the single pooled bubble and overwrites its text.
		this.textBubblePrefab.SetActive(true);
		Transform t = this.textBubblePrefab.GetComponent<Transform>().GetChild(0).GetChild(0);
		t.GetComponent<Text>().text = str;

		// Queues hideTextBubble on GameStatus's shared list with a value of 1.
		GameStatus.objectsInQueueList.Add(new QueueObject(1f,this.hideTextBubble));
		GameStatus.playBubbleSound();
	}

	public void hideTextBubble()
	{
		this.textBubblePrefab.SetActive(false);
	}
	
	public void initDust(){

		GameObject dust = this.DUSTprefab;
		this.playSound("dust",.1f);
		dust.transform.position = this.transform.position;
		if(this.forward == -1)
		{
			dust.transform.rotation = Quaternion.Euler(0, 180, 0);
		}

		// Deactivating and reactivating an active object makes its components run their disable
		// and enable logic again, restarting the effect.
		if(this.DUSTprefab.activeSelf)
		{
			this.DUSTprefab.SetActive(false);
			this.DUSTprefab.SetActive(true);
		}
		else
		{
			this.DUSTprefab.SetActive(true);
		}
	}

	public void initDust(Transform positionTransform){
		
		GameObject dust = this.DUSTprefab;
		this.playSound("dust",.1f);
		dust.transform.position = positionTransform.position;
		if(this.forward == -1)
		{
			dust.transform.rotation = Quaternion.Euler(0, 180, 0);
		}
		
		if(this.DUSTprefab.activeSelf)
		{
			this.DUSTprefab.SetActive(false);
			this.DUSTprefab.SetActive(true);
		}
		else
		{
			this.DUSTprefab.SetActive(true);
		}
	}

	private void initSplash()
	{
		
		// Pool keys may be exhausted, so a null result spawns nothing.
		GameObject splash = ObjectPooler.instantiate("shoutPrefab");
		if(splash != null)
		{
			this.rePosition(splash.transform,this.playerTransform,false);
			
			splash.SetActive(true);
		}
	}


	private void updateHistoryText(string str, string color){
		this.gameStatus.updateHistoryText(str,color);
	}

	public GameStatus getGameStatus(){
		return gameStatus;
	}

	private void castFor(float seconds)
	{
		// A cast time of 0 falls back to a wait of 1.5. The state is set to casting after waitFor,
		// which would otherwise leave it at waiting.
		if(seconds == 0)
		{
			
			waitFor (1.5f);
			
			currentState = State.casting;
			
			return;
		}
		waitFor (seconds);
		this.currentState = State.casting;
	}

	private void waitFor(float seconds)
	{
		// isWaiting makes update() call wait() instead of moving(). The buttons are dimmed for the
		// player meanwhile.
		timeToWait = seconds;
		timeWaited = 0;
		this.isWaiting = true;
		
		currentState = State.waiting;

		if(isPlayer)
		{
			blockButtons();
		}
	}

	private void waitFor(float seconds, actionInQueue someMethode)
	{
		// The callback runs once, when the wait ends.
		nextAction = someMethode;
		waitFor(seconds);
	}

	public void setNextCast(float castTime, string spellName, Action actionToCast)
	{
		this.nextCastTime = castTime;
		this.nextCastString = spellName;
		this.nextActionToCast = actionToCast;
	}

	public void setNextCast(string spellName)
	{
		this.nextCastString = spellName;
		// Resolves the action by name and takes its cast time from it.
		this.nextActionToCast = this.gameStatus.getAction(spellName);
		this.nextCastTime = this.nextActionToCast.getCastTime();
	}

	public void setNextCast(Action action)
	{
		this.nextCastString = action.getName();
		this.nextActionToCast = action;
		this.nextCastTime = this.nextActionToCast.getCastTime();
	}

	public void opponentCast()
	{
		// actionID -1 makes cast use nextActionToCast.
		this.cast(nextCastTime, nextCastString, -1, false);
	}

	public void opponentDoAction(actionInQueue method)
	{
		// Delays an opponent decision by 1.25 before running it.
		waitFor(1.25f, method);
	}

	private void hideButtons()
	{
		if(isPlayer)
		{
			// Hiding the panel also lifts the dim overlay.
			buttonsToHidePanel.SetActive(false);
			dimBlock.SetActive(false);
		}
	}

	private void showButtons()
	{
		if(isPlayer)
		{
			buttonsToHidePanel.SetActive(true);
			dimBlock.SetActive(false);
		}
	}

	public void blockButtons()
	{
		// The dim overlay blocks player input during waits; it may be unassigned, hence the null
		// check.
		if(dimBlock == null)
		{
			return;
		}
		if(isPlayer)
		{
			dimBlock.SetActive(true);
		}
	}

	public void unBlockButtons()
	{
		if(dimBlock == null)
		{
			return;
		}
		if(isPlayer)
		{
			dimBlock.SetActive(false);
		}
	}

	public Player getOpponent()
	{
		return opponentPlayer;
	}

	private void wait(float deltaTime)
	{
		// When the wait ends, the pending shout resolves first, then the turn check, and last the
		// queued callback. For example, a sleeper's finishTurn runs right after checkIfTurnIsOver
		// has shown the buttons.
		timeWaited += deltaTime;
		if(timeWaited >= timeToWait)
		{
			this.isWaiting = false;
			// The flag is cleared before receiveShout runs, so the shout resolves only once.
			if(isShouting)
			{
				isShouting = false;
				opponentPlayer.receiveShout();
			}
			checkIfTurnIsOver();
			if(nextAction != null)
			{
				nextAction();
				nextAction = null;
			}
			else
			{
				Debug.Log("next action NOT found!!!!");
			}
		}
	}

	public bool getIsPlayer()
	{
		return isPlayer;
	}

	public string getTarget()
	{
		return opponentString;
	}

	private void updateEffectList()
	{
		if(effectList.Count == 0)
		{
			return;
		}
		// Iterating from the end keeps the indices valid if an entry leaves effectList during the
		// loop.
		for(int i = effectList.Count - 1; i >= 0; i--)
		{
			Effect effect = effectList[i];
			applyEffect(effect.effectName);
			// Death during an effect stops the ticking and finishes the kill.
			if(alive)
			{
				effect.addTurn();
			}
			else
			{
				kill();
				return;
			}
		}
	}

	private void applyEffect(string effectName)
	{
		// Damage-over-time scales with the other side's stat: the player uses the enemy's, the
		// enemy the player's.
		bool hasLived = true;
		switch(effectName)
		{
			case "pierce":
				if(isPlayer)
				{
					// Pierce deals 5 + strength / 10: strength 34 gives 8. With no current enemy
					// the stat counts as 0.
					float strength = this.gameStatus.currentEnemy != null ? this.gameStatus.currentEnemy.strength : 0;
					hasLived = applyDamage(5 + (int)(strength / 10f), "red", "effect", 1);
					if(!hasLived)
					{
						// Set after applyDamage, which records "You died...", so the specific
						// cause wins.
						GameStatus.reasonOfDeath("bleed");
					}
				}
				else
				{
					applyDamage(5 + (int)(this.gameStatus.getStrength() / 10f), "red", "effect", 1);
				}
				break;
			case "fireball":
				if(isPlayer)
				{
					float intellect = this.gameStatus.currentEnemy != null ? this.gameStatus.currentEnemy.intellect : 0;
					hasLived = applyDamage(5 + (int)(intellect / 10f), "orange", "effect", 1);
					if(!hasLived)
					{
						GameStatus.reasonOfDeath("fire");
					}
				}
				else
				{
					applyDamage(5 + (int)(this.gameStatus.getIntellect() / 10f), "orange", "effect", 1);
				}
				break;
			case "greenfireball":
				if(isPlayer)
				{
					float intellect = this.gameStatus.currentEnemy != null ? this.gameStatus.currentEnemy.intellect : 0;
					// Green fire deals the full intellect each tick, not a tenth.
					hasLived = applyDamage((int)intellect, "lime", "effect", 1);
					if(!hasLived)
					{
						GameStatus.reasonOfDeath("wildfire");
					}
				}
				else
				{
					applyDamage(this.gameStatus.getIntellect(), "lime", "effect", 1);
				}
				break;
			case "poisonball":
				if(isPlayer)
				{
					float intellect = this.gameStatus.currentEnemy != null ? this.gameStatus.currentEnemy.intellect : 0;
					// Poison deals 2 + intellect / 10: intellect 25 gives 4.
					hasLived = applyDamage(2 + (int)(intellect / 10f), "lime", "effect", 1);
					if(!hasLived)
					{
						GameStatus.reasonOfDeath("poison");
					}
				}
				else
				{
					applyDamage(2 + (int)(this.gameStatus.getIntellect() / 10f), "lime", "effect", 1);
				}
				break;
			case "regen":
				if(isPlayer)
				{
					// Regen heals 5 + own intellect / 10 each tick.
					int amount = 5 + (int)(this.gameStatus.getIntellect() / 10f);
					this.gameStatus.updateHealth(amount);
					this.gameStatus.updateHistoryText(string.Format("You recover <color=\"#FFF154FF\">{0}</color> health", amount), "lime");
				}
				else
				{
					int amount = 5 + (int)(this.gameStatus.currentEnemy.intellect / 10f);
					this.gameStatus.currentEnemy.updateHealth(amount);
					this.gameStatus.updateHistoryText(string.Format("Opponent recovers <color=\"#FFF154FF\">{0}</color> health.", amount), "yellowish");
				}
				playSound("cure", .05f);
				break;
		}
	}


	/**
	 * bool isMagic
	 * 
	 * if 0- magic damage
	 * if 1- physical damage
	 * if 2- no armor
	 * 
	 * **/
	public bool applyDamage(int damage,string color, string type, int isMagic = 0)
	{

		// Modifiers apply in this order: hunger, block, weaken, magic shield, then armor. For
		// example, 20 at hunger level 2 becomes 28; blocking halves it to 14; weaken makes 18.
		this.timesDamaged++;

		bool hasLived = true;
		Enemy enemy = this.gameStatus.currentEnemy;
		string floatString = String.Empty;

		// Level 1 multiplies by 1.2 and level 2 by 1.4, truncated.
		if(this.hungerLevel == 1)
		{
			damage = (int)(damage * 1.2f);
		}
		else if(this.hungerLevel == 2)
		{
			damage = (int)(damage * 1.4f);
		}

		if(isBlocking)
		{
			damage = damage/2;
		}
		if(this.isWeaken)
		{
			damage = (int)(damage * 1.333f);
		}

		if(isPlayer)
		{
			// The divisor is 2 + intellect / 50, truncated: intellect 60 gives 3, so 18 becomes 6.
			if(hasEffect("magicshield")){
				damage /= (int)(2 + this.gameStatus.getIntellect() / 50f);
			}
			// isMagic 0 takes flat armor, 1 takes the magic-armor factor, and 2 skips both.
			if(isMagic != 2){
				if(isMagic == 0)
				{
					damage = applyArmor(damage,isPlayer);
				}
				else
				{
					damage = this.applyMagicArmor(damage,isPlayer);
				}
			}
			// The return value of updateHealth becomes the survival flag returned by this method.
			hasLived = gameStatus.updateHealth(-damage);
			
			gameStatus.updateHistoryText(string.Format("You receive {0} damage.",damage),"red");
			
			
		}
		else
		{
			if(this.hasEffect("magicshield"))
			{
				damage = damage / (int)(2 + this.gameStatus.currentEnemy.intellect / 50f);
			}
			if(isMagic != 2)
			{
				if(isMagic == 0)
				{
					damage = applyArmor(damage,isPlayer);
					
				}
				else
				{
					damage = applyMagicArmor(damage,isPlayer);
					
				}

			}

		
			
			hasLived = enemy.updateHealth(-damage);

			gameStatus.updateHistoryText(string.Format("You deal <color=\"#FFF154FF\">{0}</color> damage to <color=\"#FFF154FF\">{1}</color>.",
			                                           damage,gameStatus.currentEnemy.enemyName),"white");
		}
		

		float textSize = 1;
		 
		// Hit and crit types are physical melee: they spray blood, play the weapon sound, steal
		// life and roll bleed and stun.
		if(type == "hit")
		{
			if(damage > 0)
			{
				
				createSplashEffect("bloodSplatter");
			}
			this.getCurrentWeaponSound();
			applyLifeSteal(damage,enemy);
			// The attacker's bleed and stun chances decide whether this side gets the effects.
			if(this.getOpponent().isBleed())
			{
				this.setEffect("bleed",3);
			}
			if(this.getOpponent().isStun())
			{
				this.setEffect("stun",2);
			}
			// Updates the weapon when the enemy takes the hit and the armor when the player does.
			if(!isPlayer)
			{
				this.gameStatus.updateWeapon();
			}
			else
			{
				this.gameStatus.updateArmor();
			}
		}
		else if(type == "critical")
		{
			
			if(damage > 0)
			{
				createSplashEffect("bloodSplatter");
				
				
			}
			playSound("crowd_victory",.5f);
			getCurrentWeaponSound();
			
			this.toss0();
			
			this.interrupt();
			applyLifeSteal(damage,enemy);
			
			// A crit bleeds for 4 turns with a 50% chance, on top of the toss and interrupt.
			if(this.getChance(50))
			{
				setEffect("bleed",4);
			}

			
			
			floatString = "CRITICAL\n";
			textSize = 2;
			this.gameStatus.shakeCameraHorizontal();


			if(!isPlayer)
			{
				this.gameStatus.updateWeapon();
			}
			else
			{
				this.gameStatus.updateArmor();
			}

		}
		else if(type == "bomb")
		{
			textSize = 2;
			this.playSound( "bomb_explosion_0");
			this.playSound("crowd_victory",.5f);
			this.toss0();
			this.interrupt();
			// Bomb and spear trophies need the player to have died from that hit.
			if(!hasLived && isPlayer)
			{
				Trophy.unlockTrophy("explode");
			}
			this.gameStatus.shakeCameraHorizontal();
		}
		else if(type == "spear")
		{
			if(!hasLived && isPlayer)
			{
				Trophy.unlockTrophy("impale");
			}
			this.interrupt();
			this.toss0();
		}
		// Crits prefix "CRITICAL" and double the text size.
		this.floatText (floatString+ damage, color,textSize);
		if (damage > 0) {
			// Any positive hit clears untouchable and may wake a sleeper, depending on the type.
			this.untouchable = false;
					// Enchantment damage is silent, "sing" snores and shakes, and missile, spear
					// and unlisted types grunt and call wakeUp.
					switch (type) {
					case "enchantment":
							break;
					case "effect":
							this.playGruntSound ();
							break;
					case "sing":
							this.playSound ("snore");
							this.gameStatus.shakeCameraVertical ();
							break;
					case "missile":
					case "spear":
							this.playGruntSound ();
							wakeUp ();
							break;
					default :
							this.playGruntSound ();
							wakeUp ();
							break;
					}


			spriteTransform.GetComponent<Animator>().SetTrigger("onHit");
			
			this.checkIfAlive(hasLived);
		}

		// An enemy killed by the very first damage call on it unlocks "instakill".
		if(!isPlayer && !hasLived && this.timesDamaged == 1)
		{
			Trophy.unlockTrophy("instakill");
		}

		// Records a generic cause of death; applyEffect may overwrite it afterwards.
		if(!hasLived)
		{
			GameStatus.reasonOfDeath("You died...");
		}
		



		return hasLived;
	}

	private void playGruntSound()
	{
		if(this.isCritter)
		{
			this.playSound("gruntsound_critter");
		}
		else if(this.isBoss)
		{
			this.playSound("gruntsound_boss",.5f);
		}
		else
		{
			this.playSound("gruntsound");
		}
	}

	private void applyLifeSteal(int damage, Enemy currentEnemy)
	{
		// Runs on the victim, so an enemy victim heals the player and a player victim heals the
		// enemy.
		if (!this.isPlayer) {
			int baseLifeSteal = this.gameStatus.chanceToLifeSteal;
			if (baseLifeSteal <= 0) {
				return;
			}
			int lifeSteal = this.gameStatus.chanceToLifeSteal + this.gameStatus.getIntellect ();
			// Heals damage × (chance + intellect) / 100, at least 1. For example, 30 damage with
			// 10 + 20 heals 9.
			int amount = (int)(damage * lifeSteal / 100f) > 0 ? (int)(damage * lifeSteal / 100f) : 1;
			if (lifeSteal > 0) {
				this.gameStatus.updateHealth (amount);
			}
		} else {
			int baseLifeSteal = currentEnemy.chanceToLifeSteal;			
			if (baseLifeSteal <= 0) {
				return;
			}

			int lifeSteal = currentEnemy.chanceToLifeSteal + currentEnemy.intellect;
			int amount = (int)(damage * lifeSteal / 100f) > 0 ? (int)(damage * lifeSteal / 100f) : 1;
			if (lifeSteal > 0) {
				currentEnemy.updateHealth (amount);
			}
		}
	}

	public void resetEnchantments(){
		this.enchantmentWeapon = null;
		this.enchantmentArmor = null;
	}

	public void setEnchantments(int[] enchantmentWeapon, int[] enchantmentArmor){
		this.enchantmentWeapon = enchantmentWeapon;
		this.enchantmentArmor = enchantmentArmor;
	}

	private void applyEnchantmentWeapon()
	{

		// Each non-zero slot adds its own 5-damage, isMagic 1 strike; slots 0 and 2 can also start
		// burn or poison with a 20% chance.
		if(this.enchantmentWeapon == null)
		{
			return;
		}
		Debug.Log("Apply Enchantment " + this.enchantmentWeapon);
		for(int i =0; i < this.enchantmentWeapon.Length ; i++)
		{
			if(this.enchantmentWeapon[i] != 0)
			{
				
				// Slot index picks the element: 0 fire, 1 aqua, 2 poison. Higher indices add
				// nothing but still reach the sound below.
				switch(i)
				{
					case 0:
						this.getOpponent().applyDamage(5,"orange", "enchantment", 1);
						if (this.getChance(20))
						{
							this.getOpponent().setEffect ("fireball", 3);
						}
						break;
					case 1:
						this.getOpponent().applyDamage(5,"aqua", "enchantment", 1);
						break;
					case 2:
						this.getOpponent().applyDamage(5,"lime", "enchantment", 1);
						if (this.getChance(20))
						{
							this.getOpponent().setEffect ("poisonball", 5);
						}
						break;
				}
			}
		}
		this.playSound("missile_collision_0");
	}

	private void applyEnchantmentArmor()
	{

	}

	public void getCurrentWeaponSound()
	{
		// The weapon is looked up for the attacker, so the sound matches what did the hit.
		string weapon = this.gameStatus.getWeapon(!this.isPlayer);
		Debug.Log("Hit by: " + weapon);
		switch(weapon)
		{
			case "Sword":
				this.playSound("hit_sword");
				break;
			case "Dagger":
				this.playSound("hit_dagger");
				break;
			case "Axe":
				this.playSound("hit_sword");
				break;
			case "Mace":
				this.playSound("hit_hammer");
				break;
			case "Staff":
				this.playSound("hit_wood");
				break;
			default:
				this.playSound("hit_fist");
				break;
		}
	}

	


	private int applyArmor(int dmg, bool isPlayer)
	{
		// Flat reduction, at least 1: 18 damage against 5 armor gives 13. A broken shield counts
		// as 0 armor.
		float armor = 0;
		if(isPlayer)
		{
			armor = this.gameStatus.armor;
		}
		else
		{
			armor = this.gameStatus.currentEnemy.armor;
		}
		if(isBroken)
		{
			armor = 0;
		}
		dmg = (int)(dmg - armor);
		if(dmg <= 0)
		{
			dmg = 1;
		}
		
		return dmg;
	}

	private int applyMagicArmor(int dmg, bool isPlayer)
	{
		float magicArmor = 0;
		if(isPlayer)
		{
			magicArmor = this.gameStatus.magicArmor;
		}
		else
		{
			magicArmor = this.gameStatus.currentEnemy.magicArmor;
		}
		
		// Magic armor scales damage by 1 - armor / 120: 30 gives 0.75, so 6 becomes 4. Weaken
		// ignores it, and the result is at least 1.
		float damageFactor = 1f - (magicArmor / 120f);
		if(this.isWeaken)
		{
			damageFactor = 1;
		}
		dmg = (int)(dmg * damageFactor);

		if(dmg <= 0)
		{
			dmg = 1;
		}
		return dmg;
	}

	public GameObject createSplashEffect(string effect){

		// Places the effect at the sprite, not the root, without reparenting.
		GameObject splash = ObjectPooler.instantiate(effect);

		if(splash)
		{
			this.rePosition(splash.GetComponent<Transform>(),this.spriteTransform,false);
			splash.SetActive(true);
		}
		return splash;
	}

	public void createSplashEffect(string effect, Transform positionTransform){

		GameObject splash = ObjectPooler.instantiate(effect);
		if(splash != null)
		{
			this.rePosition(splash.GetComponent<Transform>(),positionTransform,false);
			splash.SetActive(true);
		}
	}



	public GameObject createSplashEffect(string effect,int direction){
		Debug.Log("effect name:" + effect);
		GameObject splash = ObjectPooler.instantiate(effect);
		
		if(splash)
		{
			this.rePosition(splash.GetComponent<Transform>(),this.playerTransform,false);
			

			// Mirrors the splash by -forward.
			splash.transform.localScale = new Vector3(forward * -1, 1,1);
			splash.SetActive(true);
		}
		return splash;
	}

	private void rePosition(Transform child,Transform parent,bool setAsParent)
	{
		// Copies position and scale, and reparents only when asked.
		if(setAsParent)
		{
			child.SetParent(parent);

		}
		child.position = parent.position;
		child.localScale = parent.localScale;
	}

	public void playSound(string soundName, Vector3 location){
		if(!GameStatus.soundOn)
		{
			return;
		}
		// PlayClipAtPoint plays through a temporary audio object, so overlapping sounds don't cut
		// each other off.
		AudioClip sound = (AudioClip)Resources.Load("Audio/" + soundName);
		AudioSource.PlayClipAtPoint(sound,location,.2f);
	}

	public void playSound(string soundName){
		if(!GameStatus.soundOn)
		{
			return;
		}
		AudioClip sound = (AudioClip)Resources.Load("Audio/" + soundName);
		AudioSource.PlayClipAtPoint(sound,new Vector3(0,0,0),.2f);

	}

	public void playSound(string soundName, float volume){
		if(!GameStatus.soundOn)
		{
			return;
		}
		AudioClip sound = (AudioClip)Resources.Load("Audio/" + soundName);
		AudioSource.PlayClipAtPoint(sound,new Vector3(0,0,0),volume);
	}

	public void playSound(string soundName, float volume, float pitch){
		if(!GameStatus.soundOn)
		{
			return;
		}
		AudioClip sound = (AudioClip)Resources.Load("Audio/" + soundName);
		// This overload plays through this object's AudioSource, and the pitch stays on it for
		// later plays through that source.
		this.audioSource.clip = sound;
		this.audioSource.pitch = pitch;
		this.audioSource.PlayOneShot(sound,volume);
	}

	public void killPlayerAnimation()
	{
		this.stop();
		this.deadExplosionObject = this.createSplashEffect("deadExplosionPrefab", this.forward);
		this.playSound("bomb_explosion_1",.1f);
		// A pending resurrect replaces the death: wait 1, then resurrect, with no game over.
		if(this.isResurrect)
		{
			if(this.isPlayer)
			{
				this.blockButtons();
			}
			this.waitFor(1,this.resurrect);
			this.spriteShaddow.GetComponent<SpriteRenderer>().enabled = false;
			return;
		}
		// Both sides are marked over, which makes startTurn and move return early from now on.
		this.setGameOver();

		if(opponentPlayer != null)
		{
			opponentPlayer.setGameOver();

		}

		if(isPlayer)
		{
			this.setGameOverScreen();

		}
		else
		{

			// The enemy died: unless the player is also dead, the win screen follows after 0.5.
			opponentPlayer.stop();
			if(opponentPlayer.currentState != State.dead)
			{
				this.waitFor(.5f,this.callGameWonScreen);
				
				updateHistoryText(string.Format("You defeated {0}!",this.gameStatus.currentEnemy.enemyName),
				                  "lime");
				// The "untouchable" trophy requires that the player never took a positive hit in
				// this fight.
				if(opponentPlayer.getUntouchable())
				{

					GameStatus.unlockTrophy("untouchable");
				}
				// The "rampage" trophy requires a win on the player's first turn.
				if(opponentPlayer.getTurnCount() == 1)
				{
					GameStatus.unlockTrophy("rampage");
				}
				this.gameStatus.inventory.GetComponent<Inventory>().updateItemBattleHistory();
			}
			else
			{
				
			}
		}
		
		this.spriteShaddow.GetComponent<SpriteRenderer>().enabled = false;
	}

	//MENU SECTION
	private void setGameOverScreen()
	{
		// The winner dances; its finishTurn calls this side's startTurn, which returns at once
		// because the game is over.
		if(opponentPlayer != null)
		{
			opponentPlayer.stop();
			opponentPlayer.spriteTransform.GetComponent<Animator>().SetBool("dance",true);
			
			opponentPlayer.finishTurn();
		}
		
		menuManager.ShowGameOverMenu();

		if(this.gameStatus.currentMusicSource != null)
		{
			this.gameStatus.currentMusicSource.Pause();
		}

		this.playSound("gameover");
		GameStatus.unlockTrophy("first_death");
		Trophy.addGame();
		Trophy.playAs(this.gameStatus.getClass());
		updateHistoryText(string.Format("You died"),"red");
		currentState = State.dead;
	}

	public void setGameOver()
	{
		this.isGameOver = true;
	}

	private void callGameWonScreen(){
		// A dead player never sees the win screen.
		if(this.currentState == State.dead)
		{
			return;
		}

		this.playSound("crowd_victory",.5f);

		this.gameStatus.showEndGameText();
		this.gameStatus.unlockNextOpponent();
		
		// After the final opponent, a dialog replaces the win menu.
		if(!this.gameStatus.gameIsFinished)
		{
			gameStatus.getCameraController().gameWon();
			menuManager.ShowWinMenu();
		}
		else
		{
			this.gameStatus.setUpDialog(4);
			this.gameStatus.showDialog();

		}
		GameStatus.unlockTrophy("first_blood");//this needs to be when you have more enemy sprites
		
	}

	public MenuManager getMenuManager(){
		return menuManager;
	}

	public void killOpponent()
	{
		// Kills the other side directly, through its own kill.
		opponentPlayer.kill();
	}

	public void kill()
	{
		// Treats the call as a fatal hit, with the same sounds, effect removal and resurrect
		// handling.
		checkIfAlive(false);
	}
	//END MENU SECTION


	private void removeHunger()
	{
		// Clears every hunger effect so checkForHunger can set a fresh one.
		hungerLevel = 0;
		for(int i= effectList.Count -1;i >= 0; i--)
		{
			effectList[i].removeHunger();
		}
	}


	private void checkIfAlive(bool isAlive)
	{
		// On death, the game is marked over, all effects are removed and the death sound plays; a
		// resurrect then reverses the flags.
		if(!isAlive)
		{
			this.isGameOver = true;
			alive = false;
			spriteTransform.GetComponent<Animator>().SetTrigger("kill");//player anim ON KILLED

			for(int i= effectList.Count -1;i >= 0; i--)
			{
				effectList[i].removeEffect();
			}


			
			if(this.isCritter)
			{
				playSound("deadsound_critter");
				EnemySlotPanel.saveCritter(this.gameStatus.getCritterId());
			}
			else if (this.isBoss)
			{
				playSound("bossdeath");
			}
			else
			{
				playSound("deathsound",.8f);
			}
			// Resurrecting restores the flags and hands the turn over; the opponent's finishTurn
			// leads back to this side's startTurn.
			if(isResurrect)
			{
				this.isGameOver = false;
				alive = true;
				if(this.getOpponent() != null)
				{
					this.getOpponent().finishTurn();
				}
				Debug.Log("Resurrecting");
				return;
			}
			// A dead enemy ends its turn and the fight is marked won.
			if(!this.isPlayer)
			{
				this.finishTurn();
				this.gameStatus.setGameWon();
				this.gameStatus.currentEnemy.isAlive = false;
			}
		}
	}

	public void resurrect()
	{
		// Removes the death explosion saved by killPlayerAnimation and clears the resurrect flag.
		ObjectPooler.Destroy(deadExplosionObject);
		createSplashEffect("strenghtenSpellPrefab");
		playSound("woosh");
		playSound("crowd_victory");
		setResurrect(false);
		if(isPlayer)
		{
			this.gameStatus.removeResurrect(); //removes you from the resurrection
			this.unBlockButtons();//removes lock off buttons
			// Hunger resets to 0 and is re-checked silently, removing the hunger effects.
			this.gameStatus.setHunger(0);
			this.checkForHunger(false);
		}
		
		this.spriteTransform.GetComponent<Animator> ().SetTrigger ("resurrect");
		if(isPlayer)
		{
			// Adds 1000 to health, stamina and mana on the matching side.
			this.gameStatus.updateHealth(1000);
			this.gameStatus.updateStamina(1000);
			this.gameStatus.updateMana(1000);
		}
		else
		{
			this.gameStatus.currentEnemy.updateHealth(1000);
			this.gameStatus.currentEnemy.updateStamina(1000);
			this.gameStatus.currentEnemy.updateMana(1000);
		}
		this.spriteShaddow.GetComponent<SpriteRenderer>().enabled = true;


		this.createTextBubble("I'm back!!!");

	}

	public string getNameString(){
		return playerString;
	}

	public float getHealth()
	{
		// The player's ratio comes from the GameStatus fields, the enemy's from getHPRatio.
		return isPlayer ? gameStatus.currentHealth / gameStatus.health : gameStatus.currentEnemy.getHPRatio();
	}


	/// <summary>
	/// Movement modes read by moving(). Jump and Stop leave the body in place.
	/// </summary>
	public enum Moving{
		Forward,
		Back,
		Jump,
		Stop,
		Evade
	};

	/// <summary>
	/// Action phases. thinking means ready for input, moving enables melee contact, and the casting
	/// states suppress it.
	/// </summary>
	public enum State
	{
		casting,
		castingSelf,
		thinking,
		moving ,
		waiting,
		finished,
		charging,
		dead
	};

	//user is consumeable, which will affect players 
	private void consume(string itemEffect){
		Debug.Log("You consumed potion with a "+itemEffect+" effect.");
		// A consumed item applies its effect for 3 turns.
		setEffect(itemEffect,3);
	}

	/**
	 * 
	 * Special Effects
	 * 
	 * **/

	private void createEffect(GameObject newEffect, int turns, string effectString)
	{
		// A null object adds nothing.
		if(newEffect == null)
		{
			return;
		}
		int id = findEffectID(effectString);
		// A new name adds an entry and attaches its object to the sprite; an existing one only
		// resets its turns.
		if(id == -1){
			Effect effect = new Effect(newEffect,turns,effectString, gameStatus,this);
			effectList.Add(effect);
			newEffect.GetComponent<Transform>().SetParent(spriteTransform);
			newEffect.SetActive(true);
		}
		else
		{
			effectList[id].reset(turns);

		}
	}

	private void createHungerEffect(int hungerLevel)
	{
			// Creates the effect without any object; the level is passed as its turn count.
			Effect effect = new Effect("hunger",hungerLevel,gameStatus,this);
			effectList.Add(effect);
	}

	public void createLevelUpEffect()
	{
		GameObject splash = ObjectPooler.instantiate("levelUpPrefab");
		if(splash != null)
		{
			this.rePosition(splash.GetComponent<Transform>(),this.transform,false);
			
			splash.SetActive(true);
		}
		this.gameStatus.updateHistoryText(string.Format("You have leveled up!"),"yellow");
		this.playSound("woosh");

	}

	public void createVisualEffect(string prefabName)
	{
		// Always spawns "attributePrefab" at this transform, then plays a cure sound.
		GameObject splash = ObjectPooler.instantiate("attributePrefab");
		if(splash != null)
		{
			this.rePosition(splash.GetComponent<Transform>(),this.transform,false);
			
			splash.SetActive(true);
		}
		this.playSound("cure");

	}

	public void createBookExplosion()
	{
		GameObject splash = ObjectPooler.instantiate("strenghtenSpellPrefab");
		if(splash != null)
		{
			this.rePosition(splash.GetComponent<Transform>(),this.transform,false);
			
			splash.SetActive(true);
		}
		this.playSound("woosh");
	}

	public List<Effect> getEffectList()
	{
		return this.effectList;
	}

	//wrapper for a variaty of effect for a player
	public bool setEffect(string effectString,int turnLength)
	{
		// Maps an effect name to its visual and state. Aliases share one stored name: slash,
		// pierce and bleed become "pierce", stun, thunderball and bash become "bash", and power
		// becomes "strenghten". Errors are logged, and the method returns false in every case.
		GameObject newEffect = null;
		Debug.Log("Looking for effect: " + effectString);
		try{
			switch(effectString){
				case "pickpocket":
					// Only runs on the enemy: the player steals 20 + luck worth of gold through
					// getGold.
					if(!this.getIsPlayer())
					{
						int gold = this.gameStatus.currentEnemy.getGold(20 + this.gameStatus.getLuck());
						
						this.gameStatus.AddGold(gold);
						this.gameStatus.updateHistoryText(string.Format("You steal <color=yellow>{0} gold</color>.",gold),"lime");
						this.playSound("coin");
					}
					break;
				case "hunger":
					this.createHungerEffect(turnLength);
					break;
				case "charge":

					this.playSound("charge",1f);
					floatText("CHARGE","aqua",1.5f);
					break;
				case "channeling":
					newEffect = ObjectPooler.instantiate("channelingPrefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					// Channeling is stored under "charge" with 5 turns, whatever turnLength was
					// passed; interruptCharge and castChargedSpell remove it by that name.
					createEffect(newEffect,5,"charge");
					this.playSound("charge",1f);
					break;
				case "slash":
				case "pierce":
				case "bleed":
					floatText("BLEED","red",1.5f);
					newEffect = ObjectPooler.instantiate("bleedingPrefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					createEffect(newEffect,turnLength,"pierce");
					this.playSound("effect");
					break;
				case "stun":
				case "thunderball":
				case "bash":
					floatText("STUN","aqua",1.5f);
					newEffect = ObjectPooler.instantiate("stunPrefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					createEffect(newEffect,turnLength,"bash");
					this.playSound("effect");
					this.toss0();
					break;
				case "fireball":
					floatText("BURN","orange",1.5f);
					newEffect = ObjectPooler.instantiate("burnPrefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					createEffect(newEffect,turnLength,effectString);
					this.playSound("effect");
					break;
				case "greenfireball":
					floatText("BURN","lime",1.5f);
					newEffect = ObjectPooler.instantiate("greenburnPrefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					createEffect(newEffect,turnLength,effectString);
					this.interrupt();
					this.playSound("effect");
					this.toss0();
					break;
				case "poisonball":
					floatText("POISON","lime",1.5f);
					newEffect = ObjectPooler.instantiate("poisonPrefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					createEffect(newEffect,turnLength,effectString);
					this.playSound("effect");
					break;
				case "frostball":
					floatText("FREEZE","aqua",1.5f);
					newEffect = ObjectPooler.instantiate("freezePrefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					createEffect(newEffect,turnLength,effectString);
					// Freezing also interrupts any charge and ends the turn if it is this side's.
					this.freeze(true);
					this.playSound("effect");
					break;
				case "sleep":
					newEffect = ObjectPooler.instantiate(effectString + "Prefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					// The sleep visual is set to live once.
					newEffect.GetComponent<Transform>().GetComponent<SplashEffect>().setLiveOnce();
					createEffect(newEffect,turnLength,effectString);
					
					break;
				case "block":
					newEffect = ObjectPooler.instantiate("shieldPrefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					createEffect(newEffect,turnLength,effectString);
					this.playSound("shield");
					break;
				case "berserk":
					floatText("BERSERK","red",1.5f);
					newEffect = ObjectPooler.instantiate(effectString + "Prefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					// The berserk transform is indexed 0 for the player and 1 for the enemy.
					this.gameStatus.transformBerserk(this.isPlayer? 0:1);
					createEffect(newEffect,turnLength,effectString);
					this.isBerserk = true;
					this.playSound("berserk");
					if(isPlayer)
					{
						this.gameStatus.refreshActionButtons();
					}
					break;
				case "power":
				case "strenghten":
					// Renamed first, so the prefab key and stored name are "strenghten".
					effectString = "strenghten";
					floatText("STRENGTHEN","yellow",1.5f);
					newEffect = ObjectPooler.instantiate(effectString + "Prefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					this.gameStatus.transformStrengthen(this.isPlayer? 0:1);
					this.playSound("self_empower");
					this.playSound("crowd_victory");
					createEffect(newEffect,turnLength,effectString);
					break;
				case "cure":
					floatText("CURE","aqua",1.5f);
					// Cure strips every effect and reverts this side's transforms.
					for(int i= effectList.Count -1;i >= 0; i--)
					{
						effectList[i].removeEffect();
					}
					gameStatus.revert(this.isPlayer? 0:1);
					this.playSound("cure");
					break;
				case "magicshield":
					floatText("MAGIC SHIELD","aqua",1.5f);
					newEffect = ObjectPooler.instantiate(effectString + "Prefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					createEffect(newEffect,turnLength,effectString);
					this.playSound("cure");
					break;

				case "regen":
					floatText("REGEN","lime",1.5f);
					newEffect = ObjectPooler.instantiate(effectString + "Prefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					createEffect(newEffect,turnLength,effectString);
					this.playSound("heal");
					break;

				case "breakshield":
					floatText("BROKEN","white",1.5f);
					newEffect = ObjectPooler.instantiate(effectString + "Prefab");
					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					createEffect(newEffect,turnLength,effectString);
					this.interrupt();
					this.toss0();
					this.playSound("effect");
					break;
				case "manasteal":
					newEffect = ObjectPooler.instantiate(effectString + "Prefab");

					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					if(this.isPlayer)
					{
						// The player's visual is flipped on x.
						newEffect.GetComponent<Transform>().GetComponent<SplashEffect>().switchDirectionX();
					}
					createEffect(newEffect,turnLength,effectString);
					break;
				// Heal, mana and experience apply immediately, with fixed amounts and no stored
				// effect.
				case "heal":
					if(this.isPlayer)
					{
						this.gameStatus.updateHealth(100);
					}
					else
					{
						this.gameStatus.currentEnemy.updateHealth(100);
					}
					break;
					
				case "mana":
					if(this.isPlayer)
					{
						this.gameStatus.updateMana(60);
					}
					else
					{
						this.gameStatus.currentEnemy.updateMana(60);
					}
					break;
				case "experience":
					if(this.isPlayer)
					{
						this.gameStatus.addExperience(40 + this.gameStatus.getLuck()*3);
					}
					break;
				default:
					// Any other name loads name + "Prefab". A missing prefab throws here, and the
					// catch logs it.
					newEffect = ObjectPooler.instantiate(effectString + "Prefab");

					rePosition(newEffect.GetComponent<Transform>(),this.transform,true);
					createEffect(newEffect,turnLength,effectString);
					break;
			}
		}catch(Exception e)
		{
			Debug.Log("ERROR NO SUCH EFFECT");
			Debug.Log(e);
		}

		return false;
	}

	


	public void setBerserk(bool val)
	{
		this.isBerserk = false;
	}

	public bool getBerserk()
	{
		return isBerserk;
	}

	public void freeze(bool val)
	{
		// Passing true also interrupts any charge and ends the turn if it is this side's.
		this.spriteTransform.GetComponent<Animator>().SetBool("isFrozen",val);
		this.isFrozen = val;
		if(val)
		{
			interrupt();
		}
		if(val && turn)
		{
			this.finishTurn();
		}
		this.gameStatus.setChangeOccured();
	}

	public bool getIsFrozen()
	{
		return this.isFrozen;
	}

	public void setResurrect(bool val)
	{
		// Read by killPlayerAnimation and checkIfAlive to replace death with a revive.
		this.isResurrect = val;
		if(isResurrect)
		{
			Debug.Log(this.playerString +  " has Resurrect");
		}
	}

	public void setHaste(bool val)
	{
		this.isHaste = val;
	}

	public void setBlock(bool val)
	{
		this.isBlocking = val;
	}

	public void setWeaken(bool val)
	{
		this.isWeaken = val;
	}

	public void setAsleep(bool val){
		Debug.Log("SetAsleep " + val);
		this.isAsleep = val;
		// Sleep and stun share one animation flag. It turns off only when both are false, so
		// waking while still stunned keeps it on.
		if(this.isAsleep)
		{
			this.spriteTransform.GetComponent<Animator>().SetBool("isStunned",isAsleep);
		}
		else if(isAsleep == isStunned && !isAsleep)
		{
			this.spriteTransform.GetComponent<Animator>().SetBool("isStunned",isAsleep);
		}
		
		if(this.isAsleep)
		{
			interrupt();
		}
		if(val && turn)
		{
			this.finishTurn();
		}
	}

	public void setStunned(bool val)
	{
		// Same shared flag as setAsleep, with the same rule.
		this.isStunned = val;
		if(this.isStunned)
		{
			this.spriteTransform.GetComponent<Animator>().SetBool("isStunned",isStunned);
		}
		else if(isAsleep == isStunned && !isStunned)
		{
			this.spriteTransform.GetComponent<Animator>().SetBool("isStunned",isStunned);
		}
		if(this.isStunned)
		{
			interrupt();
		}
		if(val && turn)
		{
			this.finishTurn();
		}
	}

	public void wakeUp()
	{
		// Removes a "sing" effect if present while asleep.
		if(this.isAsleep){
			Effect sleepEffect = this.getEffect("sing");
			if(sleepEffect != null)
			{
				sleepEffect.removeEffect();
			}
		}
	}

	public bool getIsAsleep(){
		return this.isAsleep;
	}

	public void setBreakShield(bool val)
	{
		// A broken shield zeroes armor in applyArmor and ends any active block.
		this.isBroken = val;
		if(isBroken){
			Effect blockEffect = this.getEffect("block");
			if(blockEffect != null)
			{
				blockEffect.removeEffect();
			}
		}
	}

	public bool getHaste()
	{
		return isHaste;
	}

	public bool getWeaken()
	{
		return this.isWeaken;
	}

	//effects are named the same thing as determined by JSON import

	private int findEffectID(string effectName)
	{
		// Returns the first match, or -1.
		for(int i = 0; i < effectList.Count ; i++)
		{
			if(effectList[i].effectName == effectName)
			{
				return i;
			}
		}
		return -1;
	}

	public bool hasEffect(string effectName){
	
		// Linear search by name; the first match counts.
		for(int i = 0; i < effectList.Count ; i++)
		{
			if(effectList[i].effectName == effectName)
			{
				Debug.Log("Effect already exists at+i");
				return true;
			}
		}
		return false;
	}

	public Effect getEffect(string effectName)
	{
			for(int i = 0; i < effectList.Count ; i++)
			{
				if(effectList[i].effectName == effectName)
				{
					return effectList[i];
				}
			}
			return null;
	}

	//fail funny respons when a countered spell fails - found text is red

	private string findFailedShout()
	{
		// Range's integer maximum is exclusive, so only cases 0 to 7 occur.
		switch(UnityEngine.Random.Range(0, 8))
		{

			case 0: return "...";
			case 1: return "You amuse me...";
			case 2: return "Stop that.";
			case 3: return "Do I hear noise?";
			case 4: return "lol...";
			case 5: return "You make me smile.";
			case 6: return "Zzz...";
			case 7: return "Need mome practice";
			default: return "Funny...";
		}
	}


	//shout random quotes - white text

	private string findShout()
	{
		// Returns cases 0 to 4 only, for the same reason.
		switch(UnityEngine.Random.Range(0, 5))
		{
			case 0: return "GRAAA!";
			case 1: return "HAAAA!";
			case 2: return "WOOF!";
			case 3: return "AAHOOO!";
			case 4: return "FOR SPARTA!";
			default: return "!!!";
		}
	}






}
