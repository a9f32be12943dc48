/*
 * Builds the chapter selection list. For each of nine chapters it reads the solved-theme count,
 * sums those counts, and creates a button that receives the chapter's progress and how many more
 * solved themes it needs before it unlocks. Chapter i opens once five times i themes are solved in
 * total, and the locked panel shows that shortfall. Show and hide methods set Animator flags that
 * the matching Finished methods clear. Finishing the upward hide opens the themes scene, and
 * finishing the upward show starts the tutorial when no question is solved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainChaptersController : Controller {

	public GameObject chaptersScrollView, chaptersContent, lockedPanel, lockedText;
	public GameObject chapterButtonPrefab;

	private List <int> chaptersProgress;
	private int solvedThemes;
	/// <summary>
	/// Used by both the count loop and the button loop, while the layout height below writes 9
	/// directly.
	/// </summary>
	private const int CHAPTERS_COUNT = 9;

    private string IS_LOCKED_SHOWING = "isLockedShowing", IS_LOCKED_HIDING = "isLockedHiding";

	void Awake () {
		PrepareScene ();
	}

	private void PrepareScene () {
		chaptersProgress = new List<int> ();
		SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.MAIN_CHAPTERS, this);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Must run before the buttons are built, because CountRequiredSolvedThemes reads the total it
	/// leaves in solvedThemes.
	/// </summary>
	private void CountChaptersProgress () {
		chaptersProgress.Clear ();
		solvedThemes = 0;

		for (int i = 0; i < CHAPTERS_COUNT; i++) {
			chaptersProgress.Add (XmlController.CountSolvedThemes (i));
			solvedThemes += chaptersProgress [i];
		}
	}

	public void SetChaptersContent () {
		//Count progress for each chapter
		CountChaptersProgress ();

		/// Reset Content
		foreach (Transform child in chaptersContent.transform) {
			GameObject.Destroy(child.gameObject);
		}

		//Jumlah bar = 9
		float contentWidth = SceneManager.instance.canvas.GetComponent <RectTransform> ().rect.width;
		// A 1000-wide canvas gives 100-wide side margins, 800×150 buttons and 50-high gaps.
		float spaceLeftRight = contentWidth / 10f;
		float barWidth = 8f * spaceLeftRight;
		float spaceTopBottom = spaceLeftRight / 2f;
		float barHeight = 1.5f * spaceLeftRight;
		// Nine buttons plus ten gaps: 1350 + 500 = 1850 with the sizes above.
		float contentHeight = 9f * barHeight + 10 * spaceTopBottom;

		chaptersContent.GetComponent <RectTransform> ().sizeDelta = new Vector2 (contentWidth, contentHeight);
		chapterButtonPrefab.GetComponent <RectTransform> ().sizeDelta = new Vector2 (barWidth, barHeight);

		for (int i = 0; i < CHAPTERS_COUNT; i++) {
			GameObject chapterButton = Instantiate (chapterButtonPrefab, chaptersContent.transform);
			// Button i sits one gap plus i buttons and i gaps below the top edge.
			chapterButton.GetComponent <RectTransform> ().anchoredPosition = new Vector2 (spaceLeftRight, -((i + 1) * spaceTopBottom + i * barHeight));
			int reqSolvedThemes = CountRequiredSolvedThemes (i);
			chapterButton.GetComponent <ChapterButton> ().SetButton (i, chaptersProgress[i], reqSolvedThemes);
		}
	}

	/// <summary>
	/// Chapter 0 never needs any themes. Chapter 3 needs 15, so with 11 solved this returns 4, and
	/// with 15 or more it returns 0.
	/// </summary>
	private int CountRequiredSolvedThemes (int chapter) {
		if (solvedThemes >= chapter * 5) {
			return 0;
		}
		return (chapter * 5) - solvedThemes;
	}

	public void StartShowingSceneUp () {
		gameObject.SetActive (true);
		// Each show starts with the locked panel hidden, in case it was left open.
		lockedPanel.SetActive (false);
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_SHOWING, true);
		// DIRECTION 1 is used for the upward moves and 3 for the downward ones.
		GetComponent <Animator> ().SetInteger (SceneManager.instance.DIRECTION, 1);
		SetIsAnimating(true);
	}

	public void StartHidingSceneUp () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_HIDING, true);
		GetComponent <Animator> ().SetInteger (SceneManager.instance.DIRECTION, 1);
		SetIsAnimating(true);
	}

	public void StartShowingSceneDown () {
		gameObject.SetActive (true);
		lockedPanel.SetActive (false);
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_SHOWING, true);
		GetComponent <Animator> ().SetInteger (SceneManager.instance.DIRECTION, 3);
		SetIsAnimating(true);
	}

	public void StartHidingSceneDown () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_HIDING, true);
		GetComponent <Animator> ().SetInteger (SceneManager.instance.DIRECTION, 3);
		SetIsAnimating(true);
	}

	/// <summary>
	/// Receives the shortfall from CountRequiredSolvedThemes and writes it into the message before
	/// the animation starts.
	/// </summary>
	public void StartShowingLocked (int requiredSolvedThemes) {
		lockedPanel.SetActive (true);
		lockedText.GetComponent <Text> ().text = "Selesaikan " + requiredSolvedThemes + " tema lagi untuk membuka paket ini";
		GetComponent<Animator> ().SetBool (IS_LOCKED_SHOWING, true);
		SetIsAnimating(true);
	}

	public void StartHidingLocked () {
		GetComponent<Animator> ().SetBool (IS_LOCKED_HIDING, true);
		SetIsAnimating(true);
	}

	public void ShowSceneUpFinished () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_SHOWING, false);
		SetIsAnimating(false);
		// With no solved question at all, the tutorial opens after the list has slid in.
		if (CloudVariables.CountSolvedQuestions () == 0) {
			SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.MAIN_TUTORIAL).GetComponent <MainTutorialController> ().StartShowingScene ();
		}
	}

	public void HideSceneUpFinished () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_HIDING, false);
		gameObject.SetActive (false);
		SetIsAnimating(false);
		// Finishing the upward hide always hands on to the themes scene; the downward hide does
		// not.
		SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.MAIN_THEMES).GetComponent <MainThemesController> ().StartShowingSceneUp ();
	}

	public void ShowSceneDownFinished () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_SHOWING, false);
		SetIsAnimating(false);
	}

	public void HideSceneDownFinished () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_HIDING, false);
		gameObject.SetActive (false);
		SetIsAnimating(false);
	}

	public void ShowLockedFinished () {
		GetComponent <Animator> ().SetBool (IS_LOCKED_SHOWING, false);
		SetIsAnimating(false);
	}

	public void HideLockedFinished () {
		GetComponent <Animator> ().SetBool (IS_LOCKED_HIDING, false);
		// The panel is deactivated only after its hide animation ends.
		lockedPanel.SetActive (false);
		SetIsAnimating(false);
	}
}
