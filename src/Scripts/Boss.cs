/*
 * Relays effect commands from a boss character to the Player it is attached to, to that player's
 * opponent, and to the shared GameStatus. Start caches the GameStatus and the current enemy from
 * `player`, and the damage methods later read `enemy.attack`. initiate collects the child sprite
 * renderers, which bringToFront and bringToBack then re-layer. Each visual effect takes a prefab
 * from ObjectPooler, places it, copies the boss's scale and activates it, or is skipped when the
 * pool returns null. The spell methods queue an Action through setNextCast before calling
 * `player.cast`.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Boss : MonoBehaviour {
	/// <summary>
	/// Must be assigned before Start runs, because Start reads `gameStatus` from it.
	/// </summary>
	public Player player;
	private SpriteRenderer[] sprites;
	private Enemy enemy;
	private GameStatus gameStatus;
	private List<Action> actionList=  new List<Action>();
	// Use this for initialization
	void Start () {
		// The enemy is cached once here, so later damage uses the enemy that was current when
		// Start ran.
		this.gameStatus = player.gameStatus;
		this.enemy = gameStatus.currentEnemy;
		actionList = player.gameStatus.getActionList();
	}

	public void initiate(){

		// One slot per direct child. A child without a SpriteRenderer leaves a null entry. Call
		// this before bringToFront or bringToBack, which loop over this array.
		sprites = new SpriteRenderer[GetComponent<Transform>().childCount];
		for ( int i=0;i<sprites.Length;i++){
			sprites[i] = GetComponent<Transform>().GetChild(i).GetComponent<SpriteRenderer>();
		}
		
	}

	public void killPlayer(){
		player.killPlayerAnimation();
	}

	public void finishTurn(){
		player.finishTurn();
	}

	public void hitOpponent(){
		player.hitPlayer();
	}

	public void moveBack(){
		player.move("back");
	}

	public void finishAction(){
		this.gameStatus.stopWait();
	}

	public void die(){
		GameObject transformExplosion = ObjectPooler.instantiate("transformExplosionPrefab");
		if(transformExplosion != null){
			Transform explosionTransform = transformExplosion.transform;
			// The explosion is centred on the player's first grandchild. Its scale matches the
			// boss's localScale, so a mirrored boss gets a mirrored effect.
			explosionTransform.position = player.GetComponent<Transform>().GetChild(0).GetChild(0).position;
			explosionTransform.localScale = GetComponent<Transform>().localScale;
			transformExplosion.SetActive(true);
		}

		// The kill animation starts before the boss object is deactivated.
		killPlayer();
		GetComponent<Transform>().gameObject.SetActive(false);
		
	}

	public void bringToFront(){
		for (int i=0;i<sprites.Length;i++){
			sprites[i].sortingLayerName = "GladiatorFront";
		}
	}

	public void bringToBack(){
		for (int i=0;i<sprites.Length;i++){
			sprites[i].sortingLayerName = "Gladiator";
		}
	}

	public void makeExplosion(){
		GameObject bashExplosion = ObjectPooler.instantiate("bashExplosionPrefab");
		if(bashExplosion != null){
			Transform explosionTransform = bashExplosion.transform;
			// This bash effect appears on the opponent, not on the boss.
			explosionTransform.position = player.getOpponent().GetComponent<Transform>().position;
			explosionTransform.localScale = GetComponent<Transform>().localScale;
			bashExplosion.SetActive(true);
		}
		this.gameStatus.shakeCameraVertical();
		player.playSound("smash");
	}

	public void smashGround(){
		GameObject bashGroundExplosion = ObjectPooler.instantiate("bashGroundExplosionPrefab");
		if(bashGroundExplosion != null){
			Transform explosionTransform = bashGroundExplosion.transform;
			explosionTransform.position = GetComponent<Transform>().position;
			explosionTransform.localScale = GetComponent<Transform>().localScale;
			bashGroundExplosion.SetActive(true);
		}
		this.gameStatus.shakeCameraVertical();
		// The opponent is interrupted and tossed before it takes full `enemy.attack` damage, shown
		// as a red critical hit.
		player.getOpponent().interrupt();
		player.getOpponent().toss0();
		player.getOpponent().applyDamage((int)enemy.attack,"red","critical");
		player.playSound("smash");
	}

	public void interruptOpponent(){
		this.gameStatus.shakeCameraVertical();
		player.getOpponent().interrupt();
		player.getOpponent().toss0();
		player.playSound("smash");
	}

	public void makeDustFart(){
		GameObject dustMissile = ObjectPooler.instantiate("dustmissile");
		if(dustMissile != null){
			Transform explosionTransform = dustMissile.transform;
			explosionTransform.position = GetComponent<Transform>().position;
			explosionTransform.localScale = GetComponent<Transform>().localScale;
			dustMissile.SetActive(true);
		}
		player.playSound("dust",0.05f);
	}

	public void pull(){
		player.getOpponent().boss2Pull();
		player.playSound("miss",0.2f);
		player.playSound("gruntsound");
		// Deals half the enemy attack, truncated to an int. For example, an attack of 30 or 31
		// gives 15.
		player.getOpponent().applyDamage((int)(enemy.attack/2),"white","hit");
	}

	public void throwUp(){
		player.getOpponent().boss2ThrowUp();
		player.playSound("miss",0.2f);
	}

	public void throwDown(){
		player.getOpponent().boss2ThrowDown();
		player.playSound("miss",0.2f);
	}

	public void throwBack(){
		player.getOpponent().boss2ThrowBack();
		player.playSound("miss",0.2f);
		// Deals one twenty-third of the attack, truncated. An attack of 46 gives 2, and any attack
		// below 23 gives 0.
		player.getOpponent().applyDamage((int)(enemy.attack/23),"white","hit");
	}

	public void showNextDialog(){
		this.gameStatus.stopWait();
	}

	public void castDarkMissile(){
		// The Action is queued before `player.cast` runs, so the cast finds it already set.
		setNextCast("greenfireball");
		player.cast(1,"greenfireball",-1,true);
		
	}

	public void castSlash(){
		setNextCast("slash");
		player.cast(1,"slash",-1,true);
	}

	public void boss3charge(){
		
	}

	public void boss3cast(){
		
		
	}

	public void boss2SelfCast(){
		setNextCast("heal");
		player.cast(1,"heal",-1,true);
	}

	public void bossTransform(){
		GameObject transformExplosion = ObjectPooler.instantiate("transformExplosionPrefab");
		if(transformExplosion != null){
			Transform explosionTransform = transformExplosion.transform;
			explosionTransform.position = player.GetComponent<Transform>().GetChild(0).GetChild(0).position;
			explosionTransform.localScale = GetComponent<Transform>().localScale;
			transformExplosion.SetActive(true);
		}

		player.bossTransform();
		this.gameStatus.shakeCameraVertical();
		player.playSound("bomb_explosion_1");
	}


	/// <summary>
	/// Wraps the GameStatus action with this name together with the cached enemy, then hands the
	/// result to the player as its next cast.
	/// </summary>
	private void setNextCast(string spellName){
		Action action = new Action(gameStatus.getAction(spellName),enemy);
		player.setNextCast(action);
	}
}
