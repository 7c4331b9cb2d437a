/*
 * Holds an opponent's stats: Start sets health to 100 and points to allocate to three per level.
 * checkIfAlive marks death and turns the sprite a quarter turn; initSplash plays a one-shot Hit
 * animation on a Splash copy and destroys it after the clip's length.
 */
using UnityEngine;
public class Opponent : MonoBehaviour 
{
	public GameObject opponent;
	public GameObject CBTprefab;
	public GameObject Splash;
	public int health;
	private int mana;
	private int stamina;
	private int armor;
	private int attack;
	private int ability;
	public int level;
	private int pointsToAllocate;
	public int strength;
	public int agility;
	public int intellect;
	public int luck;
	public string opponentClass;
	int[] attribute = new int[4];
	public  bool alive = true;
	void Start () 
	{
		initiateOpponent ();
	}

	void Update () 
	{
	}
	void initiateOpponent()
	{
		pointsToAllocate = level * 3;
		health = 100;
	}

	private void checkIfAlive()
	{
		// The alive flag makes the death rotation happen once only.
		if(health < 1 && alive)//Opponent Dead
		{
			alive = false;
			opponent.transform.FindChild("Opponent Sprite").GetComponent<Transform>().Rotate(0,0,-90);
		}
	}

	void updateDisplay()
	{
	}

	private void initSplash()
	{
		GameObject obj = Instantiate(Splash);
		obj.transform.SetParent(opponent.transform);
		obj.transform.position = opponent.transform.position;
		obj.transform.localScale = opponent.transform.localScale; 
		float time = obj.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.length;
		obj.GetComponent<Animator>().SetTrigger("Hit");
		Destroy(obj.gameObject,time);
	}
}
