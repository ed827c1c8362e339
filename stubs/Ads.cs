// Stand-ins for the Flurry analytics and ads plug-in and the AdBuddiz ads plug-in. There is no ad
// server here: each load answers through FlurryAdAgent's failure event, and no ad is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAgent
{
	public static FlurryAgent Instance { get; } = new FlurryAgent();

	public void onStartSession(string apiKey) { Engine.Print("flurry session " + apiKey); }

	public void logEvent(string eventName) { Engine.Print("flurry event " + eventName); }

	public void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Engine.Print("flurry event " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}

public class FlurryAd
{
	public enum BannerAdType { BANNERTYPE_BANNER }
	public enum AdLayout { ADLAYOUT_BOTTOM }

	static readonly FlurryAd instance = new FlurryAd();

	public static FlurryAd Instance() { return instance; }

	/// <summary>
	/// The type, layout and show arguments are ignored. The failure event fires before this call
	/// returns, rather than after an ad server answers.
	/// </summary>
	public void LoadBannerAd(BannerAdType type, AdLayout layout, bool show)
	{
		Engine.Print("flurry load banner");
		FlurryAdAgent.Failed(false);
	}

	public void HideBannerAd() { Engine.Print("flurry hide banner"); }

	public void LoadInterstitialAd()
	{
		Engine.Print("flurry load interstitial");
		FlurryAdAgent.Failed(true);
	}

	public void ShowInterstitialAd() { Engine.Print("flurry show interstitial"); }
}

public static class FlurryAdAgent
{
	public static event Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication;
	public static event Action<string> OnFailedToReceiveAd, OnFailedToReceiveAdInterstitial;
	public static event Action OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial;
	public static event Action OnLeaveApplicationInterstitial, OnAdShown, OnAdHidden, OnVideoAdFinished;

	internal static void Failed(bool interstitial)
	{
		if (interstitial) OnFailedToReceiveAdInterstitial?.Invoke("no ad server");
		else OnFailedToReceiveAd?.Invoke("no ad server");
	}

	/// <summary>Keeps the first listener across scene loads and destroys any later copy.</summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject listener)
	{
		if (instanceFound)
		{
			UnityEngine.Object.Destroy(listener);
			return;
		}
		instanceFound = true;
		UnityEngine.Object.DontDestroyOnLoad(listener);
	}
}

public static class AdBuddizBinding
{
	public static void SetAndroidPublisherKey(string key) { Engine.Print("adbuddiz key " + key); }

	public static void CacheAds() { Engine.Print("adbuddiz cache"); }
}

public static class AdBuddizManager
{
	public static event Action didShowAd;
}
