/*
 * Tests for the splash, main menu, selection and loading scenes, run through the test engine. Each
 * test begins with Play.Start, which resets the engine's shared state and loads a scene.
 * Engine.Frame and Engine.Run advance time, and SendMessage to the "MenuMain" object stands in for
 * a button press. Results are read from PlayerPrefs, from the engine's Output log and from
 * component fields.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Looked up by name on every read, so after Engine.Load it returns the component of the newly
	/// loaded menu, not the old one.
	/// </summary>
	static MenuMain Menu => Play.Get<MenuMain>("MenuMain");

	/// <summary>
	/// Builds names such as "Player1 Slot 3"; the tests use slots 1 to 8 for both rows.
	/// </summary>
	static MenuCharacters Slot(string player, int i) => Play.Get<MenuCharacters>(player + " Slot " + i);

	[Fact]
	public void SplashWaitsFourSecondsThenLoadsMainMenu()
	{
		Play.Start("MenuSplash");
		// At 3.95 s the splash is still showing, and after 0.1 s more (4.05 s in all) the main
		// menu has loaded, so the switch falls between the two.
		Engine.Run(3.95f);
		Assert.Equal("MenuSplash", Play.Scene);
		Engine.Run(0.1f);
		Assert.Equal("MenuMain", Play.Scene);
	}

	[Fact]
	public void MenuStartResetsANewDayAndFollowsStoredToggles()
	{
		Play.Start("MenuSplash");
		// Day % 28 + 1 never equals today: day 27 gives 28, day 28 gives 1 and day 31 gives 4.
		// Start therefore sees a new day.
		PlayerPrefs.SetInt("AdDay", DateTime.Now.Day % 28 + 1);
		PlayerPrefs.SetInt("GameSessionPerDay", 4);
		PlayerPrefs.SetInt("Interstitial", 3);
		PlayerPrefs.SetInt("Music", 1);
		PlayerPrefs.SetInt("SoundFX", 1);
		// Marked to survive the load, so its absence afterwards shows that menu start destroys it.
		UnityEngine.Object.DontDestroyOnLoad(new GameObject("AudioHandle"));
		Engine.Load("MenuMain");
		// One frame lets the loaded menu's start code run before the checks.
		Engine.Frame();
		Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("AdDay"));
		Assert.Equal(0, PlayerPrefs.GetInt("GameSessionPerDay"));
		Assert.Equal(0, PlayerPrefs.GetInt("Interstitial"));
		Assert.Null(Engine.Find("AudioHandle"));
		Assert.Contains("flurry session YOUR_FLURRY_API_KEY", Engine.Output);
		Assert.Contains("adbuddiz key YOUR_ADBUDDIZ_PUBLISHER_KEY", Engine.Output);
		Assert.Contains("adbuddiz cache", Engine.Output);
		Assert.Contains("flurry load interstitial", Engine.Output);
		Assert.Contains("flurry load banner", Engine.Output);
		// A stored 1 means off: both toggles start inactive, the music isn't playing and the NGUI
		// sound volume is 0.
		Assert.False(Menu.music.startsActive);
		Assert.False(Menu.soundFx.startsActive);
		Assert.False(Menu.audioMusic.isPlaying);
		Assert.Equal(0, NGUITools.soundVolume);

		// The same day keeps the counters, and three interstitials stop the next load.
		PlayerPrefs.SetInt("Interstitial", 3);
		PlayerPrefs.SetInt("Music", 0);
		PlayerPrefs.SetInt("SoundFX", 0);
		// Cleared so that the DoesNotContain check sees only this second load.
		Engine.Output.Clear();
		Engine.Load("MenuMain");
		Engine.Frame();
		Assert.Equal(3, PlayerPrefs.GetInt("Interstitial"));
		Assert.DoesNotContain("flurry load interstitial", Engine.Output);
		Assert.True(Menu.music.startsActive);
		Assert.True(Menu.soundFx.startsActive);
		Assert.Contains("play Music", Engine.Output);
	}

	[Fact]
	public void TogglesFlipMusicAndSound()
	{
		Play.Start("MenuSplash");
		PlayerPrefs.SetInt("Music", 1);
		Engine.Load("MenuMain");
		Engine.Frame();
		// Music was stored as 1 (off), so the first toggle stores 0, unmutes and plays. The second
		// toggle mutes it again.
		Engine.Find("MenuMain").SendMessage("ToggleMusic");
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.False(Menu.audioMusic.mute);
		Assert.True(Menu.audioMusic.isPlaying);
		Engine.Find("MenuMain").SendMessage("ToggleMusic");
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.True(Menu.audioMusic.mute);
		// Play.Start reset the preferences, so SoundFX begins at 0 (on). The first toggle stores 1
		// and sets the volume to 0.
		Engine.Find("MenuMain").SendMessage("ToggleSound");
		Assert.Equal(1, PlayerPrefs.GetInt("SoundFX"));
		Assert.Equal(0, NGUITools.soundVolume);
		Engine.Find("MenuMain").SendMessage("ToggleSound");
		Assert.Equal(0, PlayerPrefs.GetInt("SoundFX"));
		Assert.Equal(1, NGUITools.soundVolume);
	}

	[Fact]
	public void MarketOpensTheStoreSearch()
	{
		Play.Start("MenuMain");
		Engine.Find("MenuMain").SendMessage("Market");
		Assert.Contains("open market://search?q=elrinex", Engine.Output);
	}

	[Fact]
	public void ScreensSwitchAndEscapeReturnsThenQuits()
	{
		Play.Start("MenuMain");
		Engine.Frame();
		// The title's height is recorded before the switch so the later offsets can be compared
		// with it.
		float titleY = Menu.title.transform.position.y;
		Engine.Find("MenuMain").SendMessage("OnePlayer");
		Assert.Equal("1Player", PlayerPrefs.GetString("Players"));
		Assert.False(Menu.menuMain.activeSelf);
		Assert.True(Menu.playerSelection.activeSelf && Menu.oppSelection.activeSelf && Menu.panelSelection.activeSelf);
		Assert.False(Menu.ctrlBgm.activeSelf || Menu.ctrlSfx.activeSelf);
		// The selection screen halves the title's scale and raises it by 0.3. The comparison is to
		// 4 decimal places.
		Assert.Equal(0.5f, Menu.title.transform.localScale.x);
		Assert.Equal(titleY + 0.3f, Menu.title.transform.position.y, 4);

		// Escape on a selection screen returns to Main and puts the title back at its scale and
		// height.
		Engine.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("Main", Menu.currentMenu);
		Assert.True(Menu.menuMain.activeSelf && Menu.ctrlBgm.activeSelf && Menu.ctrlSfx.activeSelf);
		Assert.False(Menu.playerSelection.activeSelf);
		Assert.Equal(1f, Menu.title.transform.localScale.x);
		Assert.Equal(titleY, Menu.title.transform.position.y, 4);

		Engine.Find("MenuMain").SendMessage("TwoPlayer");
		Assert.Equal("2Players", PlayerPrefs.GetString("Players"));
		Engine.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("Main", Menu.currentMenu);
		Assert.False(Engine.quit);
		// A second Escape, now on Main, sets the engine's quit flag.
		Engine.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void OnePlayerLocksOnlyPlayerOneAndTwoPlayersLockBoth()
	{
		Play.Start("MenuMain");
		Engine.Frame();
		PlayerPrefs.SetInt("LionResult2", 1);
		PlayerPrefs.SetInt("FoxResult", 2);
		// With the two results stored above, slots 2, 5, 7 and 8 of player one stay locked.
		int[] locked = { 2, 5, 7, 8 };
		Engine.Find("MenuMain").SendMessage("OnePlayer");
		for (int i = 1; i <= 8; i++) {
			Assert.Equal(locked.Contains(i), Slot("Player1", i).locked);
			// In one-player mode every opponent slot is open.
			Assert.False(Slot("Opponent", i).locked);
		}
		Assert.Equal("OPPONENT", Play.Text("Title Opponent"));
		Assert.True(Engine.Find("Star 1").activeSelf && Engine.Find("Star 3").activeSelf);

		// Returning to Main first lets TwoPlayer set up the selection screen afresh.
		Engine.Find("MenuMain").SendMessage("ReturnToMain");
		Engine.Find("MenuMain").SendMessage("TwoPlayer");
		for (int i = 1; i <= 8; i++) {
			Assert.Equal(locked.Contains(i), Slot("Player1", i).locked);
			// With two players, the opponent row is locked exactly like player one's.
			Assert.Equal(locked.Contains(i), Slot("Opponent", i).locked);
		}
		Assert.Equal("PLAYER 2", Play.Text("Title Opponent"));
		// In two-player mode the stars are hidden.
		Assert.False(Engine.Find("Star 1").activeSelf || Engine.Find("Star 3").activeSelf);

		// Back from a match, the new menu's slots lock and show the title alike.
		Engine.Frame();
		Engine.Find("MenuMain").SendMessage("StartGame");
		Engine.Run(3.1f);
		Engine.Press(KeyCode.Escape);
		// The first 3.1 s covers the loading screen into the match. The second covers the screen
		// back to the menu.
		Engine.Run(3.1f);
		Assert.Equal("MenuMain", Play.Scene);
		Engine.Find("MenuMain").SendMessage("OnePlayer");
		for (int i = 1; i <= 8; i++) {
			Assert.Equal(locked.Contains(i), Slot("Player1", i).locked);
			Assert.False(Slot("Opponent", i).locked);
		}
		Assert.Equal("OPPONENT", Play.Text("Title Opponent"));
	}

	[Fact]
	public void CarouselShowsTheCentredNameStoresItAndShowsStars()
	{
		Play.Start("MenuMain");
		PlayerPrefs.SetInt("LionResult2", 2);
		Engine.Find("MenuMain").SendMessage("OnePlayer");
		// The carousel's x position picks the centred character: at -1.1 the opponent row centres
		// the name shown as "3 Points Lion".
		Engine.Find("Opponent Carousel").transform.position = new Vector3(-1.1f, 0, 0);
		Engine.Find("Player1 Carousel").transform.position = new Vector3(0.5f, 0, 0);
		Engine.Frame();
		Assert.Equal("3 Points Lion", Play.Text("Name Opponent"));
		Assert.Equal("3 Points Lion", PlayerPrefs.GetString("manualAI2"));
		// A stored result of 2 lights the first two stars and leaves the third as "Star None".
		Assert.Equal(new[] { "Star", "Star", "Star None" }, new[] { "Star 1", "Star 2", "Star 3" }.Select(s => Play.Get<UISprite>(s).spriteName));
		for (int i = 1; i <= 8; i++) {
			// At this position only opponent slots 2 to 4 have their colliders enabled.
			Assert.Equal(i >= 2 && i <= 4, Slot("Opponent", i).collider.enabled);
		}
		// At 0.5 player one's centred character is locked, so the label reads "Locked" in red, and
		// that text is also what gets stored.
		Assert.Equal("Locked", Play.Text("Name Player"));
		Assert.Equal(Color.red, Play.Get<UILabel>("Name Player").color);
		Assert.Equal("Locked", PlayerPrefs.GetString("PlayerChar"));

		// Cat stays open at any time; beyond the last band nothing is centred.
		Engine.Find("Player1 Carousel").transform.position = new Vector3(1.6f, 0, 0);
		Engine.Find("Opponent Carousel").transform.position = new Vector3(5f, 0, 0);
		Engine.Frame();
		Assert.Equal("Clone Cat", PlayerPrefs.GetString("PlayerChar"));
		Assert.All(Enumerable.Range(1, 8), i => Assert.False(Slot("Opponent", i).collider.enabled));
	}

	[Fact]
	public void StartGameRefusesALockedNameAndResetsTheMatchOtherwise()
	{
		Play.Start("MenuMain");
		PlayerPrefs.SetInt("OneScore", 3);
		PlayerPrefs.SetInt("Round", 4);
		Engine.Find("MenuMain").SendMessage("OnePlayer");
		// At 3.8 the centred character is locked, so StartGame stays on MenuMain.
		Engine.Find("Player1 Carousel").transform.position = new Vector3(3.8f, 0, 0);
		Engine.Frame();
		Engine.Find("MenuMain").SendMessage("StartGame");
		Engine.Frame();
		Assert.Equal("MenuMain", Play.Scene);

		// At x = 0 an open character is centred, so StartGame loads MenuLoad and zeroes the stored
		// scores and round.
		Engine.Find("Player1 Carousel").transform.position = Vector3.one * 0;
		Engine.Frame();
		Engine.Find("MenuMain").SendMessage("StartGame");
		Engine.Frame();
		Assert.Equal("MenuLoad", Play.Scene);
		Assert.Equal(0, PlayerPrefs.GetInt("OneScore") + PlayerPrefs.GetInt("TwoScore") + PlayerPrefs.GetInt("Round"));
	}

	[Fact]
	public void AdListenerIsKeptOnceLogsFailedLoadsAndLetsGoOnDisable()
	{
		Play.Start("MenuMain");
		// A second load of the menu still leaves a single listener object.
		Engine.Load("MenuMain");
		Assert.Single(Engine.all, g => g.name == "Flurry Ad Listener");
		Engine.Output.Clear();
		FlurryAd.Instance().LoadInterstitialAd();
		// In the test engine the ad request fails with "no ad server", and the listener logs that
		// exactly once.
		Assert.Single(Engine.Output, l => l == "FlurryAdListener - OnFailedToReceiveAdInterstitial() Fired. Error: no ad server");
		// Once deactivated, the listener logs nothing for a failed banner load.
		Engine.Find("Flurry Ad Listener").SetActive(false);
		Engine.Output.Clear();
		FlurryAd.Instance().LoadBannerAd(FlurryAd.BannerAdType.BANNERTYPE_BANNER, FlurryAd.AdLayout.ADLAYOUT_BOTTOM, false);
		Assert.DoesNotContain(Engine.Output, l => l.StartsWith("FlurryAdListener"));
	}

	[Fact]
	public void ShownAdBuddizAdCountsOnceInTheMenu()
	{
		Play.Start("MenuMain");
		Engine.Load("MenuMain");
		Engine.Frame();
		// Fires the AdBuddiz static callback. After two menu loads the count rises by 1, not 2, so
		// the handler is registered only once.
		Play.ShowAdBuddizAd();
		Assert.Equal(1, PlayerPrefs.GetInt("Interstitial"));
	}

	[Fact]
	public void LoadingScreenShowsFourHintsInTurnThenLoadsNextLevel()
	{
		Play.Start("MenuLoad");
		Engine.Frame();
		Assert.Equal("First To 5 Points Win ", Play.Text("Hint"));
		string[] next = { "Double Tap Arrows To Dash ", "Balls Can Only Be Blocked Within Range ", "Hold Arrow + Jump to Jump Further ", "First To 5 Points Win " };
		// Each reload of "MenuLoad Back" shows the next hint. After the fourth hint the cycle
		// wraps to the first. The trailing spaces are part of each text.
		foreach (string hint in next) {
			Engine.Load("MenuLoad Back");
			Engine.Frame();
			Assert.Equal(hint, Play.Text("Hint"));
		}
		// After 2.9 s the loading screen is still up, and by 3.1 s it has loaded MenuMain.
		Engine.Run(2.9f);
		Assert.Equal("MenuLoad Back", Play.Scene);
		Engine.Run(0.2f);
		Assert.Equal("MenuMain", Play.Scene);
	}
}
