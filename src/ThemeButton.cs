/*
 * Sets up one theme button. It shows the theme's name and its solved-question progress, and a
 * click opens the game for that theme while the themes scene hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeButton : MonoBehaviour {

	public GameObject themeTitle, progressText, progressFill;
	int id;

	public void SetButton (int id, string theme, int solvedQuestions, int totalQuestions) {
		this.id = id;

		themeTitle.GetComponent<Text> ().text = theme;
		progressText.GetComponent<Text> ().text = solvedQuestions + "/" + totalQuestions;
		// The float cast keeps the fraction. For 3 of 8 solved the fill is 0.375, where integer
		// division would give 0.
		progressFill.GetComponent<RectTransform> ().anchorMax = new Vector2 ((float) solvedQuestions / totalQuestions, 1);

		gameObject.GetComponent<Button> ().onClick.AddListener (() => {
			// The game content is set for this theme id before the themes scene starts hiding.
			SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME).GetComponent<GameController>().SetGameContent(id);
			SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_THEMES).GetComponent<MainThemesController>().StartHidingSceneUp();
		});
	}

}
