/*
 * Sets up one chapter button in the chapter menu. An unlocked chapter shows its progress and opens
 * its themes when clicked. A locked chapter shows a lock image and asks the chapters controller to
 * show how many solved themes it needs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterButton : MonoBehaviour {

	public GameObject chapterTitle, progressText, progressFill, lockImage;
	int id;
	int requiredSolvedThemes;

	public void SetButton (int id, int solvedThemes, int requiredSolvedThemes) {
		this.id = id;
		this.requiredSolvedThemes = requiredSolvedThemes;

		// The title is the one-based id padded to two digits, so id 0 gives "01" and id 9 gives
		// "10".
		string title = (id + 1) + "";
		if (id < 9) {
			title = "0" + title;
		}

		chapterTitle.GetComponent<Text> ().text = "PAKET - " + title;
		// A requirement of zero means the chapter is unlocked.
		if (requiredSolvedThemes == 0) {
			lockImage.SetActive (false);
			progressText.SetActive (true);
			progressFill.SetActive (true);
			// Each solved theme counts as 10 percent, so 4 solved themes give "40%" and a fill
			// width of 0.4.
			progressText.GetComponent<Text> ().text = (solvedThemes * 10) + "%";
			progressFill.GetComponent<RectTransform> ().anchorMax = new Vector2 (solvedThemes * 0.1f, 1);
			GetComponent<Button> ().onClick.AddListener (() => {
				// The themes list is filled for this chapter before the chapters scene starts
				// hiding.
				SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_THEMES).GetComponent<MainThemesController>().SetThemesContent(id);
				SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_CHAPTERS).GetComponent<MainChaptersController>().StartHidingSceneUp();
			});
		} else {
			lockImage.SetActive (true);
			progressText.SetActive (false);
			progressFill.SetActive (false);
			GetComponent<Button> ().onClick.AddListener (() => SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_CHAPTERS).GetComponent<MainChaptersController>().StartShowingLocked(requiredSolvedThemes));
		}
	}

}
