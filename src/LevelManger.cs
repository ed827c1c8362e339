/*
 * Runs one round of the match scene. Awake reads the stored player mode and round number from
 * PlayerPrefs, hides the control panels that mode does not use, and sets the shooting sides and
 * basket placement. Start locks the controls and runs CountDown, whose end clears the static
 * counting flag so that Update re-enables the controls and the AI starts. Scores live in
 * PlayerPrefs, and Update copies them into the labels each frame until gameOver. At match end,
 * HideControls shows the menu, rate prompt, ads and analytics, GetStars animates a star rating,
 * and SaveScore keeps the best margin per opponent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManger : MonoBehaviour 
{
	public string players;
	/// <summary>
	/// Static, so other scripts can read it without a reference; Awake reloads it from the stored
	/// "Round" value each time the scene loads.
	/// </summary>
	public static int round;
	public static int gamePoint = 5;
	public bool gameOver;
	public bool win;
	public GameObject basket;
	public GameObject one;
	public GameObject two;
	public GameObject three;
	public GameObject start;
	/// <summary>
	/// Static and shared: true while the countdown runs, and Update enables the controls on every
	/// frame in which it is false.
	/// </summary>
	public static bool counting;
	public UILabel oneScoreSpr;
	public UILabel twoScoreSpr;
	public GameObject indicationPlayer;
	public GameObject indicationComp;
	public GameObject panelRate;
	public GameObject panelMenu;
	public GameObject starObjects;
	public GameObject p1Panel;
	public GameObject p2Panel;
	public GameObject pSPanel;
	public GameObject p1Left;
	public GameObject p1Right;
	public GameObject p1Jump;
	public GameObject p1DPad;
	public GameObject p2Left;
	public GameObject p2Right;
	public GameObject p2Jump;
	public GameObject p2DPad;
	public GameObject pSRight;
	public GameObject pSLeft;
	public GameObject pSJump;
	public GameObject p1Key;
	public GameObject p2Key;
	public GameObject fireworks;
	public UISprite star01;
	public UISprite star02;
	public UISprite star03;
	public UIPlaySound starSound;
	public UIPlaySound fireworksSound;
	public PlayerControls callAI;
	
	/// <summary>
	/// Reused across calls of HideControls, so keys set by an earlier call stay in the dictionary.
	/// </summary>
	private Dictionary<string, string> gameResultParam = new Dictionary<string, string>();

	// Use this for initialization
	void Awake () 
	{
		players = PlayerPrefs.GetString("Players");
		
		// In single-player mode both two-player panels are hidden and the player and computer
		// markers are shown; otherwise only the single-player panel is hidden.
		if (players == "1Player") {
			p1Panel.SetActive(false);
			p2Panel.SetActive(false);
			indicationComp.SetActive(true);
			indicationPlayer.SetActive(true);
		}
		else {
			pSPanel.SetActive(false);
		}
		
		round = PlayerPrefs.GetInt("Round");
		// A stored round of 0 (written by every exit path here, and read when the key is absent)
		// or 1 starts a fresh match: scores are zeroed and the mode is logged once.
		if (round == 0 || round == 1) {
			round = 1;
			PlayerPrefs.SetInt("OneScore", 0);
			PlayerPrefs.SetInt("TwoScore", 0);
			FlurryAgent.Instance.logEvent(players);
			FlurryAd.Instance().HideBannerAd();
		}
		
		// Rounds alternate who attacks. On odd rounds player one's button reads Shoot and the
		// basket sits at x = 22.5, mirrored by a negative X scale; on even rounds the labels swap
		// and it sits at x = -22.5 unmirrored. Example: round 3 gives 3 % 2 == 1, the odd layout.
		if (round % 2 == 1) {
			p1Jump.transform.FindChild("Label").GetComponent<UILabel>().text = "Shoot";
			p2Jump.transform.FindChild("Label").GetComponent<UILabel>().text = "Block";
			pSJump.transform.FindChild("Label").GetComponent<UILabel>().text = "Shoot";
			basket.transform.position = new Vector3(22.5f, -0.2461026f, 2);
			basket.transform.localScale = new Vector3(-1, 1, 1);
		}
		else {
			p1Jump.transform.FindChild("Label").GetComponent<UILabel>().text = "Block";
			p2Jump.transform.FindChild("Label").GetComponent<UILabel>().text = "Shoot";
			pSJump.transform.FindChild("Label").GetComponent<UILabel>().text = "Block";
			basket.transform.position = new Vector3(-22.5f, -0.2461026f, 2);
			basket.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	void Start ()
	{
		// Controls stay inert until the countdown ends; Update turns them back on.
		p1DPad.SetActive(false);
		p2DPad.SetActive(false);
		p1Jump.collider.enabled = false;
		p2Jump.collider.enabled = false;
		pSRight.collider.enabled = false;
		pSLeft.collider.enabled = false;
		pSJump.collider.enabled = false;
		
		// This handler is added every time the scene starts and removed in OnDestroy, so a shown ad
		// counts once.
		AdBuddizManager.didShowAd += DidShowAd;   
		
		// A stored SoundFX value of 1 mutes NGUI sound for the scene.
		if (PlayerPrefs.GetInt("SoundFX") == 1) {
			NGUITools.soundVolume = 0;
		}
		
		oneScoreSpr.text = string.Empty + PlayerPrefs.GetInt("OneScore");
		twoScoreSpr.text = string.Empty + PlayerPrefs.GetInt("TwoScore");
		counting = true;
		StartCoroutine(CountDown());
	}
	
	void Update ()
	{ 
		if(!gameOver)
		{
			oneScoreSpr.text = string.Empty + PlayerPrefs.GetInt("OneScore");
			twoScoreSpr.text = string.Empty + PlayerPrefs.GetInt("TwoScore");
		}
		
		// Runs on every frame while counting is false, not just once after the countdown.
		if (counting == false) {
			p1DPad.SetActive(true);
			p2DPad.SetActive(true);
			p1Jump.collider.enabled = true;
			p2Jump.collider.enabled = true;
			pSRight.collider.enabled = true;
			pSLeft.collider.enabled = true;
			pSJump.collider.enabled = true;
		}
		
		// Escape clears the match state, so the next match starts at round 1, and returns to the
		// menu loader.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			PlayerPrefs.SetInt("OneScore", 0);
			PlayerPrefs.SetInt("TwoScore", 0);
			PlayerPrefs.SetInt("Round", 0);
			Application.LoadLevel("MenuLoad Back");
		}
	}

	/// <summary>
	/// Re-runs the same countdown; it does not set counting itself, and it ends by clearing
	/// counting and starting the AI again.
	/// </summary>
	public void StartCountDown ()
	{
		StartCoroutine(CountDown());
	}
	
	public void HideControls ()
	{
		p1DPad.SetActive(false);
		p2DPad.SetActive(false);
		p1Left.SetActive(false);
		p1Right.SetActive(false);
		p1Jump.SetActive(false);
		p2Left.SetActive(false);
		p2Right.SetActive(false);
		p2Jump.SetActive(false);
		pSJump.SetActive(false);
		pSLeft.SetActive(false);
		pSRight.SetActive(false);
		
		panelMenu.SetActive(true);
		
		// RateMe counts finished matches: 0 and 1 are raised by one, and at 2 the rate panel
		// replaces the menu buttons. Rated stores 3 and RatedNope stores -1, values that match
		// neither branch, so after either answer the panel stays hidden.
		if (PlayerPrefs.GetInt("RateMe") == 0 || PlayerPrefs.GetInt("RateMe") == 1) {
			PlayerPrefs.SetInt("RateMe", PlayerPrefs.GetInt("RateMe") + 1);
		}
		else if (PlayerPrefs.GetInt("RateMe") == 2) {
			panelMenu.transform.FindChild("Button - Main Menu").gameObject.SetActive(false);
			panelMenu.transform.FindChild("Button - Restart").gameObject.SetActive(false);
			panelRate.SetActive(true);
		}
		
		
		// Ads are skipped whenever the stored counter equals 2 after the update above. An
		// interstitial shows only while DidShowAd has counted fewer than three and the session
		// count leaves remainder 1 when divided by 3, e.g. sessions 1, 4 and 7.
		if (PlayerPrefs.GetInt("RateMe") != 2) {
			if (PlayerPrefs.GetInt("Interstitial") < 3 && PlayerPrefs.GetInt("GameSessionPerDay") % 3 == 1) {
		    	FlurryAd.Instance().ShowInterstitialAd();
			}
			
			FlurryAd.Instance().LoadBannerAd(FlurryAd.BannerAdType.BANNERTYPE_BANNER, FlurryAd.AdLayout.ADLAYOUT_BOTTOM, false);
		}
		
		// In single-player mode the result is logged under the AI's name: a win records player
		// two's score, a loss records player one's.
		if(players == "1Player")
		{ 
			if(win)
			{
				gameResultParam["Win"] = PlayerPrefs.GetInt("TwoScore").ToString();
			}
			else if(!win)
			{
				gameResultParam["Lose"] = PlayerPrefs.GetInt("OneScore").ToString();
			}
			
			FlurryAgent.Instance.logEvent(callAI.aIName, gameResultParam );
		}
		// Raised after the checks above, so the remainder test sees the count from before this
		// match.
		PlayerPrefs.SetInt("GameSessionPerDay", PlayerPrefs.GetInt("GameSessionPerDay") + 1);
	}
	
	void DidShowAd ()
	{
		// Counts shown interstitials; HideControls stops requesting them once this reaches 3.
		PlayerPrefs.SetInt("Interstitial", PlayerPrefs.GetInt("Interstitial") + 1);
	}
	
	void OnDestroy ()
	{
		AdBuddizManager.didShowAd -= DidShowAd;
	}
	
	public void Rated () 
	{
		Application.OpenURL("market://details?id=com.example.twobasket");
		// 3 matches no RateMe branch in HideControls, so the rate panel does not come back.
		PlayerPrefs.SetInt("RateMe", 3);
		UnhideButtons();
	}
	
	public void RatedNope ()
	{
		// -1 likewise falls outside both RateMe branches.
		PlayerPrefs.SetInt("RateMe", -1);
		UnhideButtons();
	}
	
	public void UnhideButtons ()
	{
		panelMenu.transform.FindChild("Button - Main Menu").gameObject.SetActive(true);
		panelMenu.transform.FindChild("Button - Restart").gameObject.SetActive(true);
		panelRate.SetActive(false);
	}
	
	public void GetStars ()
	{
		if(players == "1Player")
		{
			starObjects.SetActive(true);
			StartCoroutine(StarResult());
		}
	}
	
	/// <summary>
	/// Each star is judged on player one's lead over player two after a short pause. A lead above 0
	/// lights the first star, 2 or more the second, and exactly 5 the third, which also starts the
	/// fireworks. Example: a 5–2 result gives a lead of 3 and two stars.
	/// </summary>
	IEnumerator StarResult ()
	{
		yield return new WaitForSeconds(0.5f); 
		if (PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore") > 0) {
			star01.spriteName = "Star";
			starSound.SendMessage("OnClick");
		}
		
		yield return new WaitForSeconds(0.2f); 
		if (PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore") >= 2) {
			star02.spriteName = "Star";
			starSound.SendMessage("OnClick");
		}
		
		yield return new WaitForSeconds(0.2f); 
		if (PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore") == 5) {
			star03.spriteName = "Star";
			starSound.SendMessage("OnClick");
			
			StartCoroutine(Sound());
			// Spawns 15 fireworks at random spots with x in -10..10 and y in -5..5, one every 0.1
			// s, while Sound plays alongside.
			for (int i = 0; i < 15; i++) {
				float randomX = Random.Range(-10f, 10f);
				float randomY = Random.Range(-5f, 5f);
				Instantiate(fireworks, new Vector3(randomX, randomY, -1), Quaternion.identity);
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	
	IEnumerator Sound ()
	{
		// Plays five firework sounds, 0.3 s apart.
		for(int i = 0; i < 5; i++)
		{
			fireworksSound.SendMessage("OnClick");
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Keeps the largest lead player one has had over each named AI, under that AI's key. A new
	/// lead is written only if it beats the stored one, and a loss never does, since a missing key
	/// reads as 0. Example: stored 1, result 5–3 gives 2, which is saved. Unlisted names store
	/// nothing. MenuCharacters reads these keys for stars and unlocks.
	/// </summary>
	public void SaveScore()
	{
		if (callAI.aIName == "Lazy Panda") {
			if (PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore") > PlayerPrefs.GetInt("PandaResult2")) {
				PlayerPrefs.SetInt("PandaResult2", PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore"));
			}
		}
		else if (callAI.aIName == "Your Little Brother") {
			if (PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore") > PlayerPrefs.GetInt("BrotherResult2")) {
				PlayerPrefs.SetInt("BrotherResult2", PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore"));
			}
		}
		else if (callAI.aIName == "3 Points Lion") {
			if (PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore") > PlayerPrefs.GetInt("LionResult2")) {
				PlayerPrefs.SetInt("LionResult2", PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore"));
			}
		}
		else if (callAI.aIName == "Clone Cat") {
			if (PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore") > PlayerPrefs.GetInt("CatResult2")) {
				PlayerPrefs.SetInt("CatResult2", PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore"));
			}
		}
		else if (callAI.aIName == "Bad Eye Bear") {
			if (PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore") > PlayerPrefs.GetInt("BearResult2")) {
				PlayerPrefs.SetInt("BearResult2", PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore"));
			}
		}
		else if (callAI.aIName == "Smooth Fox") {
			if (PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore") > PlayerPrefs.GetInt("FoxResult2")) {
				PlayerPrefs.SetInt("FoxResult2", PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore"));
			}
		}
		else if (callAI.aIName == "Alien Cactor") {
			if (PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore") > PlayerPrefs.GetInt("CactorResult2")) {
				PlayerPrefs.SetInt("CactorResult2", PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore"));
			}
		}
		else if (callAI.aIName == "Galaxy Skeleton") {
			if (PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore") > PlayerPrefs.GetInt("SkeletonResult2")) {
				PlayerPrefs.SetInt("SkeletonResult2", PlayerPrefs.GetInt("OneScore") - PlayerPrefs.GetInt("TwoScore"));
			}
		}
	}
	
	public void BackToMenu()
	{
		PlayerPrefs.SetInt("OneScore", 0);
		PlayerPrefs.SetInt("TwoScore", 0);
		PlayerPrefs.SetInt("Round", 0);
		Application.LoadLevel("MenuLoad Back");
	}

	/// <summary>
	/// Round 0 makes Awake treat the reloaded scene as a new match.
	/// </summary>
	public void RestartGame()
	{
		PlayerPrefs.SetInt("OneScore", 0);
		PlayerPrefs.SetInt("TwoScore", 0);
		PlayerPrefs.SetInt("Round", 0);
		Application.LoadLevel("ChibiBasket");	
	}
	
	/// <summary>
	/// Clears the match so that a relaunch starts at round 1.
	/// </summary>
	void OnApplicationQuit ()
	{
		PlayerPrefs.SetInt("OneScore", 0);
		PlayerPrefs.SetInt("TwoScore", 0);
		PlayerPrefs.SetInt("Round", 0);
	}
	
	/// <summary>
	/// Shows 3, 2 and 1 for 0.5 s each and the start sign for 0.2 s, 1.7 s in all, hiding the
	/// banner ad during the count. It then releases the controls and starts the AI.
	/// </summary>
	IEnumerator CountDown ()	
	{
		three.SetActive(true);
		FlurryAd.Instance().HideBannerAd();
		yield return new WaitForSeconds(0.5f);
		
		FlurryAd.Instance().HideBannerAd();
		three.SetActive(false);
		two.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		
		FlurryAd.Instance().HideBannerAd();
		two.SetActive(false);
		one.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		
		one.SetActive(false);
		start.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		
		counting = false;
		callAI.StartAI();
	}
}
