// Stand-in for the NGUI widgets that the scripts use: labels, sprites, toggles and the click sound.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UIToggle : MonoBehaviour
{
	public bool startsActive;
}

/// <summary>Plays its sound on a click, at NGUITools.soundVolume; nothing at 0.</summary>
public class UIPlaySound : MonoBehaviour
{
	void OnClick()
	{
		if (NGUITools.soundVolume > 0) Engine.Print("play " + name);
	}
}

public static class NGUITools
{
	public static float soundVolume = 1f;
}
