/*
 * Manages Unity Ads for the game: ads are initialized once when the component starts, and ShowAd
 * plays one only if it is ready. When an ad finishes, the callback tells the game hints controller
 * that the video was watched.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

	void Start () {
		InitializeAds ();
	}

	void InitializeAds() {
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
	}

	public bool AdAvailabilityCheck() {
		// An empty zone is turned into null before it is passed to IsReady.
		string zone = string.Empty;

		if (zone.Equals (string.Empty)) {
			zone = null;
		}

		return Advertisement.IsReady (zone);
	}

	/// <summary>
	/// An empty zone is turned into null, as in AdAvailabilityCheck. If no ad is ready, nothing is
	/// shown and the callback never runs.
	/// </summary>
	public void ShowAd(string zone = "") {
		if (string.Equals (zone, string.Empty)) {
			zone = null;
		}

		ShowOptions options = new ShowOptions { resultCallback = AdCallbackhandler };

		if (Advertisement.IsReady (zone)) {
			Advertisement.Show (zone, options);
		}
	}

	void AdCallbackhandler(ShowResult result) {
		switch (result) {
		// Only a finished ad notifies the hints controller. A skipped or failed ad is just logged.
		case ShowResult.Finished:
			Debug.Log ("Ad Finished. Rewarding player...");
			SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME_HINTS).GetComponent<GameHintsController> ().WatchVideoCompleted ();
			break;
		case ShowResult.Skipped:
			Debug.Log ("Ad skipped. Son, I am dissapointed in you");
			break;
		case ShowResult.Failed:
			Debug.Log ("I swear this has never happened to me before");
			break;
		}
	}

}
