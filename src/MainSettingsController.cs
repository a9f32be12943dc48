/*
 * Drives the settings panel by copying the stored sound, music and ad flags into icons, labels,
 * audio volumes and button visibility. Taps go to the flag toggles, to the Social leaderboard and
 * achievement screens, or to the Purchaser on the services object. The controller registers with
 * SceneManager in Awake and starts inactive. The Start methods set an Animator flag and the busy
 * state, and the matching Finished methods clear them; the object is turned off only after hiding.
 * The settings and credits child panels are swapped by activating one and deactivating the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSettingsController : Controller
{
	public GameObject settings;
	public GameObject credits;
	public GameObject soundIcon;
	public GameObject soundText;
	public GameObject musicIcon;
	public GameObject musicText;
	public GameObject removeAdsButton;
	public GameObject restorePurchasesButton;
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;
	public Sprite musicOnSprite;
	public Sprite musicOffSprite;

	private void Awake()
	{
		PrepareScene();
	}

	private void PrepareScene()
	{
		SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.MAIN_SETTINGS, this);

		SetSettingsContent();

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Every flag is read afresh from CloudVariables, so calling this again after a toggle brings
	/// the icons, labels and volumes back in line. Volume is set to either 1 or 0, which mutes the
	/// AudioSource without stopping playback.
	/// </summary>
	public void SetSettingsContent()
	{
		if(CloudVariables.soundOn)
		{
			soundIcon.GetComponent<Image>().sprite = soundOnSprite;
			soundText.GetComponent<Text>().text = "SUARA ON";
			
			AudioManager.instance.soundManager.GetComponent<AudioSource>().volume = 1.0f;
		}
		else
		{
			soundIcon.GetComponent<Image>().sprite = soundOffSprite;
			soundText.GetComponent<Text>().text = "SUARA OFF";
			
			AudioManager.instance.soundManager.GetComponent<AudioSource>().volume = 0.0f;
		}

		if(CloudVariables.musicOn)
		{
			musicIcon.GetComponent<Image>().sprite = musicOnSprite;
			musicText.GetComponent<Text>().text = "MUSIK ON";

			AudioManager.instance.musicManager.GetComponent<AudioSource>().volume = 1.0f;
		}
		else
		{
			musicIcon.GetComponent<Image>().sprite = musicOffSprite;
			musicText.GetComponent<Text>().text = "MUSIK OFF";
			
			AudioManager.instance.musicManager.GetComponent<AudioSource>().volume = 0.0f;
		}

		if(CloudVariables.adsRemoved)
			removeAdsButton.SetActive(false);
		else
			removeAdsButton.SetActive(true);

		// The restore button is hidden on every refresh, whatever the ad state is.
		restorePurchasesButton.SetActive(false);
	}

	public void SoundButtonClicked()
	{
		CloudVariables.UpdateSound();

		SetSettingsContent();
	}

	public void MusicButtonClicked()
	{
		CloudVariables.UpdateMusic();

		SetSettingsContent();
	}

	public void LeaderboardsButtonClicked()
	{
		// When the user is not signed in, a tap only starts authentication; the leaderboard can
		// open on a later tap once the user is signed in.
		if (Social.localUser.authenticated) 
		{
			Debug.Log ("Authenticated");

			Social.ShowLeaderboardUI();
		}
		else
		{
			Debug.Log ("Not Authenticated");
			
			Social.localUser.Authenticate ((bool success) => {});
		}
	}

	public void AchievementsButtonClicked()
	{
		if (Social.localUser.authenticated) 
		{
			Debug.Log ("Authenticated");
			
			Social.ShowAchievementsUI();
		}
		else
		{
			Debug.Log ("Not Authenticated");
			
			Social.localUser.Authenticate ((bool success) => {});
		}
	}

	public void CreditsButtonClicked()
	{
		ShowCredits();
	}

	public void RemoveAdsButtonClicked()
	{
		SceneManager.instance.servicesManager.GetComponent<Purchaser>().BuyRemoveAds();
	}

	public void RestorePurchasesButtonClicked()
	{
		SceneManager.instance.servicesManager.GetComponent<Purchaser>().RestorePurchases();
	}

	public void ShowCredits()
	{
		settings.SetActive(false);
		credits.SetActive(true);
	}

	public void ShowSettings()
	{
		settings.SetActive(true);
		credits.SetActive(false);
	}

	public void StartShowingScene()
	{
		// The object is activated before the Animator flag is set, and the settings panel is reset
		// so that a reopened screen starts on settings rather than on credits.
		gameObject.SetActive(true);
		ShowSettings();
		SetSettingsContent();
		
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, true);
		
		SetIsAnimating(true);
	}

	public void StartHidingScene()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_HIDING, true);
		
		SetIsAnimating(true);
	}

	public void ShowSceneFinished()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, false);
		
		SetIsAnimating(false);
	}

	public void HideSceneFinished()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_HIDING, false);
		
		gameObject.SetActive(false);
		
		SetIsAnimating(false);	
	}
}
