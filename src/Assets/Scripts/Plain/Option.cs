/*
 * Stores the sound, music and ads settings in PlayerPrefs as 1 or 0, copies them into static
 * GameStatus flags, and shows each setting's indicator object only while that setting is on. Awake
 * loads the stored values, and each toggle method reads the stored int, flips it, writes it back,
 * and then updates the flag and the indicator.
 */
using UnityEngine;

public class Option : MonoBehaviour 
{
	public GameObject soundOnToggle;
	public GameObject musicOnToggle;
	public GameObject adsToggle;
	public GameStatus gameStatus;
	void Awake()
	{
		activateToggles ();
	}

	private void activateToggles()
	{
		bool music;
		bool sound;
		bool ads;
		// A missing key counts as on for music and sound but as off for ads.
		if (PlayerPrefs.GetInt ("isMusic", 1) == 1)
			music = true;
		else
			music = false;
		if (PlayerPrefs.GetInt ("isSound", 1) == 1)
			sound = true;
		else
			sound = false;
		if (PlayerPrefs.GetInt ("isAds", 0) == 1)
			ads = true;
		else
			ads = false;
		soundOnToggle.SetActive (sound);
		musicOnToggle.SetActive (music);
		adsToggle.SetActive (ads);

		GameStatus.soundOn = sound;
		GameStatus.musicOn = music;
		GameStatus.adsOn = ads;
	}

	public void toggleSound()
	{
		bool isSound;
		if (PlayerPrefs.GetInt ("isSound", 1) == 1)
			isSound = true;
		else
			isSound = false;
		isSound = !isSound;
		PlayerPrefs.SetInt ("isSound",isSound?1:0);
		GameStatus.soundOn = isSound;
		// The click plays only when sound has just been switched on.
		if (isSound)
			gameStatus.playSound("click");
			
		soundOnToggle.SetActive(isSound);

	}

	public void toggleMusic()
	{
		bool Music;
		if (PlayerPrefs.GetInt ("isMusic", 1) == 1)
			Music = true;
		else
			Music = false;
		Music = !Music;
		PlayerPrefs.SetInt ("isMusic",Music?1:0);
		GameStatus.musicOn = Music;
		musicOnToggle.SetActive(Music);
		// The new state also goes to the scene's GameStatus instance as well as to the static
		// flag.
		gameStatus.setMusic(Music);
	}

	public void toggleAds()
	{
		bool ads;
		if (PlayerPrefs.GetInt ("isAds", 0) == 1)
			ads = true;
		else
			ads = false;
		ads = !ads;
		PlayerPrefs.SetInt ("isAds",ads?1:0);
		GameStatus.adsOn = ads;
		gameStatus.playSound("click");
		adsToggle.SetActive(ads);
	}

}
