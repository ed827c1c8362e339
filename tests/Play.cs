using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test afresh, with the example's scene builder.</summary>
static class Play
{
	/// <summary>Stores the preferences, given as key and value pairs, then loads the scene.</summary>
	public static void Start(string scene, params object[] prefs)
	{
		Engine.SceneBuilder = Scenes.Build;
		Engine.Reset();
		typeof(FlurryAdListener).GetField("_instanceFound", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		for (int i = 0; i < prefs.Length; i += 2) {
			Engine.prefs[(string)prefs[i]] = prefs[i + 1];
		}
		Engine.Load(scene);
	}

	/// <summary>Round 3 of a match against the computer; the given preferences come on top.</summary>
	public static void Begin(params object[] prefs)
	{
		Start("ChibiBasket", new object[] { "Players", "1Player", "PlayerChar", "Lazy Panda", "manualAI2", "Lazy Panda", "Round", 3 }.Concat(prefs).ToArray());
	}

	/// <summary>The same, past its countdown.</summary>
	public static void Match(params object[] prefs)
	{
		Begin(prefs);
		Engine.Run(1.75f);
	}

	/// <summary>The engine's physics: the ball touches the object.</summary>
	public static void Touch(string name)
	{
		Engine.Find("Ball").SendMessage("OnTriggerEnter", Engine.Find(name).collider);
		Engine.Frame();
	}

	public static T Get<T>(string name) where T : class
	{
		return Engine.Find(name).GetComponent<T>();
	}

	public static LevelManger Level => Get<LevelManger>("Level Manager");

	public static PlayerControls One => Get<PlayerControls>("Player One");

	public static PlayerControls Two => Get<PlayerControls>("Player Two");

	public static string Text(string name)
	{
		return Get<UILabel>(name).text;
	}

	/// <summary>The ad service's part: AdBuddiz reports an ad that it showed.</summary>
	public static void ShowAdBuddizAd()
	{
		((System.Action)typeof(AdBuddizManager).GetField("didShowAd", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))?.Invoke();
	}

	/// <summary>The scene that was loaded last.</summary>
	public static string Scene => Engine.Output.FindLast(l => l.StartsWith("load ")).Substring(5);
}
