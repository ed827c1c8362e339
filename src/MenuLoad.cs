/*
 * Shows one rotating gameplay hint on a loading screen and, after three seconds, loads the scene
 * named in nextLevel.
 */
using UnityEngine;
using System.Collections;

public class MenuLoad : MonoBehaviour {
	
	public string nextLevel;
	public UILabel command;

	// Use this for initialization
	void Start () {
		// Hints cycle from 0 to 3; after hint 3 the counter is set to -1, so the increment stores
		// 0 again.
		int hint = PlayerPrefs.GetInt("Hints");
		if (hint == 0) {
			command.text = "First To 5 Points Win ";
		}
		else if (hint == 1) {
			command.text = "Double Tap Arrows To Dash ";
		}
		else if (hint == 2) {
			command.text = "Balls Can Only Be Blocked Within Range ";
		}
		else if (hint == 3) {
			command.text = "Hold Arrow + Jump to Jump Further ";
			hint = -1;
		}
		
		hint++;
		PlayerPrefs.SetInt("Hints", hint);
		
		StartCoroutine(StartGame());
	}	
	IEnumerator StartGame () 
	{
		yield return new WaitForSeconds(3);
		Application.LoadLevel(nextLevel);
	}
}
