using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test afresh, with the example's scene builder.</summary>
static class Play
{
	public static void Start(string scene)
	{
		Engine.SceneBuilder = Scenes.Build;
		Engine.Reset();
		typeof(FlurryAdListener).GetField("_instanceFound", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Engine.Load(scene);
	}

	public static T Get<T>(string name) where T : class
	{
		return Engine.Find(name).GetComponent<T>();
	}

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
