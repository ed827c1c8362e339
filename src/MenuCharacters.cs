/*
 * Drives one slot of a scrolling character picker. Awake subscribes the slot to MenuMain's one-
 * and two-player selection events, which set its lock state from stored results and set up the
 * second column's header and stars; OnDestroy removes those handlers. Each frame, Update measures
 * how far the shared main object sits from this slot's adjustment offset. When that distance falls
 * in one of eight windows, it labels the character, stores the label as the chosen character,
 * shows the opponent's stars and enables the slot's collider; outside every window the collider is
 * disabled.
 */
using UnityEngine;

public class MenuCharacters : MonoBehaviour {
	/// <summary>
	/// Compared with "Player1", "Player2" and "Opponent"; it decides which stored key CheckPlayer
	/// writes and whether stars are shown.
	/// </summary>
	public string player;
	public GameObject main;

	/// <summary>
	/// Runs 1 to 8 in the order Panda, Brother, Lion, Cat, Bear, Fox, Cactor, Skeleton, matching
	/// the distance windows in Update.
	/// </summary>
	public int character;
	public bool locked;
	public float adjustment;
	/// <summary>
	/// An absolute distance, so it is never negative and the lower bound of the first window always
	/// holds.
	/// </summary>
	private float centerPos;
	public UILabel charName;

	public UILabel player2Name;
	
	public UISprite star01;
	public UISprite star02;
	public UISprite star03;
	
	public MenuMain menuMainVar;

	private void Awake ()
	{
		MenuMain.onePlayerSelected += OnePlayer;
		MenuMain.twoPlayerSelected += TwoPlayer;
		MenuMain.onePlayerSelected += WhosPlaying;
		MenuMain.twoPlayerSelected += WhosPlaying;
	}
	
	private void OnDestroy ()
	{
		MenuMain.onePlayerSelected -= OnePlayer;
		MenuMain.twoPlayerSelected -= TwoPlayer;
		MenuMain.onePlayerSelected -= WhosPlaying;
		MenuMain.twoPlayerSelected -= WhosPlaying;
	}
	
