/*
 * Runs the main menu: it resets the daily ad counters, starts Flurry and AdBuddiz ads, restores
 * the music and sound-effect settings from PlayerPrefs, and switches between the main panel and
 * the character-selection panels. Both audio settings use 0 for on and 1 for off, so a fresh
 * install starts with both enabled. Escape moves back through the menus, and StartGame clears the
 * match scores before loading the next scene. OnePlayer, TwoPlayer and ReturnToMain must
 * alternate, because HideSound and ShowSound move the title by relative amounts.
 */
using UnityEngine;
using System;

public class MenuMain : MonoBehaviour 
{
	private GameObject gameMusic;
	public string currentMenu;
	public GameObject menuMain;
	public GameObject playerSelection;
	public GameObject oppSelection;
	public GameObject panelSelection;
	public GameObject title;
	public GameObject ctrlSfx;
	public GameObject ctrlBgm;
	public UILabel namePlayer;
	public UILabel nameOpp;
	
	public UIToggle music;
	public UIToggle soundFx;
	
	public AudioSource audioMusic;
	
	public delegate void CharacterHandler();
	
	/// <summary>
	/// Raised by OnePlayer and TwoPlayer, after the panels are shown, for any listeners.
	/// </summary>
	public static event   CharacterHandler onePlayerSelected;
	public static event   CharacterHandler twoPlayerSelected;
	
	//Flurry API key
	string FLURRY_API="YOUR_FLURRY_API_KEY";
		

	void Awake() 
	{
		// Removes an object named AudioHandle if the scene has one.
		gameMusic = GameObject.Find("AudioHandle");
        if (gameMusic) Destroy(gameMusic);
	}
	
	void Start() 
	{
		// Only the day of the month is compared. For example, a stored 14 and a current 15 reset
		// the counters. On first run the stored value defaults to 0, which never matches a day
		// from 1 to 31.
		if (DateTime.Now.Day - PlayerPrefs.GetInt("AdDay") != 0)
        {
			PlayerPrefs.SetInt("AdDay", DateTime.Now.Day);
			PlayerPrefs.SetInt("GameSessionPerDay", 0);
			PlayerPrefs.SetInt("Interstitial", 0);
		}
		
		//Flurry Starts
		FlurryAgent.Instance.onStartSession(FLURRY_API);
		
		AdBuddizBinding.SetAndroidPublisherKey("YOUR_ADBUDDIZ_PUBLISHER_KEY");
		AdBuddizBinding.CacheAds();
		
		// The subscription is removed in OnDestroy so that a destroyed menu is not called back.
		AdBuddizManager.didShowAd += DidShowAd;
		
		// DidShowAd counts the ads shown today, so no interstitial is loaded once three have been
		// shown.
		if(PlayerPrefs.GetInt("Interstitial")<3)
			FlurryAd.Instance().LoadInterstitialAd();
		
		//Flurry Initialise BannerAd
		FlurryAd.Instance().LoadBannerAd(FlurryAd.BannerAdType.BANNERTYPE_BANNER, FlurryAd.AdLayout.ADLAYOUT_BOTTOM, false);
		
		currentMenu = "Main";
		if (PlayerPrefs.GetInt("Music") == 0)
		{
			music.startsActive = true;
			audioMusic.Play();
		}
		else 
		{
			music.startsActive = false;
		}
		if (PlayerPrefs.GetInt("SoundFX") == 0) 
		{
			soundFx.startsActive = true;
		}
		else 
		{
			soundFx.startsActive = false;
			NGUITools.soundVolume = 0;
		}
	}
	
	void DidShowAd() 
	{
		PlayerPrefs.SetInt("Interstitial", PlayerPrefs.GetInt("Interstitial") + 1);
	}
	
	void OnDestroy() 
	{
		AdBuddizManager.didShowAd -= DidShowAd;
	}
	
	void Update() 
	{
		// In Main, Escape quits; in a selection menu it returns to Main; in any other menu it does
		// nothing.
		if (Input.GetKeyDown(KeyCode.Escape) && currentMenu == "Main")
		{
			Application.Quit();
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (currentMenu == "1Player" || currentMenu == "2Players")
				{
					ReturnToMain();
				}
			}
		}
	}
	
	void FailToShow(string adBuddizError) 
	{
		Application.Quit();
	}
	
	void DidHideAd() 
	{
		Application.Quit();
	}
	
	public void ToggleMusic()
	{
		if (PlayerPrefs.GetInt("Music") == 0) 
		{
			PlayerPrefs.SetInt("Music", 1);
			audioMusic.mute = true;
		}
		else 
		{
			PlayerPrefs.SetInt("Music", 0);
			audioMusic.mute = false;
			// Start plays the music only when it is enabled, so re-enabling it may also need to
			// start playback.
			if (!audioMusic.isPlaying) 
			{
				audioMusic.Play();
			}
		}
	}
	
	public void ToggleSound()
	{
		if (PlayerPrefs.GetInt("SoundFX") == 0) 
		{
			PlayerPrefs.SetInt("SoundFX", 1);
			NGUITools.soundVolume = 0;
		}
		else 
		{
			PlayerPrefs.SetInt("SoundFX", 0);
			NGUITools.soundVolume = 1;
		}
	}
	
	public void Market()
	{
		Application.OpenURL("market://search?q=elrinex");
	}
	
	public void StartGame()
	{
		// A match starts only when neither selection label reads Locked. It resets both scores and
		// the round first.
		if (namePlayer.text != "Locked" && nameOpp.text != "Locked") 
		{
			PlayerPrefs.SetInt("OneScore", 0);
			PlayerPrefs.SetInt("TwoScore", 0);
			PlayerPrefs.SetInt("Round", 0);
			Application.LoadLevel("MenuLoad");
		}
	}
	
	#region Select Menu
	public void OnePlayer()
	{
		HideSound();
		currentMenu = "1Player";
		PlayerPrefs.SetString("Players", "1Player");
		menuMain.SetActive(false);
		playerSelection.SetActive(true);
		oppSelection.SetActive(true);
		panelSelection.SetActive(true);
		
		if (onePlayerSelected != null)
		{
			onePlayerSelected();
		}
	}
	
	public void TwoPlayer()
	{
		HideSound();
		currentMenu = "2Players";
		PlayerPrefs.SetString("Players", "2Players");
		menuMain.SetActive(false);
		playerSelection.SetActive(true);
		oppSelection.SetActive(true);
		panelSelection.SetActive(true);
		
		if (twoPlayerSelected != null)
		{
			twoPlayerSelected();
		}
	}
	
	public void ReturnToMain()
	{
		currentMenu = "Main";
		menuMain.SetActive(true);
		playerSelection.SetActive(false);
		oppSelection.SetActive(false);
		panelSelection.SetActive(false);
		ShowSound();
	}
	#endregion
	
	void HideSound()
	{
		title.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		// Shrinks the title to half size and lifts it by 0.3, and ShowSound undoes both steps.
		// Calling this twice without ShowSound in between would leave the title 0.6 higher.
		title.gameObject.transform.position = new Vector3(title.gameObject.transform.position.x, title.gameObject.transform.position.y + 0.3f, title.gameObject.transform.position.z);
		
		ctrlBgm.SetActive(false);
		ctrlSfx.SetActive(false);
	}
	
	void ShowSound()
	{
		title.gameObject.transform.localScale = Vector3.one;
		title.gameObject.transform.position = new Vector3(title.gameObject.transform.position.x, title.gameObject.transform.position.y - 0.3f, title.gameObject.transform.position.z);
		
		ctrlBgm.SetActive(true);
		ctrlSfx.SetActive(true);
	}
}
