/*
 * Builds the whole UI at startup and acts as a registry of active controllers. Awake publishes the
 * instance, so other components can reach it through SceneManager.instance. Start loads the XML
 * data and then instantiates four groups of panels under the canvas: splash, game, main and
 * commons. Controllers are added to and removed from a dictionary keyed by ControllerIDs.ID, and
 * every lookup in the game goes through GetControllerGameObject.
 * ControllerGameObjectsAnimatingCheck blocks input on the canvas while any registered controller
 * is animating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour {

	public static SceneManager instance;
	public Canvas canvas;

	public GameObject plainCanvasGameObjectPrefab, splashPanelPrefab, mainChaptersPanelPrefab, mainThemesPanelPrefab, mainSettingsPanelPrefab, mainRewardPanelPrefab, mainTutorialPanelPrefab,
	gamePanelPrefab, gameLettersPanelPrefab, gameWordsListPanelPrefab, gameCorrectPanelPrefab, gameHintsPanelPrefab, gameBuyCoinsPanelPrefab, topBarPanelPrefab, itemsObtainedPanelPrefab, servicesManager;
	/// <summary>
	/// This dictionary is filled only through SetControllerGameObject and emptied through
	/// RemoveControllerGameObject.
	/// </summary>
	Dictionary<ControllerIDs.ID, Controller> activeControllerGameObjects;

	public string IS_SHOWING = "isShowing", IS_HIDING = "isHiding", DIRECTION = "direction";

	public bool splashSceneLoadFinished, mainSceneLoadFinished, gameSceneLoadFinished, commonsSceneLoadFinished;

	void Awake() {
		instance = this;
	}

	void Start() {
		// The dictionary is created before any panel is instantiated, so panels that register
		// while being set up find it ready.
		activeControllerGameObjects = new Dictionary<ControllerIDs.ID, Controller>();
		XmlController.LoadXml ();
		
		splashSceneLoadFinished = false;
		mainSceneLoadFinished = false;
		gameSceneLoadFinished = false;
		commonsSceneLoadFinished = false;

		// Each coroutine does all of its work before its first yield, so all four groups exist
		// when Start returns. Their start order sets their sibling order under the canvas, and the
		// later groups draw on top. This places commons, with the top bar, above the rest.
		StartCoroutine (PrepareSplashScene ());
		StartCoroutine (PrepareGameScene ());
		StartCoroutine (PrepareMainScene ());
		StartCoroutine (PrepareCommonsScene ());
	}

	IEnumerator PrepareSplashScene() {
		GameObject splashScene = (GameObject) Instantiate (plainCanvasGameObjectPrefab);
		splashScene.name = "Splash Scene";
		splashScene.transform.SetParent (canvas.transform, false);

		GameObject splashPanel = (GameObject) Instantiate(splashPanelPrefab);
		splashPanel.transform.SetParent (splashScene.transform, false);
		// The flag is set before the yield, at the same moment the panels have been created.
		splashSceneLoadFinished = true;
		yield return null;
	}

	IEnumerator PrepareMainScene() {
		GameObject mainScene = (GameObject) Instantiate (plainCanvasGameObjectPrefab);
		mainScene.name = "Main Scene";
		mainScene.transform.SetParent (canvas.transform, false);

		Instantiate(mainChaptersPanelPrefab).transform.SetParent(mainScene.transform, false);
		Instantiate(mainThemesPanelPrefab).transform.SetParent(mainScene.transform, false);
		Instantiate(mainSettingsPanelPrefab).transform.SetParent(mainScene.transform, false);
		Instantiate(mainRewardPanelPrefab).transform.SetParent(mainScene.transform, false);
		Instantiate(mainTutorialPanelPrefab).transform.SetParent(mainScene.transform, false);
		mainSceneLoadFinished = true;
		yield return null;
	}

	IEnumerator PrepareGameScene() {
		GameObject gameScene = (GameObject) Instantiate (plainCanvasGameObjectPrefab);
		gameScene.name = "Game Scene";
		gameScene.transform.SetParent (canvas.transform, false);

		Instantiate(gameLettersPanelPrefab).transform.SetParent(gameScene.transform, false);
		Instantiate(gameWordsListPanelPrefab).transform.SetParent(gameScene.transform, false);
		Instantiate(gameCorrectPanelPrefab).transform.SetParent(gameScene.transform, false);
		// Panels are parented in this order, so each later panel draws above the earlier ones in
		// the game group.
		Instantiate(gamePanelPrefab).transform.SetParent(gameScene.transform, false);
		Instantiate(gameHintsPanelPrefab).transform.SetParent(gameScene.transform, false);
		Instantiate(gameBuyCoinsPanelPrefab).transform.SetParent(gameScene.transform, false);
		gameSceneLoadFinished = true;
		yield return null;
	
	}

	IEnumerator PrepareCommonsScene() {
		GameObject commonsScene = (GameObject) Instantiate (plainCanvasGameObjectPrefab);
		commonsScene.name = "Commons Scene";
		commonsScene.transform.SetParent (canvas.transform, false);
		GameObject topBarController = (GameObject)Instantiate (topBarPanelPrefab);
		topBarController.transform.SetParent (commonsScene.transform, false);
		GameObject itemsObtainedController = (GameObject)Instantiate (itemsObtainedPanelPrefab);
		itemsObtainedController.transform.SetParent (commonsScene.transform, false);
		commonsSceneLoadFinished = true;
		yield return null;
	}

    /// <summary>
    /// Returns null for an id that is not registered. Callers that chain GetComponent on the result
    /// need that id to be registered first.
    /// </summary>
    public Controller GetControllerGameObject(ControllerIDs.ID controllerID) {
		if (activeControllerGameObjects.ContainsKey (controllerID)) {
			return activeControllerGameObjects [controllerID];
		} else {
			return null;
		}
    }

	public void SetControllerGameObject(ControllerIDs.ID controllerID, Controller controller) {
		// Dictionary.Add throws if the id is already registered, so a controller must be removed
		// before another one registers under the same id.
		activeControllerGameObjects.Add(controllerID, controller);
	}

	public void RemoveControllerGameObject(ControllerIDs.ID controllerID) {
		activeControllerGameObjects.Remove (controllerID);
	}

	private void DisableCanvas() {
		// This and EnableCanvas need a CanvasGroup on the canvas. With blocksRaycasts off, the
		// whole UI ignores pointer input.
		canvas.GetComponent<CanvasGroup> ().blocksRaycasts = false;
	}

	private void EnableCanvas() {
		canvas.GetComponent<CanvasGroup> ().blocksRaycasts = true;
	}

	public void ControllerGameObjectsAnimatingCheck() {
		foreach (ControllerIDs.ID controllerID in activeControllerGameObjects.Keys) {
			// One animating controller is enough to block input. The method returns early, so the
			// top bar menu is not updated until no controller is animating.
			if (activeControllerGameObjects [controllerID].GetIsAnimating ()) {
				DisableCanvas ();
				return;
			}
		}

		EnableCanvas ();
        // The top bar may not be registered, so its presence is checked before its menu is
        // refreshed.
        if(activeControllerGameObjects.ContainsKey(ControllerIDs.ID.TOP_BAR))
            activeControllerGameObjects[ControllerIDs.ID.TOP_BAR].GetComponent<TopBarController>().UpdateTopBarMenu();
	}

}
