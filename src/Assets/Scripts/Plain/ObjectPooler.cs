/*
 * Keeps pools of inactive GameObjects parented under this object. Awake stores three extra prefabs
 * and makes two copies of every prefab under the Spells/Spells, Spells/Explosions and
 * Spells/Effects resource folders. instantiate hands out pooled objects by name, Destroy and kill
 * return them, and getPrefab makes fresh copies of the extra prefabs. The lists and transforms are
 * static, so the static methods use whichever instance ran Awake last.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

public class ObjectPooler : MonoBehaviour 
{
	public GameObject CBTprefab;
	public GameObject DUSTprefab;
	public GameObject textBubblePrefab;

	public GameObject[] prefabSpell;
	public GameObject[] prefabExplosion;
	

	public int countPerObject = 3;

	/// <summary>
	/// getPrefab reads index 0 as CBT, 1 as dust and 2 as textBubble, the order loadExtras adds
	/// them in.
	/// </summary>
	static List<GameObject> extraPool = new List<GameObject>();
	static List<GameObject> objectPool = new List<GameObject>(); 
	private static Transform currentTransform;
	private static Transform tranform;


	/// <summary>
	/// The static lists outlive this object, so they are emptied to keep a later Awake from adding
	/// onto stale entries.
	/// </summary>
	void OnDestroy()
	{
		objectPool.Clear();
		extraPool.Clear();
	}

	// Use this for initialization
	void Awake () 
	{
		tranform = GetComponent<Transform> ();
		currentTransform = GetComponent<Transform>();
		// getPrefab depends on loadExtras having run.
		loadExtras ();
		loadObjects ();
	}


	void loadObjects()
	{
		loadSpells();
		loadExplosions();
		loadEffects();
	}

	void loadExtras()
	{
		extraPool.Add (CBTprefab);
		extraPool.Add (DUSTprefab);
		extraPool.Add (textBubblePrefab);
	}

	void loadEffects()
	{
		GameObject[] objects = Resources.LoadAll<GameObject>("Spells/Effects");
		int index = 0;
		// Each copy is renamed to the exact prefab name, without Unity's "(Clone)" suffix, so
		// instantiate can match it by name.
		foreach(GameObject obj in objects)
		{
			for (int i = 0;i < 2;i++)
			{
				GameObject gObj =Instantiate(obj);
				gObj.name = objects[index].name;
				gObj.GetComponent<Transform>().SetParent(currentTransform);
				gObj.SetActive(false);
				objectPool.Add(gObj);
			}
			index++;
		}
	}

	void loadSpells()
	{
		GameObject[] objects = Resources.LoadAll<GameObject>("Spells/Spells");
		int index = 0;
		foreach(GameObject obj in objects)
		{
			for (int i = 0;i < 2;i++)
			{
				GameObject gObj =Instantiate(obj);
				gObj.name = objects[index].name;
				gObj.GetComponent<Transform>().SetParent(currentTransform);
				gObj.SetActive(false);
				objectPool.Add(gObj);
			}
			index++;
		}
	}

	void loadExplosions()
	{
		GameObject[] objects = Resources.LoadAll<GameObject>("Spells/Explosions");

		int index = 0;
		foreach(GameObject obj in objects)
		{
			for (int i = 0;i < 2;i++)
			{
				GameObject gObj =Instantiate(obj);
				gObj.name = objects[index].name;
				gObj.GetComponent<Transform>().SetParent(currentTransform);
				gObj.SetActive(false);
				objectPool.Add(gObj);
			}
			index++;
		}

	}

	/// <summary>
	/// Frame 1 of the trace is the method that called this one, so its name is logged.
	/// </summary>
	public static void getCurrentMethod(StackTrace stackTrace)
	{
		UnityEngine.Debug.Log (stackTrace.GetFrame (1).GetMethod ().Name);
	}

	/// <summary>
	/// Returns the first inactive object with that name and moves it to the end of the list; with
	/// A1 active and A2 inactive, it returns A2. If every match is active, the last match is
	/// deactivated, moved to the end and reused. Returns null when no name matches.
	/// </summary>
	public static GameObject instantiate(string spellName)
	{
		getCurrentMethod (new StackTrace ());
		GameObject gObject = null;
		int foundIndex = -1;

		UnityEngine.Debug.Log ("Looking for object: " + spellName);
		for(int i = 0;i < objectPool.Count;i++)
		{
			GameObject spell = objectPool[i];
			if(spell.name == spellName)
			{
				gObject = spell;
				foundIndex = i;
			}
			if( spell.name == spellName && !spell.activeSelf)
			{
				objectPool.RemoveAt(i);
				objectPool.Add(spell);
				UnityEngine.Debug.Log ("Object: " + spellName + " FOUND!");
				return spell;
			}

		}

		if (gObject == null) 
		{
			UnityEngine.Debug.Log ("Object: " + spellName + " NOT found!!!");
			return gObject;
		}
		else 
		{
			UnityEngine.Debug.Log ("Object: " + spellName + " already in use.");
		}
		gObject.SetActive (false);
		objectPool.RemoveAt (foundIndex);
		objectPool.Add(gObject);
		return gObject;
	}

	/// <summary>
	/// Only the keys CBT, dust and textBubble are handled; the copy comes back inactive and
	/// parented to the pooler.
	/// </summary>
	public static GameObject getPrefab(string str)
	{
		GameObject gObj = null;
		switch (str)
		{
		case "CBT":
			gObj = Instantiate(extraPool[0]);
			break;
		case "dust":
			gObj = Instantiate(extraPool[1]);
			break;
		case "textBubble":
			gObj = Instantiate(extraPool[2]);
			break;
		}
		gObj.GetComponent<Transform>().SetParent(currentTransform);
		gObj.SetActive(false);
		return gObj;
	}

	/// <summary>
	/// Shadows Object.Destroy for calls made through this class and pools the object instead.
	/// Objects without a Missile are just deactivated. A missile calls fetchSprite first, unless an
	/// active SplashEffect is attached; then setLiveOnce is called and the object stays live.
	/// </summary>
	public static void Destroy(GameObject gameObject)
	{
		Missile missile = gameObject.GetComponent<Transform>().GetComponent<Missile>();
		if(missile == null)
		{
			kill(gameObject);
			return;
		}
		SplashEffect splashEffect = gameObject.GetComponent<Transform>().GetComponent<SplashEffect>();
		if(splashEffect == null)
		{
			missile.fetchSprite();
			kill (gameObject);
			return;
		}
		else
		{
			if(!splashEffect.isActive())
			{
				missile.fetchSprite();
				kill (gameObject);
				return;
			}
			else
			{
				splashEffect.setLiveOnce();
				return;
			}
		}

	}

	/// <summary>
	/// Deactivates the object, reparents it under the pooler and resets its rotation, so the next
	/// hand-out starts upright.
	/// </summary>
	private static void kill(GameObject gameObject)
	{
		gameObject.SetActive (false);
		gameObject.GetComponent<Transform>().SetParent(tranform);
		gameObject.GetComponent<Transform>().rotation = Quaternion.identity;
	}



}