	public void WhosPlaying ()
	{
		// In single-player mode the second column is the opponent and shows its stars; in
		// two-player mode it is player two and the stars are hidden.
		if(menuMainVar.currentMenu == "1Player")
		{
			player2Name.text = "OPPONENT";
			star01.gameObject.SetActive(true);
			star02.gameObject.SetActive(true);
			star03.gameObject.SetActive(true);
		}
		else if (menuMainVar.currentMenu == "2Players")
		{
			player2Name.text = "PLAYER 2";
			star01.gameObject.SetActive(false);
			star02.gameObject.SetActive(false);
			star03.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// In single-player mode only a "Player1" slot can be locked; every other slot is unlocked.
	/// Characters 1 and 4 are never set to locked here, and each other character is locked unless
	/// its Result or Result2 key is above 0, Result2 being the best lead saved by
	/// LevelManger.SaveScore. Example: a 1-point win over the brother stores 1 and unlocks
	/// character 2.
	/// </summary>
	public void OnePlayer ()
	{
		if(player == "Player1")
		{
			if (character != 1 && character != 4) {
				locked = true;
			}
			if (PlayerPrefs.GetInt("BrotherResult") > 0 || PlayerPrefs.GetInt("BrotherResult2") > 0) {
				if (character == 2) {
					locked = false;
				}
			}
			if (PlayerPrefs.GetInt("LionResult") > 0 || PlayerPrefs.GetInt("LionResult2") > 0) {
				if (character == 3) {
					locked = false;
				}
			}
			if (PlayerPrefs.GetInt("BearResult") > 0 || PlayerPrefs.GetInt("BearResult2") > 0) {
				if (character == 5) {
					locked = false;
				}
			}
			if (PlayerPrefs.GetInt("FoxResult") > 0 || PlayerPrefs.GetInt("FoxResult2") > 0) {
				if (character == 6) {
					locked = false;
				}
			}
			if (PlayerPrefs.GetInt("CactorResult") > 0 || PlayerPrefs.GetInt("CactorResult2") > 0) {
				if (character == 7) {
					locked = false;
				}
			}
			if (PlayerPrefs.GetInt("SkeletonResult") > 0 || PlayerPrefs.GetInt("SkeletonResult2") > 0) {
				if (character == 8) {
					locked = false;
				}
			}
		}
		else
		{
			locked = false;
		}
	}
	
	/// <summary>
	/// Same lock rules as OnePlayer, but applied to every slot whatever its player value.
	/// </summary>
	public void TwoPlayer ()
	{
		if (character != 1 && character != 4) {
			locked = true;
		}
		if (PlayerPrefs.GetInt("BrotherResult") > 0 || PlayerPrefs.GetInt("BrotherResult2") > 0) {
			if (character == 2) {
				locked = false;
			}
		}
		if (PlayerPrefs.GetInt("LionResult") > 0 || PlayerPrefs.GetInt("LionResult2") > 0) {
			if (character == 3) {
				locked = false;
			}
		}
		if (PlayerPrefs.GetInt("BearResult") > 0 || PlayerPrefs.GetInt("BearResult2") > 0) {
			if (character == 5) {
				locked = false;
			}
		}
		if (PlayerPrefs.GetInt("FoxResult") > 0 || PlayerPrefs.GetInt("FoxResult2") > 0) {
			if (character == 6) {
				locked = false;
			}
		}
		if (PlayerPrefs.GetInt("CactorResult") > 0 || PlayerPrefs.GetInt("CactorResult2") > 0) {
			if (character == 7) {
				locked = false;
			}
		}
		if (PlayerPrefs.GetInt("SkeletonResult") > 0 || PlayerPrefs.GetInt("SkeletonResult2") > 0) {
			if (character == 8) {
				locked = false;
			}
		}
	}
	
	/// <summary>
	/// CheckPlayer runs after this, so "Locked" is what gets stored as the choice.
	/// </summary>
	void CharacterLocked ()
	{
		charName.text = "Locked";
		charName.color = Color.red;
	}

	void Update () 
	{
		// Example: main at x = 1.1 with an adjustment of 0 gives 1.1, which falls in the third
		// window.
		centerPos = Mathf.Abs(main.transform.position.x - adjustment);
		
		// Each window is tested only by slots whose character is that one or a neighbour, and the
		// first match returns, so at most one window runs per frame. Only the slot whose index
		// matches changes the label, except in the Panda and Cat windows, which write their name
		// for every slot that tests them.
		if (character == 1 || character == 2) {
			if (centerPos > -0.1f && centerPos < 0.1f) {
				charName.text = "Lazy Panda";
				charName.color = new Color(1f, 0.8f, 0.4f);
				CheckPlayer();
				if(player == "Opponent")
				{
					// Opponent stars use the same thresholds as the in-game rating: a stored lead
					// above 0, at least 2, and exactly 5.
					if (PlayerPrefs.GetInt("PandaResult2") > 0) {
						star01.spriteName = "Star";
					}
					else {
						star01.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("PandaResult2") >= 2) {
						star02.spriteName = "Star";
					}
					else {
						star02.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("PandaResult2") == 5) {
						star03.spriteName = "Star";
					}
					else {
						star03.spriteName = "Star None";
					}
				}
				Selected ();
				return;
			}
		}
		
		// The windows leave gaps, e.g. 0.1 to 0.4, where no branch matches and the slot is
		// deselected.
		if (character == 2 || character == 3 || character == 1) {
			if (centerPos > 0.4 && centerPos < 0.6) {
				if (character == 2) {
					if (locked) {
						CharacterLocked ();
					} 
					else {
						charName.color = new Color(1f, 0.8f, 0.4f);
						charName.text = "Your Little Brother";
					}
				}
				// A neighbouring slot that reaches this window stores whatever text its label
				// already holds.
				CheckPlayer();
				if (player == "Opponent") {
					if (PlayerPrefs.GetInt("BrotherResult2") > 0) {
						star01.spriteName = "Star";
					}
					else {
						star01.spriteName = "Star None";
					}
					
					if(PlayerPrefs.GetInt("BrotherResult2") >= 2) {
						star02.spriteName = "Star";
					}
					else {
						star02.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("BrotherResult2") == 5) {
						star03.spriteName = "Star";
					}
					else {
						star03.spriteName = "Star None";
					}
				}
				Selected ();
				return;
			}
		}

		if (character == 3 || character == 4 || character == 2) {
			if (centerPos > 0.9f && centerPos < 1.3f) {
				if (character == 3) {
					if (locked) {
						CharacterLocked ();
					}
					else {
						charName.color = new Color(1f, 0.8f, 0.4f);
						charName.text = "3 Points Lion";
					}
				}
				CheckPlayer();
				if (player == "Opponent") {
					if (PlayerPrefs.GetInt("LionResult2") > 0) {
						star01.spriteName = "Star";
					}
					else {
						star01.spriteName = "Star None";
					}
					
					if(PlayerPrefs.GetInt("LionResult2") >= 2) {
						star02.spriteName = "Star";
					}
					else {
						star02.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("LionResult2") == 5) {
						star03.spriteName = "Star";
					}
					else {
						star03.spriteName = "Star None";
					}
				}
				Selected ();
				return;
			}
		}
		
		if (character == 4 || character == 3 || character == 5) {
			if (centerPos > 1.5f && centerPos < 1.7f) {
				charName.color = new Color(1f, 0.8f, 0.4f);
				charName.text = "Clone Cat";
				CheckPlayer();
				if (player == "Opponent") {
					if (PlayerPrefs.GetInt("CatResult2") > 0) {
						star01.spriteName = "Star";
					}
					else {
						star01.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("CatResult2") >= 2) {
						star02.spriteName = "Star";
					}
					else {
						star02.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("CatResult2") == 5) {
						star03.spriteName = "Star";
					}
					else {
						star03.spriteName = "Star None";
					}
				}
				Selected ();
				return;
			}
		}

		if (character == 5 || character == 4 || character == 6) {
			if (centerPos > 2.0f && centerPos < 2.4f) {
				if (character == 5) {
					if (locked) {
						CharacterLocked ();
					}
					else {
						charName.color = new Color(1f, 0.8f, 0.4f);
						charName.text = "Bad Eye Bear";
					}
				}
				CheckPlayer();
				if (player == "Opponent") {
					if (PlayerPrefs.GetInt("BearResult2") > 0) {
						star01.spriteName = "Star";
					}
					else {
						star01.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("BearResult2") >= 2) {
						star02.spriteName = "Star";
					}
					else {
						star02.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("BearResult2") == 5) {
						star03.spriteName = "Star";
					}
					else {
						star03.spriteName = "Star None";
					}
				}
				Selected ();
				return;
			}
		}
		
		if (character == 6 || character == 5 || character == 7) {
			if (centerPos > 2.6f && centerPos < 2.9f) {
				if (character == 6) {
					if (locked) {
						CharacterLocked ();
					}
					else {
						charName.color = new Color(1f, 0.8f, 0.4f);
						charName.text = "Smooth Fox";
					}
				}
				CheckPlayer();
				if (player == "Opponent") {
					if (PlayerPrefs.GetInt("FoxResult2") > 0) {
						star01.spriteName = "Star";
					}
					else {
						star01.spriteName = "Star None";
					}
					
					if(PlayerPrefs.GetInt("FoxResult2") >= 2) {
						star02.spriteName = "Star";
					}
					else {
						star02.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("FoxResult2") == 5) {
						star03.spriteName = "Star";
					}
					else {
						star03.spriteName = "Star None";
					}
				}
				Selected ();
				return;
			}
		}

		if (character == 7 || character == 8 || character == 6) {
			if (centerPos > 3.0f && centerPos < 3.4f) {
				if (character == 7) {
					if (locked) {
						CharacterLocked ();
					}
					else {
						charName.color = new Color(1f, 0.8f, 0.4f);
						charName.text = "Alien Cactor";
					}
				}
				CheckPlayer();
				if (player == "Opponent") {
					if (PlayerPrefs.GetInt("CactorResult2") > 0) {
						star01.spriteName = "Star";
					} 
					else {
						star01.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("CactorResult2") >= 2) {
						star02.spriteName = "Star";
					} 
					else {
						star02.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("CactorResult2") == 5) {
						star03.spriteName = "Star";
					} 
					else {
						star03.spriteName = "Star None";
					}
				}
				Selected ();
				return;
			}
		}

		if (character == 8 || character == 7) {
			if (centerPos > 3.6f && centerPos < 4.0f) {
				if (character == 8) {
					if (locked) {
						CharacterLocked ();
					}
					else {
						charName.color = new Color(1f, 0.8f, 0.4f);
						charName.text = "Galaxy Skeleton";
					}
				}
				CheckPlayer();
				if (player == "Opponent") {
					if (PlayerPrefs.GetInt("SkeletonResult2") > 0) {
						star01.spriteName = "Star";
					}
					else {
						star01.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("SkeletonResult2") >= 2) {
						star02.spriteName = "Star";
					}
					else {
						star02.spriteName = "Star None";
					}
					
					if (PlayerPrefs.GetInt("SkeletonResult2") == 5) {
						star03.spriteName = "Star";
					}
					else {
						star03.spriteName = "Star None";
					}
				}
				Selected ();
				return;
			}
		}
		
		// Reached only when no window matched this frame.
		Deselect ();
	}

	private void CheckPlayer()
	{
		// The second column writes "manualAI2" and the first writes "PlayerChar", each with the
		// label's current text.
		if(player == "Opponent" || player == "Player2")
		{
			PlayerPrefs.SetString("manualAI2", charName.text);
		}
		else
		{
			PlayerPrefs.SetString("PlayerChar", charName.text);
		}
	}
	
	private void Selected ()
	{
		// Only a slot inside a window accepts clicks.
		collider.enabled = true;
	}
	
	private void Deselect ()
	{
		collider.enabled = false;
	}
}
