/*
 * Runs the bar across the top of the screen and the back action shared by its back button and the
 * device Escape key. BackButtonClicked checks the screens in a fixed order, closes the first
 * active one, and quits the app when none is active; this order decides which of two stacked
 * screens closes first. UpdateTopBarMenu switches the bar between a title, shown for settings,
 * reward and tutorial, and the three menu buttons shown on other screens. The bar starts just
 * above the canvas and slides into the top 8 percent when shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TopBarController : Controller
{
	public GameObject titleText;
	public GameObject settingsButton;
	public GameObject helpButton;
	public GameObject rewardButton;
	public GameObject rewardWarningImage;
	public GameObject hintsText;

	/// <summary>
	/// This is static, so other code can read it without a reference; it is true when the last
	/// Escape press came while the letters screen was active.
	/// </summary>
	public static bool isHardwareBackButtonClicked;

	private void Awake()
	{
		PrepareScene();

		// Reset on each Awake because a static keeps its value beyond this instance.
		isHardwareBackButtonClicked = false;
	}

	private void Update()
	{
		//Check clicks on the back button
		if (Input.GetKeyUp(KeyCode.Escape) && SceneManager.instance.canvas.GetComponent<CanvasGroup>().blocksRaycasts)
		{
			if(SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_LETTERS).gameObject.activeInHierarchy)
			{
				isHardwareBackButtonClicked = true;
			}
			else
			{
				isHardwareBackButtonClicked = false;
			}

			BackButtonClicked();
		}
	}

	private void PrepareScene()
	{	
		// Y anchors of 1 to 1.08 place the bar fully above the top edge of the canvas until
		// ShowScene slides it in.
		UIUtils.SetObjectAnchors(gameObject, 0f, 1f, 1f, 1.08f);

		SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.TOP_BAR, this);
	}

	public void StartShowingScene()
	{
		StartCoroutine(ShowScene(0.5f));
	}

	public void BackButtonClicked()
	{
		if(SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_TUTORIAL).gameObject.activeInHierarchy)
		{
			SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_TUTORIAL).GetComponent<MainTutorialController>().StartHidingScene();
		}
		else if(SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_SETTINGS).gameObject.activeInHierarchy)
		{
			// On settings, back first returns from credits to the settings panel, and only a
			// second press hides the screen.
			if(SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_SETTINGS).gameObject.GetComponent<MainSettingsController>().credits.activeInHierarchy)
			{
				SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_SETTINGS).gameObject.GetComponent<MainSettingsController>().ShowSettings();
			}
			else
			{
				SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_SETTINGS).GetComponent<MainSettingsController>().StartHidingScene();
			}
		}
		else if (SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_REWARD).gameObject.activeInHierarchy)
		{
			SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_REWARD).GetComponent<MainRewardController>().StartHidingScene();
		}
		else if (SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_CHAPTERS).transform.GetComponent<MainChaptersController>().lockedPanel.activeInHierarchy)
		{
			// The locked panel belongs to the chapters screen, so its own active state is tested
			// rather than the controller's.
			SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_CHAPTERS).GetComponent<MainChaptersController>().StartHidingLocked();
		}
		else if(SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_HINTS).gameObject.activeInHierarchy)
		{
			SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_HINTS).GetComponent<GameHintsController>().StartHidingScene();
		}
		else if(SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_BUY_COINS).gameObject.activeInHierarchy)
		{
			SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_BUY_COINS).GetComponent<GameBuyCoinsController>().StartHidingScene();
		}
		else if(SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_THEMES).gameObject.activeInHierarchy)
		{
			SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_THEMES).GetComponent<MainThemesController>().StartHidingSceneDown();
		}
		else if(SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_LETTERS).gameObject.activeInHierarchy)
		{
			SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_LETTERS).GetComponent<GameLettersController>().StartHidingSceneLeft();

			// Closing the letters screen resets the combo counter, so the combo achievements need
			// a fresh run of calls.
			SceneManager.instance.servicesManager.GetComponent<GameServicesManager>().combo = 0;
		}
		else if(SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_WORDS_LIST).gameObject.activeInHierarchy)
		{
			SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_WORDS_LIST).GetComponent<GameWordsListController>().StartHidingScene();
		}
		else
		{
			// Reached when none of the checked screens is active.
			Application.Quit();
		}
	}

	public void SettingsButtonClicked()
	{
		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_SETTINGS).GetComponent<MainSettingsController>().StartShowingScene();
	}

	public void HelpButtonClicked()
	{
		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_TUTORIAL).GetComponent<MainTutorialController>().StartShowingScene();
	}

	public void RewardButtonClicked()
	{
		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_REWARD).GetComponent<MainRewardController>().StartShowingScene();
	}

	public void UpdateTopBarMenu()
	{
		if (SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_SETTINGS).gameObject.activeInHierarchy)
		{
			ShowTopBarTitleOnly();
			
			titleText.GetComponent<Text>().text = "Pengaturan";
		}
		else if (SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_REWARD).gameObject.activeInHierarchy)
		{
			ShowTopBarTitleOnly();
			
			titleText.GetComponent<Text>().text = "Hadiah";
		}
		else if (SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_TUTORIAL).gameObject.activeInHierarchy)
		{
			ShowTopBarTitleOnly();
			
			titleText.GetComponent<Text>().text = "Cara Bermain";
		}
		else
		{
			ShowTopBarButtons();
		}
	}

	public void UpdateTopBarHints()
	{
		// Concatenating with an empty string turns the hint count into text.
		hintsText.GetComponent<Text>().text = CloudVariables.hints + "";
	}

	private void ShowTopBarTitleOnly()
	{
		titleText.SetActive(true);

		settingsButton.SetActive(false);
		helpButton.SetActive(false);
		rewardButton.SetActive(false);

		rewardWarningImage.SetActive(false);
	}

	private void ShowTopBarButtons()
	{
		titleText.SetActive(false);

		settingsButton.SetActive(true);
		helpButton.SetActive(true);
		rewardButton.SetActive(true);

		// The warning shows when the last reward date is before today: a reward taken yesterday
		// shows it, and one taken today hides it.
		if(CloudVariables.lastReward.Date < System.DateTime.Today)
		{
			rewardWarningImage.SetActive(true);
		}
		else
		{
			rewardWarningImage.SetActive(false);
		}
	}

	private IEnumerator ShowScene(float time)
	{
		// Content is set before the slide so the bar appears already showing the right buttons and
		// hint count.
		UpdateTopBarMenu();
		UpdateTopBarHints();
		
		SetIsAnimating(true);
		
		// Because t advances by deltaTime / time, the slide takes about time seconds, 0.5 here.
		// The final SetObjectAnchors snaps the bar to the exact end position, since t rarely lands
		// exactly on 1.
		for(float t = 0.0f; t < 1.0f; t+= Time.deltaTime/time)
		{
			UIUtils.SetObjectAnchorsLerpY(gameObject, 0f, 1f, 0.92f, 1f, 1.08f, 1f, t);
			yield return null;
		}

		UIUtils.SetObjectAnchors(gameObject, 0f, 0.92f, 1f, 1f);

		SetIsAnimating(false);
	}
}
