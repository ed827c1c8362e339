using System.Linq;
using UnityEngine;
using static Play;
using Xunit;

public class MatchTests
{
	[Fact]
	public void RoundSetupGivesRolesCharactersAndLevels()
	{
		// Round 0 goes in and round 1 comes out with OneScore back at 0. The output lines after
		// the load show the one-player event and the banner being hidden.
		Play.Begin("PlayerChar", "Clone Cat", "manualAI2", "Alien Cactor", "Round", 0, "OneScore", 2);
		Assert.Equal(1, LevelManger.round);
		Assert.Equal(0, PlayerPrefs.GetInt("OneScore"));
		Assert.Equal(new[] { "flurry event 1Player", "flurry hide banner" }, Engine.Output.Skip(1).Take(2));
		Assert.False(Level.p1Panel.activeSelf || Level.p2Panel.activeSelf);
		Assert.True(Level.indicationComp.activeSelf && Level.indicationPlayer.activeSelf);
		Assert.Equal(new[] { "Shoot", "Block", "Shoot" }, new[] { "P1 Jump", "P2 Jump", "PS Jump" }.Select(b => Engine.Find(b).transform.FindChild("Label").GetComponent<UILabel>().text));
		// Round 1 is odd, so player one shoots: the basket stands at x = 22.5, mirrored with scale
		// -1, and the jump labels read Shoot, Block, Shoot.
		Assert.Equal(22.5f, Level.basket.transform.position.x);
		Assert.Equal(-1, Level.basket.transform.localScale.x);
		// The character clones and AI levels are read after one frame, which runs Start and then
		// the first Update.
		Engine.Frame();
		Assert.Equal("Clone Cat(Clone)", Engine.Find("One Controls").transform.FindChild("Clone Cat(Clone)").gameObject.name);
		Assert.Same(Engine.Find("Alien Cactor(Clone)").GetComponent<SmoothMoves.BoneAnimation>(), Two.chibi);
		Assert.Equal(("Offense", 24f), (One.role, One.moveSpeed));
		Assert.Equal(("Defense", 26f, 30f), (Two.role, Two.moveSpeed, Two.jumpSpeed));
		Assert.Equal(new[] { 2, 4, 20, 2, 1 }, new[] { Two.levelSpeed, Two.levelJump, Two.levelFake, Two.levelReact, Two.levelDash });

		// Round 4 is even, so everything flips. Player two shoots, the basket moves to x = -22.5
		// with scale 1, the labels swap, and OneScore 2 is kept.
		Play.Begin("manualAI2", "Alien Cactor", "Round", 4, "OneScore", 2);
		Engine.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("OneScore"));
		Assert.Equal(new[] { "Block", "Shoot", "Block" }, new[] { "P1 Jump", "P2 Jump", "PS Jump" }.Select(b => Engine.Find(b).transform.FindChild("Label").GetComponent<UILabel>().text));
		Assert.Equal((-22.5f, 1f), (Level.basket.transform.position.x, Level.basket.transform.localScale.x));
		Assert.Equal(("Defense", "Offense", 30f), (One.role, Two.role, Two.moveSpeed));
		Assert.Equal(new[] { 3, 3, 2 }, new[] { Two.levelSpeed, Two.levelReact, Two.levelDash });

