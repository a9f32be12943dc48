/*
 * Shows a Unity Ads ad only when one is ready, ads were not removed by purchase, and more than a
 * minute has passed since the last ad or since Start.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class SimpleAds : MonoBehaviour {
  
  public static DateTime lastAds;
  
  void Start () {
    InitializeAds ();
    lastAds = DateTime.Now;
  }

  private void InitializeAds ()
  {
    Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
  }
  
  public void ShowAds() {
    if (Advertisement.IsReady()) {
	    if (!CloudVariables.adsRemoved) {
    	  if ((DateTime.Now - lastAds).TotalMinutes > 1) {
          Advertisement.Show();
          lastAds = DateTime.Now;
	      }
      }
    }
    else
    {
      // When ads are not ready, this call retries initialization and shows nothing.
      InitializeAds();
    }
  }
}
