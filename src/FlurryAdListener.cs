using UnityEngine;


/// <summary>
///	Flurry Ad Unity Interface Listener
///
///	This class listens to the Flurry ad events and logs them when debugging is enabled.
/// </summary>

public class FlurryAdListener : MonoBehaviour
{
	/// <summary>
	/// Every handler logs only while this is true, and none of them change game state.
	/// </summary>
	private bool _debug = true;
    /// <summary>
    /// Static, so one flag is shared by every copy of the listener across scene loads. It is passed
    /// by ref so the agent can set it.
    /// </summary>
    private static bool _instanceFound = false;

    /// <summary>
    /// Awake this instance.
    /// Keeps this listener as a single persistent game object and initialises the Flurry ad instance.
    /// </summary>
	void Awake ()
	{
        FlurryAdAgent.RetainGameObject(ref _instanceFound, gameObject);
        // Called for its side effect of creating the Flurry ad instance; the returned value is
        // discarded.
        FlurryAd.Instance();
    }

    /// <summary>
    /// Wire the Flurry Event Delegates into their Handlers.
    /// </summary>
    void OnEnable ()
    {
        // This list must match OnDisable one for one. A handler added here but not removed there
        // keeps firing after the listener is disabled or destroyed.
        FlurryAdAgent.OnReceiveAd                     += OnReceiveAd;
        FlurryAdAgent.OnFailedToReceiveAd             += OnFailedToReceiveAd;
        FlurryAdAgent.OnPresentScreen                 += OnPresentScreen;
        FlurryAdAgent.OnDismissScreen                 += OnDismissScreen;
        FlurryAdAgent.OnLeaveApplication              += OnLeaveApplication;
        FlurryAdAgent.OnReceiveAdInterstitial         += OnReceiveAdInterstitial;
        FlurryAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
        FlurryAdAgent.OnPresentScreenInterstitial     += OnPresentScreenInterstitial;
        FlurryAdAgent.OnDismissScreenInterstitial     += OnDismissScreenInterstitial;
        FlurryAdAgent.OnLeaveApplicationInterstitial  += OnLeaveApplicationInterstitial;
        FlurryAdAgent.OnAdShown                       += OnAdShown;
        FlurryAdAgent.OnAdHidden                      += OnAdHidden;
        FlurryAdAgent.OnVideoAdFinished               += OnVideoAdFinished;
	}

    /// <summary>
    /// Unwire the Flurry Event Delegates from their Handlers ( so they won't be fired twice [1 for the disabled objects, and one for the enabled object]).
    /// </summary>
    void OnDisable ()
    {
        // Removing a handler that is not subscribed does nothing, so disabling twice is harmless.
        FlurryAdAgent.OnReceiveAd                     -= OnReceiveAd;
        FlurryAdAgent.OnFailedToReceiveAd             -= OnFailedToReceiveAd;
        FlurryAdAgent.OnPresentScreen                 -= OnPresentScreen;
        FlurryAdAgent.OnDismissScreen                 -= OnDismissScreen;
        FlurryAdAgent.OnLeaveApplication              -= OnLeaveApplication;
        FlurryAdAgent.OnReceiveAdInterstitial         -= OnReceiveAdInterstitial;
        FlurryAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
        FlurryAdAgent.OnPresentScreenInterstitial     -= OnPresentScreenInterstitial;
        FlurryAdAgent.OnDismissScreenInterstitial     -= OnDismissScreenInterstitial;
        FlurryAdAgent.OnLeaveApplicationInterstitial  -= OnLeaveApplicationInterstitial;
        FlurryAdAgent.OnAdShown                       -= OnAdShown;
        FlurryAdAgent.OnAdHidden                      -= OnAdHidden;
        FlurryAdAgent.OnVideoAdFinished               -= OnVideoAdFinished;
    }

    ////////////////////[ FLURRY DELEGATE METHODS ]///////////////////////////

    // Banner
    /// <summary>
    /// Called when a banner ad is received.
    /// </summary>
	private void OnReceiveAd () 
	{
		// GetType() prefixes each line with the class name so these logs can be filtered.
		if(_debug)Debug.Log(GetType() + " - OnReceiveAd() Fired.");
    }
    /// <summary>
    /// Called when a banner ad request failed.
    /// </summary>
    /// <param name='err'>
    /// Error.
    /// </param>
	private void OnFailedToReceiveAd (string err) 
	{
		// A null err adds nothing to the message, since string concatenation treats null as empty.
		if(_debug)Debug.Log(GetType() + " - OnFailedToReceiveAd() Fired. Error: " + err);
    }
	
    /// <summary>
    /// Called when a fullscreen ad is displayed.
    /// </summary>
	private void OnPresentScreen () 
	{
		if(_debug)Debug.Log(GetType() + " - OnPresentScreen() Fired.");
    }
	
    /// <summary>
    /// Called when the fullscreen ad is closed.
    /// </summary>
	private void OnDismissScreen () 
	{
		if(_debug)Debug.Log(GetType() + " - OnDismissScreen() Fired.");
    }
	
    /// <summary>
    /// Called when the user clicks on the ad, where an external app will be launched (Google Play, Web Browser, etc).
    /// </summary>
	private void OnLeaveApplication () 
	{
		if(_debug)Debug.Log(GetType() + " - OnLeaveApplication() Fired.");
    }

    // Interstitial
	
    /// <summary>
    /// Called when an interstitial is returned from the ad server and can be displayed.
    /// </summary>
	private void OnReceiveAdInterstitial () 
	{
		if(_debug)Debug.Log(GetType() + " - OnReceiveAdInterstitial() Fired.");
    }
	
    /// <summary>
    /// Called when an interstitial ad request failed.
    /// </summary>
	private void OnFailedToReceiveAdInterstitial (string err) 
	{
		if(_debug)Debug.Log(GetType() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
    }
	
    /// <summary>
    /// Called when an interstitial is displayed.
    /// </summary>
	private void OnPresentScreenInterstitial () 
	{
		// The daily Interstitial count in MenuMain is not updated here; only the AdBuddiz show
		// event changes it.
		if(_debug)Debug.Log(GetType() + " - OnPresentScreenInterstitial() Fired.");
    }

    /// <summary>
    /// Called when an interstitial is closed.
    /// </summary>
	private void OnDismissScreenInterstitial () 
	{
		if(_debug)Debug.Log(GetType() + " - OnDismissScreenInterstitial() Fired.");
    }

    /// <summary>
    /// Called when the user clicks on the ad, where an external app will be launched (Google Play, Web Browser, etc).
    /// </summary>
	private void OnLeaveApplicationInterstitial () 
	{
		if(_debug)Debug.Log(GetType() + " - OnLeaveApplicationInterstitial() Fired.");
    }

    // Event: AdShown
    /// <summary>
    /// The Ad shown event.
    /// </summary>
	private void OnAdShown () 
	{
		if(_debug)Debug.Log(GetType() + " - OnAdShown() Fired.");
	}
	
    /// <summary>
    /// The Ad hidden event.
    /// </summary>
	private void OnAdHidden () 
	{
		if(_debug)Debug.Log(GetType() + " - OnAdHidden() Fired.");
	}
	
    /// <summary>
    /// The Video ad finished event.
    /// </summary>
	private void OnVideoAdFinished () 
	{
		if(_debug)Debug.Log(GetType() + " - OnVideoAdFinished() Fired.");
	}

}