		// The top speed level keeps the bonus of level 3.
		Play.Begin("manualAI2", "Galaxy Skeleton");
		Engine.Frame();
		Assert.Equal((4, 29f), (Two.levelSpeed, Two.moveSpeed));
	}

	[Fact]
	public void CountdownKeepsControlsOffThenStartsTheComputerAttacker()
	{
		Play.Begin("Round", 2);
		string[] steps = { "Count 3", "Count 2", "Count 1", "Count Start" };
		// Run turns each wait into whole frames: 15, 30, 30 and 21. The counts therefore show at
		// frames 15, 45, 75 and 96, and the 9 frames of the last 0.15 s bring the controls on at
		// frame 105, which is 1.75 s.
		float[] waits = { 0.25f, 0.5f, 0.5f, 0.35f };
		for (int i = 0; i < 4; i++) {
			Engine.Run(waits[i]);
			string step = steps[i];
			Assert.Equal(new[] { step }, steps.Where(s => Engine.Find(s).activeSelf));
			Assert.False(Level.p1DPad.activeSelf || Level.pSJump.collider.enabled);
			Assert.Equal(0, Two.aIReactDelay);
		}
		Assert.Equal(3, Engine.Output.Count(l => l == "flurry hide banner"));
		Engine.Run(0.15f);
		Assert.True(Level.p1DPad.activeSelf && Level.pSJump.collider.enabled && Level.p2Jump.collider.enabled);
		Assert.InRange(Two.aIReactDelay, 0.5f, 1f);
	}

	[Fact]
	public void ScoreLabelsFollowTheScoresAndEscapeDropsTheMatch()
	{
		Play.Match("OneScore", 2, "TwoScore", 3);
		Assert.Equal(("2", "3"), (Play.Text("Score One"), Play.Text("Score Two")));
		PlayerPrefs.SetInt("OneScore", 4);
		Engine.Frame();
		Assert.Equal("4", Play.Text("Score One"));
		// Once gameOver is set, the labels stop following the preferences, so 4 stays shown after
		// OneScore drops to 0.
		Level.gameOver = true;
		PlayerPrefs.SetInt("OneScore", 0);
		Engine.Frame();
		Assert.Equal("4", Play.Text("Score One"));

		// Escape leaves the match for the MenuLoad Back scene and clears TwoScore and Round.
		Engine.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("MenuLoad Back", Play.Scene);
		Assert.Equal(0, PlayerPrefs.GetInt("TwoScore") + PlayerPrefs.GetInt("Round"));
	}

	[Fact]
	public void BasketAndBlockScoreIntoTheNextRoundAndTheFifthPointEndsTheMatch()
	{
		Play.Begin("Players", "2Players", "Round", 0);
		Engine.Frame();
		// A touch in the first frame falls inside the countdown and scores nothing. After 1.75 s,
		// the round-1 basket gives player one the point and Round becomes 2.
		Play.Touch("Basket");
		Assert.Equal(0, PlayerPrefs.GetInt("OneScore"));
		Engine.Run(1.75f);
		Play.Touch("Basket");
		Assert.Equal((1, 2), (PlayerPrefs.GetInt("OneScore"), PlayerPrefs.GetInt("Round")));
		Assert.Equal("ChibiBasket", Play.Scene);
		Assert.True(LevelManger.counting);

		Engine.Run(1.75f);
		// Round 2 is even, so player one defends and the live blocker scores for OneScore. The
		// basket touch that follows is ignored while counting, which leaves 2, 0 and Round 3.
		Engine.Find("One Blocker").SetActive(true);
		Play.Touch("One Blocker");
		Play.Touch("Basket");
		Assert.Equal((2, 0, 3), (PlayerPrefs.GetInt("OneScore"), PlayerPrefs.GetInt("TwoScore"), PlayerPrefs.GetInt("Round")));

		Engine.Run(1.75f);
		// With OneScore raised to 4, the next basket makes it 5 and ends the match. Round stays 3,
		// the scene is not reloaded, and the labels keep 5 and 0.
		PlayerPrefs.SetInt("OneScore", 4);
		Play.Touch("Basket");
		Assert.True(Level.gameOver && Level.win && Level.panelMenu.activeSelf);
		Assert.Equal("ChibiBasket", Play.Scene);
		Assert.Equal(3, PlayerPrefs.GetInt("Round"));
		Engine.Run(1f);
		Assert.False(Level.p1DPad.activeSelf);
		Assert.Equal(("5", "0"), (Play.Text("Score One"), Play.Text("Score Two")));
	}

	[Fact]
	public void EndOfMatchCountsRateMeShowsRatePanelAtTwoAndDecidesAds()
	{
		// Winning a match with RateMe unset raises it to 1 and moves GameSessionPerDay from 1 to
		// 2. It also hides every control, shows the menu panel and shows an interstitial.
		Play.Match("OneScore", 4, "GameSessionPerDay", 1);
		Play.Touch("Basket");
		Assert.Equal(1, PlayerPrefs.GetInt("RateMe"));
		Assert.Equal(2, PlayerPrefs.GetInt("GameSessionPerDay"));
		Assert.False(Level.pSJump.activeSelf || Level.p1Left.activeSelf || Level.p2Jump.activeSelf);
		Assert.True(Level.panelMenu.activeSelf);
		Assert.False(Level.panelRate.activeSelf);
		Assert.Contains("flurry show interstitial", Engine.Output);
		Assert.Contains("flurry load banner", Engine.Output);
		Assert.Contains("flurry event Lazy Panda Win=0", Engine.Output);

		// With RateMe at 2, losing through the blocker shows the rate panel with the main-menu
		// button hidden, and no interstitial or banner is loaded.
		Play.Match("TwoScore", 4, "RateMe", 2, "GameSessionPerDay", 1);
		Engine.Find("One Blocker").SetActive(true);
		Play.Touch("One Blocker");
		Assert.False(Level.win);
		Assert.Contains("flurry event Lazy Panda Lose=0", Engine.Output);
		Assert.True(Level.panelRate.activeSelf);
		Assert.False(Level.panelMenu.transform.FindChild("Button - Main Menu").gameObject.activeSelf);
		Assert.DoesNotContain("flurry show interstitial", Engine.Output);
		Assert.DoesNotContain("flurry load banner", Engine.Output);

		// The interstitial waits for every third session and stops at three a day.
		Play.Match("OneScore", 4, "GameSessionPerDay", 2);
		Play.Touch("Basket");
		Assert.DoesNotContain("flurry show interstitial", Engine.Output);
		Play.Match("OneScore", 4, "GameSessionPerDay", 4, "Interstitial", 3);
		Play.Touch("Basket");
		Assert.DoesNotContain("flurry show interstitial", Engine.Output);
	}

	[Fact]
	public void RatedAndRatedNopeCloseTheRatePanel()
	{
		// Rated opens the store page and sets RateMe to 3. RatedNope sets it to -1 and opens
		// nothing. Both close the rate panel.
		Play.Match("RateMe", 2);
		Level.HideControls();
		Level.Rated();
		Assert.Contains("open market://details?id=com.example.twobasket", Engine.Output);
		Assert.Equal(3, PlayerPrefs.GetInt("RateMe"));
		Assert.False(Level.panelRate.activeSelf);
		Assert.True(Level.panelMenu.transform.FindChild("Button - Restart").gameObject.activeSelf);

		Play.Match("RateMe", 2);
		Level.HideControls();
		Level.RatedNope();
		Assert.Equal(-1, PlayerPrefs.GetInt("RateMe"));
		Assert.False(Level.panelRate.activeSelf);
		Assert.DoesNotContain(Engine.Output, l => l.StartsWith("open"));
	}

	[Fact]
	public void StarsFollowTheMarginWithFireworksAtFiveToNothing()
	{
		// A 5-0 win earns all three stars, with three star sounds, five fireworks sounds and
		// fifteen Fireworks clones. A 5-4 win earns one star and no fireworks.
		Play.Match("OneScore", 4);
		Play.Touch("Basket");
		Engine.Run(3f);
		Assert.True(Level.starObjects.activeSelf);
		Assert.Equal(new[] { "Star", "Star", "Star" }, new[] { Level.star01, Level.star02, Level.star03 }.Select(s => s.spriteName));
		Assert.Equal(3, Engine.Output.Count(l => l == "play Star Sound"));
		Assert.Equal(5, Engine.Output.Count(l => l == "play Fireworks Sound"));
		Assert.Equal(15, Engine.all.Count(g => g.name == "Fireworks(Clone)"));

		Play.Match("OneScore", 4, "TwoScore", 4);
		Play.Touch("Basket");
		Engine.Run(3f);
		Assert.Equal(new[] { "Star", "None", "None" }, new[] { Level.star01, Level.star02, Level.star03 }.Select(s => s.spriteName.Replace("Star None", "None")));
		Assert.DoesNotContain("play Fireworks Sound", Engine.Output);
	}

	[Fact]
	public void SaveScoreKeepsTheBestMarginThatUnlocksTheMenuSlot()
	{
		// FoxResult2 keeps the larger margin: 5-3 gives 2 and replaces 1, while 5-2 gives 3 and
		// leaves the stored 3. In the menu afterwards, slot 6 is unlocked while slot 5 stays
		// locked.
		Play.Match("manualAI2", "Smooth Fox", "OneScore", 4, "TwoScore", 3, "FoxResult2", 1);
		Play.Touch("Basket");
		Assert.Equal(2, PlayerPrefs.GetInt("FoxResult2"));
		Play.Match("manualAI2", "Smooth Fox", "OneScore", 4, "TwoScore", 2, "FoxResult2", 3);
		Play.Touch("Basket");
		Assert.Equal(3, PlayerPrefs.GetInt("FoxResult2"));

		Engine.Load("MenuMain");
		Engine.Find("MenuMain").SendMessage("OnePlayer");
		Assert.False(Play.Get<MenuCharacters>("Player1 Slot 6").locked);
		Assert.True(Play.Get<MenuCharacters>("Player1 Slot 5").locked);
	}

	[Fact]
	public void BackToMenuRestartAndQuitResetTheMatch()
	{
		// Going back to the menu clears OneScore, TwoScore and Round. Restarting reloads the match
		// at round 1. Quitting clears OneScore and Round through OnApplicationQuit.
		Play.Match("OneScore", 3, "TwoScore", 2, "Round", 5);
		Level.BackToMenu();
		Engine.Frame();
		Assert.Equal("MenuLoad Back", Play.Scene);
		Assert.Equal(0, PlayerPrefs.GetInt("OneScore") + PlayerPrefs.GetInt("TwoScore") + PlayerPrefs.GetInt("Round"));

		Play.Match("OneScore", 3, "Round", 5);
		Level.RestartGame();
		Engine.Frame();
		Assert.Equal("ChibiBasket", Play.Scene);
		Assert.Equal(1, LevelManger.round);

		Play.Match("OneScore", 3, "Round", 5);
		Application.Quit();
		Assert.Equal(0, PlayerPrefs.GetInt("OneScore") + PlayerPrefs.GetInt("Round"));
	}

	[Fact]
	public void ShownAdBuddizAdCountsOnceInTheMatch()
	{
		// Loading the match scene a second time still leaves one shown AdBuddiz ad counted only
		// once in Interstitial.
		Play.Match();
		Engine.Load("ChibiBasket");
		Engine.Frame();
		Play.ShowAdBuddizAd();
		Assert.Equal(1, PlayerPrefs.GetInt("Interstitial"));
	}
}
