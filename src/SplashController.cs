/*
 * Runs the start-up splash. The title fades in over about one second, a loading indicator appears,
 * and the code waits three seconds and then until SceneManager reports a finished load. The title
 * then fades out over half a second. Finally the splash unregisters and destroys itself and hands
 * over to the top bar, the chapters screen and the background music.
 */
using UnityEngine;
using System.Collections;

public class SplashController : Controller
{
	public GameObject titleImage;
	public GameObject loadingLetters;

	private WaitForSeconds waitTime;
	
	private void Awake()
	{
		// Created once here so the coroutine reuses the same wait object.
		waitTime = new WaitForSeconds(3.0f);

		Application.targetFrameRate = 30;

		PrepareScene();
	}

	private void Start()
	{
		StartCoroutine(ShowScene(1f));
	}

	private void PrepareScene()
	{	
		UIUtils.SetImageAlpha(titleImage, 0.0f);

		loadingLetters.SetActive(false);
		
		SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.SPLASH, this);
	}

	private IEnumerator ShowScene(float time)
	{
		for(float t = 0.0f; t < time; t+= Time.deltaTime/time)
		{
			UIUtils.SetImageAlphaLerp(titleImage, 0.0f, 1.0f, t);
			yield return null;
		}

		UIUtils.SetImageAlpha(titleImage, 1.0f);

		loadingLetters.SetActive(true);

		yield return waitTime;
		
		// The conditions are joined with &&, so the loop ends as soon as any one of the four flags
		// is true.
		while(!SceneManager.instance.commonsSceneLoadFinished &&
		      !SceneManager.instance.splashSceneLoadFinished && 
		      !SceneManager.instance.mainSceneLoadFinished &&
		      !SceneManager.instance.gameSceneLoadFinished)
		{
			yield return null;
		}
		
		StartCoroutine(HideScene(0.5f));
	}

	private IEnumerator HideScene(float time)
	{
		loadingLetters.SetActive(false);

		for(float t = 0.0f; t < 1.0f; t+= Time.deltaTime/time)
		{
			UIUtils.SetImageAlphaLerp(titleImage, 1.0f, 0.0f, t);
			yield return null;
		}
		
		UIUtils.SetImageAlpha(titleImage, 0.0f);

		SceneManager.instance.RemoveControllerGameObject(ControllerIDs.ID.SPLASH);

		// Destroy takes effect at the end of the frame, so the calls below still run.
		Destroy(gameObject);

		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.TOP_BAR).GetComponent<TopBarController>().StartShowingScene();
		
		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_CHAPTERS).GetComponent<MainChaptersController>().SetChaptersContent();
		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_CHAPTERS).GetComponent<MainChaptersController>().StartShowingSceneUp();

		AudioManager.instance.PlayBackgroundMusic();
	}
}
