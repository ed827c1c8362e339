using UnityEngine;

/// <summary>
/// The ball. Its flight is the engine's physics; the first touch after the countdown gives one side
/// the point: the basket for this round's shooter, a live blocker for the defender. Then the next
/// round loads, or the match ends at LevelManger.gamePoint.
/// </summary>
public class Ball : MonoBehaviour 
{
	public LevelManger levelManager;
	
	void OnTriggerEnter (Collider other)
	{
		if (LevelManger.counting) {
			return;
		}
		// Odd rounds make player one the shooter.
		bool oneShoots = LevelManger.round % 2 == 1;
		PlayerBlocker blocker = other.GetComponent<PlayerBlocker>();
		if (other.gameObject == levelManager.basket) {
			Point(oneShoots ? "OneScore" : "TwoScore");
		}
		else if (blocker != null && blocker.objectType == "Blocker") {
			Point(oneShoots ? "TwoScore" : "OneScore");
		}
	}
	
	void Point (string scorer)
	{
		// Counting again keeps the controls off until the next round's countdown.
		LevelManger.counting = true;
		PlayerPrefs.SetInt(scorer, PlayerPrefs.GetInt(scorer) + 1);
		if (PlayerPrefs.GetInt(scorer) >= LevelManger.gamePoint) {
			// The labels stop refreshing once the game is over, so they take the final score first.
			levelManager.oneScoreSpr.text = string.Empty + PlayerPrefs.GetInt("OneScore");
			levelManager.twoScoreSpr.text = string.Empty + PlayerPrefs.GetInt("TwoScore");
			levelManager.gameOver = true;
			levelManager.win = PlayerPrefs.GetInt("OneScore") > PlayerPrefs.GetInt("TwoScore");
			levelManager.HideControls();
			levelManager.GetStars();
			if (levelManager.players == "1Player") {
				levelManager.SaveScore();
			}
		}
		else {
			PlayerPrefs.SetInt("Round", LevelManger.round + 1);
			Application.LoadLevel("ChibiBasket");
		}
	}
}
