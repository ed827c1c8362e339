using UnityEngine;

/// <summary>
/// Builds each scene's objects as the scene file would: names, components and the fields that the
/// scripts read. The engine runs them once the builder returns.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Names other than these five build nothing, which leaves an empty scene.
	/// </summary>
	public static void Build(string scene)
	{
		if (scene == "MenuSplash") {
			Obj("MenuSplash").AddComponent<MenuSplash>();
		}
		else if (scene == "MenuMain") {
			MenuMain();
		}
		else if (scene == "MenuLoad" || scene == "MenuLoad Back") {
			MenuLoad load = Obj(scene).AddComponent<MenuLoad>();
			// Both loading scenes build one object named after the scene. MenuLoad leads on to the
			// match and MenuLoad Back to the main menu, each with a root Hint label as its
			// command.
			load.nextLevel = scene == "MenuLoad" ? "ChibiBasket" : "MenuMain";
			load.command = Label("Hint", null);
		}
		else if (scene == "ChibiBasket") {
			ChibiBasket();
		}
	}

	/// <summary>
	/// Runs only inside Build, while the building count is raised. SetActive(false) therefore only
	/// records the flag, and AddComponent wakes nothing.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// The parent is set before SetActive, so a child of an inactive panel is inactive in the
		// hierarchy even though its own flag stays true.
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static UILabel Label(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<UILabel>();
	}

	static UISprite Star(string name, GameObject parent)
	{
		UISprite star = Obj(name, parent).AddComponent<UISprite>();
		// Every star starts as Star None. The match tests read Star on each one earned.
		star.spriteName = "Star None";
		return star;
	}

	static GameObject Button(string name, GameObject parent)
	{
		GameObject button = Obj(name, parent);
		// The collider is what the host's touch command needs on a touched object, and its enabled
		// flag is what the countdown test reads on the jump buttons.
		button.AddComponent<BoxCollider>();
		return button;
	}

	/// <summary>A jump button, whose "Label" child reads Shoot or Block.</summary>
	static GameObject JumpButton(string name, GameObject parent)
	{
		GameObject button = Button(name, parent);
		Label("Label", button);
		return button;
	}

	static void MenuMain()
	{
		MenuMain menu = Obj("MenuMain").AddComponent<MenuMain>();
		menu.audioMusic = Obj("Music").AddComponent<AudioSource>();
		menu.menuMain = Obj("Menu Main");
		menu.title = Obj("Title");
		menu.ctrlBgm = Button("Control Music", null);
		menu.music = menu.ctrlBgm.AddComponent<UIToggle>();
		menu.ctrlSfx = Button("Control Sound", null);
		menu.soundFx = menu.ctrlSfx.AddComponent<UIToggle>();
		// The three selection panels start inactive, so Load wakes none of the labels, stars or
		// carousel slots built under them.
		menu.playerSelection = Obj("Player Selection", null, false);
		menu.oppSelection = Obj("Opponent Selection", null, false);
		menu.panelSelection = Obj("Panel Selection", null, false);
		menu.namePlayer = Label("Name Player", menu.playerSelection);
		menu.nameOpp = Label("Name Opponent", menu.oppSelection);
		UILabel title2 = Label("Title Opponent", menu.oppSelection);
		// The opponent title and the three stars sit under the opponent panel, but both carousels
		// receive them, so slots of either player refer to the same widgets.
		UISprite[] stars = { Star("Star 1", menu.oppSelection), Star("Star 2", menu.oppSelection), Star("Star 3", menu.oppSelection) };
		Carousel("Player1", menu.playerSelection, menu.namePlayer, title2, stars, menu);
		Carousel("Opponent", menu.oppSelection, menu.nameOpp, title2, stars, menu);
		Obj("Flurry Ad Listener").AddComponent<FlurryAdListener>();
	}

	/// <summary>Eight slots under one dragged object; its x picks the centred slot.</summary>
	static void Carousel(string player, GameObject parent, UILabel charName, UILabel title2, UISprite[] stars, MenuMain menu)
	{
		GameObject main = Obj(player + " Carousel", parent);
		// Slot names and the character field both run from 1 to 8, counted the same way.
		for (int i = 1; i <= 8; i++) {
			GameObject slot = Obj(player + " Slot " + i, main);
			slot.AddComponent<BoxCollider>();
			MenuCharacters character = slot.AddComponent<MenuCharacters>();
			character.player = player;
			character.main = main;
			character.character = i;
			character.charName = charName;
			character.player2Name = title2;
			character.star01 = stars[0];
			character.star02 = stars[1];
			character.star03 = stars[2];
			character.menuMainVar = menu;
		}
	}

	static void ChibiBasket()
	{
		LevelManger level = Obj("Level Manager").AddComponent<LevelManger>();
		level.basket = Button("Basket", null);
		level.three = Obj("Count 3", null, false);
		level.two = Obj("Count 2", null, false);
		level.one = Obj("Count 1", null, false);
		level.start = Obj("Count Start", null, false);
		level.oneScoreSpr = Label("Score One", null);
		level.twoScoreSpr = Label("Score Two", null);
		level.indicationPlayer = Obj("Indication Player", null, false);
		level.indicationComp = Obj("Indication Computer", null, false);
		level.panelRate = Obj("Panel Rate", null, false);
		level.panelMenu = Obj("Panel Menu", null, false);
		// The two menu buttons are not fields of the level; they are reached by name as children
		// of the menu panel.
		Button("Button - Main Menu", level.panelMenu);
		Button("Button - Restart", level.panelMenu);
		level.starObjects = Obj("Stars", null, false);
		level.star01 = Star("Star 1", level.starObjects);
		level.star02 = Star("Star 2", level.starObjects);
		level.star03 = Star("Star 3", level.starObjects);
		level.starSound = Obj("Star Sound").AddComponent<UIPlaySound>();
		level.fireworksSound = Obj("Fireworks Sound").AddComponent<UIPlaySound>();
		// Engine.Asset keeps the object out of the live list, so adding a component to it wakes
		// nothing and it is never updated; only copies of it take part.
		level.fireworks = Engine.Asset("Fireworks");
		level.fireworks.AddComponent<ParticleSystem>();

		level.p1Panel = Obj("P1 Panel");
		level.p1Left = Button("P1 Left", level.p1Panel);
		level.p1Right = Button("P1 Right", level.p1Panel);
		level.p1Jump = JumpButton("P1 Jump", level.p1Panel);
		level.p1DPad = Obj("P1 DPad", level.p1Panel);
		level.p2Panel = Obj("P2 Panel");
		level.p2Left = Button("P2 Left", level.p2Panel);
		level.p2Right = Button("P2 Right", level.p2Panel);
		level.p2Jump = JumpButton("P2 Jump", level.p2Panel);
		level.p2DPad = Obj("P2 DPad", level.p2Panel);
		level.pSPanel = Obj("PS Panel");
		level.pSLeft = Button("PS Left", level.pSPanel);
		level.pSRight = Button("PS Right", level.pSPanel);
		level.pSJump = JumpButton("PS Jump", level.pSPanel);

		GameObject[] characters = new GameObject[8];
		// This order must match the charPanda to charSkel assignments in Player, which take
		// characters[0] to characters[7] in turn.
		string[] names = { "Lazy Panda", "Your Little Brother", "3 Points Lion", "Clone Cat", "Bad Eye Bear", "Smooth Fox", "Alien Cactor", "Galaxy Skeleton" };
		for (int i = 0; i < 8; i++) {
			characters[i] = Engine.Asset(names[i]);
			characters[i].AddComponent<SmoothMoves.BoneAnimation>();
		}
		GameObject kickDust = Engine.Asset("Kick Dust");
		kickDust.AddComponent<ParticleSystem>();
		UIPlaySound jumpSound = Obj("Jump Sound").AddComponent<UIPlaySound>();
		UIPlaySound dashSound = Obj("Dash Sound").AddComponent<UIPlaySound>();

		// Player one stands at x = -4 with both directions 1, and player two at x = 4 with both 0.
		// Player two is handed to the level as callAI, and each player's shooter is the other one.
		PlayerControls one = Player("Player One", "One", -4, level.p1DPad.AddComponent<VCDPadWithButtons>(), characters, kickDust, jumpSound, dashSound);
		one.player = true;
		one.basketDirection = 1;
		one.oppDirection = 1;
		PlayerControls two = Player("Player Two", "Two", 4, level.p2DPad.AddComponent<VCDPadWithButtons>(), characters, kickDust, jumpSound, dashSound);
		two.basketDirection = 0;
		two.oppDirection = 0;
		level.callAI = two;
		one.shooter = two;
		two.shooter = one;

		GameObject ball = Obj("Ball");
		ball.AddComponent<BoxCollider>();
		ball.AddComponent<Ball>().levelManager = level;
	}

	static PlayerControls Player(string name, string side, float x, VCDPadWithButtons dpad, GameObject[] characters, GameObject kickDust, UIPlaySound jumpSound, UIPlaySound dashSound)
	{
		GameObject go = Obj(name);
		go.transform.position = new Vector3(x, 0, 0);
		PlayerControls player = go.AddComponent<PlayerControls>();
		player.controller = go.AddComponent<CharacterController>();
		// This empty Controls child is where the chosen character's clone ends up, as the match
		// tests check under One Controls.
		Obj(side + " Controls", go);
		player.charPanda = characters[0];
		player.charVCat = characters[1];
		player.charLion = characters[2];
		player.charCat = characters[3];
		player.charBear = characters[4];
		player.charFox = characters[5];
		player.charCactus = characters[6];
		player.charSkel = characters[7];
		player.kickDust = kickDust;
		player.playJump = jumpSound;
		player.playDash = dashSound;
		player.dpad = dpad;

		// The blocker starts inactive with a collider, and the host's touch command counts only a
		// live collider, so it can touch the ball only while active. The shadow has no collider,
		// so it never touches.
		player.blocker = Obj(side + " Blocker", go, false);
		player.blocker.AddComponent<BoxCollider>();
		PlayerBlocker blocker = player.blocker.AddComponent<PlayerBlocker>();
		blocker.objectType = "Blocker";
		blocker.playerMain = player;
		PlayerBlocker shadow = Obj(side + " Shadow", go).AddComponent<PlayerBlocker>();
		shadow.objectType = "Shadow";
		shadow.playerMain = player;
		shadow.shadowY = -1.5f;
		return player;
	}
}
