/*
 * Runs the intro and night screen. Awake shows a story line with a random year. setNight starts a
 * timer that Update advances; after timeToLive seconds, checkForCritters runs once. It either ends
 * the night through the transition screen or starts a fight. For the fight, it picks an enemy id
 * from a weighted per-chapter list, maps the id to a prefab, shows it through imageLoader and
 * hands the id to gameStatus.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroScreen : MonoBehaviour 
{

	public ImageLoader imageLoader;
	public Text text;
    public GameObject skipButton;
    public GameStatus gameStatus;
    public GameObject transitionScreen;

    float timeToLive = 2.0f;

    float lifeTime =0;
    bool isSleep;

    public GameObject ratPrefab;
    public GameObject batPrefab;
    public GameObject skelPrefab;
    public GameObject ghostPrefab;

    void Awake()
    {
        // Random.Range with ints excludes the upper bound, giving 0 to 34, so the year runs from
        // 31 to 65.
        int year = 65 - Random.Range(0, 35);
        text.text = string.Format("- {0} BC -\n\n\nIn a land far far away,\n\na gladiator begins his journey.",year);
    }

    // Update is called once per frame
    void Update()
    {
        // isSleep is cleared before checkForCritters, so each setNight triggers exactly one check.
        if (isSleep)
        {
            lifeTime += Time.deltaTime;
            if (lifeTime >= timeToLive)
            {
                isSleep = false;
                checkForCritters();
                GameStatus.setRecovering(true);
            }
        }
}

    public void checkForCritters()
    {
        if (getChance(0))
        {
            gameStatus.addDay();
            transitionScreen.GetComponent<Transform>().GetComponent<TransitionScreen>().awaken();
            return;
        }
		Debug.Log ("CHAPTER IS :" + gameStatus.getChapterId());

		int enemyId = 0;
		GameObject chosenEnemy = null;
        // Repeated ids weight the draw. In chapter 1, five of eight entries are 30, a 62.5%
        // chance. Any other chapter leaves enemyId at 0 and chosenEnemy null.
        switch (gameStatus.getChapterId())
        {
            case 1:
				enemyId = getRandomValueFromArray (new int[] { 30, 30, 30, 30, 30, 31, 31, 32 });
                break;
            case 2:
                enemyId = getRandomValueFromArray(new int[] { 30, 31, 31, 32, 30, 31, 31, 32, 33 });
                break;
            case 3:
                enemyId = getRandomValueFromArray(new int[] { 31, 32, 32, 33 });
                break;
            
        }
        switch(enemyId)
        {
            case 30:
                chosenEnemy = ratPrefab;
                break;
            case 31:
                chosenEnemy = batPrefab;
                break;
            case 32:
                chosenEnemy = skelPrefab;
                break;
            case 33:
                chosenEnemy = ghostPrefab;
                break;
        }
        imageLoader.instantiate(chosenEnemy, gameStatus.getEnemy(enemyId), null);
        gameStatus.startFightWith(enemyId);
    }


    void awaken()
    {
        transitionScreen.GetComponent<Transform>().GetComponent<TransitionScreen>().awaken();
    }

    public void setNight()
    {
        text.text = "The night is dark with many terrors.";
        skipButton.SetActive (false);
		lifeTime = 0;
		isSleep = true;
    }
    
    int getRandomValueFromArray(int[] array)
    {
        return array[Random.Range(0, array.Length)];
    }

    /// <summary>
    /// Random.Range(0,100) yields 0 to 99, so percent 25 is true for 25 of the 100 values.
    /// </summary>
    bool getChance(int percent)
    {
        if(Random.Range(0,100) < percent)
        { return true; }
        return false;
    }
}
