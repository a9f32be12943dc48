/*
 * Builds and runs the letter-tile puzzle for one answer. The answer is split on '*' into rows;
 * each uppercase letter or digit gets an invisible placeholder and a draggable tile, and every
 * other character gets a fixed box. SetLettersContent must run first, because it fills the tile
 * list and simplifiedAnswerSb that RandomizeLetters, CheckAnswer and the hints panel all read.
 * Shuffling reorders the tile list and each tile's currentPosition together, and
 * CheckCorrectAnswer takes that list order as the player's arrangement. A correct answer is saved
 * and advances a five-step progress bar. Show and hide methods set Animator flags that the
 * matching Finished methods clear, and several Finished methods hand control to another
 * controller.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;

public class GameLettersController : Controller {

	/// <summary>
	/// Parents for the generated objects. SetLettersContent destroys their children on every call
	/// and resizes lettersArea to fit the rows.
	/// </summary>
	public GameObject lettersArea, letterPlaceholders, letterBoxes, otherLetterBoxes;
	public GameObject hintsText;
	/// <summary>
	/// Needs at least five entries, because CheckCorrectAnswer animates index 4 on every fifth
	/// solve.
	/// </summary>
	public GameObject[] progressBars;
	public GameObject letterBoxPrefab, otherLetterBoxPrefab;

	/// <summary>
	/// Both lists are cleared and refilled by SetLettersContent. Placeholders stay in answer order,
	/// while letterBoxesList is reordered by RandomizeLetters so that a tile's index equals its
	/// currentPosition.
	/// </summary>
	public List<GameObject> letterPlaceholdersList;
	public List<GameObject> letterBoxesList;

	private int questionSortedId;
	private string answer; //Untuk lihat jawaban
	private string[] answerParts; //Untuk lihat jawaban, jawaban yang ada * nya disisih per bagian
	/// <summary>
	/// Holds only the tile characters of all rows joined together, so "NEW*YORK" becomes "NEWYORK".
	/// </summary>
	private StringBuilder simplifiedAnswerSb; //Untuk cek jawaban
	/// <summary>
	/// Counts shuffles since the last skip; nothing else shown here resets it.
	/// </summary>
	private int shuffleCount;
	/// <summary>
	/// spaceBetweenBoxes is the layout unit: a box is four units wide and the gap between boxes is
	/// one unit. maxBoxSize caps the box.
	/// </summary>
	private float spaceBetweenBoxes = 25f, maxBoxSize = 100f;
	public float boxSize = 100f;

    /// <summary>
    /// Animator bool names for the letters-only show and hide animations.
    /// </summary>
    private string IS_SHOWING_LETTERS = "isShowingLetters", IS_HIDING_LETTERS = "isHidingLetters";

	void Awake () {
		PrepareScene ();
	}

	/// <summary>
	/// Registers this controller with SceneManager before hiding itself, so other controllers can
	/// still look it up while the panel is inactive.
	/// </summary>
	private void PrepareScene () {
		letterPlaceholdersList = new List<GameObject> ();
		letterBoxesList = new List<GameObject> ();
		SceneManager.instance.SetControllerGameObject (ControllerIDs.ID.GAME_LETTERS, this);
		gameObject.SetActive (false);
	}

	public void WordsListButtonClicked () {
        StartHidingSceneRight();
    }

    public void HintsButtonClicked () {
		// Passes the builder itself rather than a string.
		SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME_HINTS).GetComponent <GameHintsController> ().StartShowingScene (questionSortedId, simplifiedAnswerSb);
	}

	public void ShuffleButtonClicked () {
		RandomizeLetters ();
		shuffleCount += 1;
		// Once the count reaches five, the achievement is reported again on every later shuffle
		// until a skip resets the count.
		if (shuffleCount >= 5) {
			SceneManager.instance.servicesManager.GetComponent <GameServicesManager> ().ReportLettersShuffleAchievement ();
		}
	}

	public void SkipButtonClicked () {
		// When the hide animation ends, HideLettersFinished asks GameController for the next
		// question.
		StartHidingLetters ();
		SceneManager.instance.servicesManager.GetComponent <GameServicesManager> ().combo = 0;
		shuffleCount = 0;
	}

	public void SetLettersContent (int questionId, string answer) {
		questionSortedId = questionId;
		this.answer = answer;
		// "NEW*YORK" gives the rows "NEW" and "YORK", so maxLength becomes 4.
		answerParts = answer.Split ('*');
		int maxLength = answerParts[0].Length;
		if (answerParts.Length > 1) {
			for (int i = 1; i < answerParts.Length; i++) {
				if (answerParts [i].Length > maxLength) {
					maxLength = answerParts [i].Length;
				}
			}
		}

		/// Reset LettersArea
		letterPlaceholdersList.Clear ();
		letterBoxesList.Clear ();
		foreach (Transform child in letterPlaceholders.transform) {
			GameObject.Destroy (child.gameObject);
		}
		foreach (Transform child in letterBoxes.transform) {
			GameObject.Destroy (child.gameObject);
		}
		foreach (Transform child in otherLetterBoxes.transform) {
			GameObject.Destroy (child.gameObject);
		}

		// The widest row needs maxLength*5+1 units. For example, a 1080-wide canvas with maxLength
		// 4 gives 1080/21 ≈ 51.4; the box would be ≈205.7, so it is capped at 100 and the unit
		// becomes 25. With maxLength 12, the unit is ≈17.7 and the box ≈70.8, under the cap.
		spaceBetweenBoxes = (SceneManager.instance.canvas.GetComponent <RectTransform> ().rect.width) / (maxLength * 5f + 1f);
		boxSize = spaceBetweenBoxes * 4f;
		if (boxSize > maxBoxSize) {
			boxSize = maxBoxSize;
			spaceBetweenBoxes = boxSize / 4f;
		}
		// Each row takes five units of height plus one unit of margin, so two rows with a unit of
		// 25 give a height of 275.
		lettersArea.GetComponent <RectTransform> ().sizeDelta = new Vector2 (0f, ((float)answerParts.Length * 5f + 1f) * spaceBetweenBoxes);

		int letterCount = 0;
		simplifiedAnswerSb = new StringBuilder ();

		for (int j = 0; j < answerParts.Length; j++) {
			// Centres each row on this panel's own width, while the unit above was derived from
			// the canvas width.
			float startX = (gameObject.GetComponent <RectTransform> ().rect.width - ((((float)answerParts [j].Length * 5f) + 1f) * spaceBetweenBoxes)) / 2f; //Titik awal X di kiri
			// Rows are placed from the bottom up, so row 0 is highest. With two rows and a unit of
			// 25, row 0 sits at y 200 and row 1 at y 75.
			float startY = (3f + ((answerParts.Length - 1 - j) * 5f)) * spaceBetweenBoxes;
            StringBuilder progAnswerSb = new StringBuilder(answerParts[j]);
            for (int i = 0; i < answerParts [j].Length; i++) {
				// Only 'A'–'Z' and '0'–'9' become tiles, so lowercase letters take the fixed-box
				// branch.
				if ((char.Parse (progAnswerSb.ToString (i, 1)) >= 'A' && char.Parse (progAnswerSb.ToString (i, 1)) <= 'Z') || (char.Parse (progAnswerSb.ToString (i, 1)) >= '0' && char.Parse (progAnswerSb.ToString (i, 1)) <= '9')) {
					/// Jika karakter berupa huruf atau angka maka akan ditambahkan sebuah placeholder untuk kotak huruf atau angka tersebut sekaligus kotak hurufnya
					/// Jika karakter simbol, spasi, atau bukan angka/huruf maka tidak akan ditambahkan placeholder maupun kotak hurufnya
					GameObject placeholder = new GameObject ("Placeholder");
					placeholder.AddComponent <RectTransform> ();
					placeholder.transform.SetParent (letterPlaceholders.transform);
					placeholder.GetComponent <RectTransform> ().sizeDelta = new Vector2 (boxSize, boxSize);
					// The box at index i is placed at x = startX + (5i+3) units. The anchors and
					// pivot are set to zero, so positions count from the bottom-left corner.
					placeholder.GetComponent <RectTransform> ().anchoredPosition = new Vector2 (startX + ((((float)i * 5f) + 3f) * spaceBetweenBoxes), startY);
					placeholder.GetComponent <RectTransform> ().anchorMin = Vector2.zero;
					placeholder.GetComponent <RectTransform> ().anchorMax = Vector2.zero;
					placeholder.GetComponent <RectTransform> ().pivot = Vector2.zero;
					placeholder.GetComponent <RectTransform> ().localScale = Vector3.one;

					letterPlaceholdersList.Add (placeholder);

					GameObject letterBox = Instantiate (letterBoxPrefab);
					letterBox.transform.SetParent (letterBoxes.transform);
					letterBox.GetComponent <RectTransform> ().sizeDelta = new Vector2 (boxSize, boxSize);
					// Each tile starts exactly on its own placeholder.
					letterBox.GetComponent <RectTransform> ().anchoredPosition = placeholder.GetComponent <RectTransform> ().anchoredPosition;
					letterBox.GetComponent <RectTransform> ().localScale = Vector3.one;
					letterBox.transform.GetChild(0).gameObject.GetComponent <Text> ().text = progAnswerSb.ToString (i, 1);
					letterBox.GetComponent <LetterDraggableBox> ().gameLettersPanel = gameObject;
					// At this point currentPosition is the tile's index in both letterBoxesList
					// and simplifiedAnswerSb, counted across all rows.
					letterBox.GetComponent <LetterDraggableBox> ().currentPosition = letterCount;
					letterBoxesList.Add (letterBox);

					simplifiedAnswerSb.Append (progAnswerSb.ToString (i, 1));
					letterCount++;
				} else {
					// Fixed boxes are kept in no list; they only go away at the next reset.
					GameObject otherChar = Instantiate (otherLetterBoxPrefab);
					otherChar.transform.SetParent (otherLetterBoxes.transform);
					otherChar.GetComponent <RectTransform> ().sizeDelta = new Vector2 (boxSize, boxSize);
					otherChar.GetComponent <RectTransform> ().anchoredPosition = new Vector2 (startX + (((float)i * 5f) + 3f) * spaceBetweenBoxes, startY);
					otherChar.GetComponent <RectTransform> ().localScale = Vector3.one;
					otherChar.transform.GetChild(0).gameObject.GetComponent <Text> ().text = progAnswerSb.ToString (i, 1);
				}
			}
		}

		// Both calls need the finished simplifiedAnswerSb and tile list, so they must follow the
		// layout loop.
		SetHintLetters ();
		RandomizeLetters ();

		// For example, 7 solved questions give 2, so bars 0 and 1 are lit and the rest are dimmed.
		int solvedQuestions = CloudVariables.CountSolvedQuestions () % 5;
		for (int i = 0; i < progressBars.Length; i++) {
			if (i < solvedQuestions) {
				progressBars [i].GetComponent <GameProgressBar> ().ActivateBar ();
			} else {	
				progressBars [i].GetComponent <GameProgressBar> ().DeactivateBar ();
			}
		}
	}

	public void SetHintLetters () {
		StringBuilder answerSb = new StringBuilder ("Petunjuk : ");
		// A null result hides the hint line; otherwise the list holds the tile indices to reveal.
		List<int> letterHints = SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME).GetComponent <GameController> ().GetHintsUsed (questionSortedId);
		if (letterHints == null) {
			hintsText.SetActive (false);
		} else {
			int letterCount = 0;
			hintsText.SetActive (true);
			// Walks the full answer, including '*'. letterCount advances only on 'A'–'Z', so
			// digits do not move the hint index and are printed as they are.
			for (int i = 0; i < answer.Length; i++) {
				if (char.Parse (answer[i].ToString ()) >= 'A') {
					if (char.Parse (answer[i].ToString ()) <= 'Z') {
						if (letterHints.Contains (letterCount)) {
							answerSb.Append (answer[i].ToString ());
						} else {
							answerSb.Append ("_");
						}
						letterCount++;
						continue;
					}
				}
				// Row breaks and spaces both widen to three spaces in the hint line.
				if (char.Parse (answer [i].ToString ()) == '*' || char.Parse (answer [i].ToString ()) == ' ') {
					answerSb.Append ("   ");
				} else {
					answerSb.Append (answer [i].ToString ());
				}
			}
			hintsText.GetComponent <Text> ().text = answerSb.ToString ();
		}
	}

	private void RandomizeLetters () {
		for (int i = 0; i < letterBoxesList.Count; i++) {
			// The upper bound is exclusive, so rand can be any valid index, including i itself.
			int rand = UnityEngine.Random.Range (0, letterBoxesList.Count);
			GameObject boxTemp = letterBoxesList [i];

			if (i != rand) {
				// Positions are written before the swap, so after it each tile's currentPosition
				// equals its new list index.
				letterBoxesList [i].GetComponent <LetterDraggableBox> ().currentPosition = rand;
				letterBoxesList [rand].GetComponent <LetterDraggableBox> ().currentPosition = i;
				letterBoxesList [i] = letterBoxesList [rand];
				letterBoxesList [rand] = boxTemp;
			}
		}
		// If the shuffle happens to leave the answer solved, shuffle again, unless the answer has
		// fewer than two different letters (no tile, one tile, one repeated letter): every order of
		// its tiles is solved.
		if (CheckAnswer () && simplifiedAnswerSb.ToString ().Distinct ().Count () > 1) {
			RandomizeLetters ();
		}
	}

	/// <summary>
	/// Compares character i of simplifiedAnswerSb with the text of the tile at list index i;
	/// letterCount always equals i. An empty answer returns true.
	/// </summary>
	private bool CheckAnswer () {
		int letterCount = 0;
		for (int i = 0; i < simplifiedAnswerSb.Length; i++) {
			if (!simplifiedAnswerSb.ToString (i, 1).Equals (letterBoxesList [letterCount].transform.GetChild (0).gameObject.GetComponent <Text> ().text)) {
				return false;
			}
			letterCount++;
		}
		return true;
	}
		
	public void CheckCorrectAnswer () {
		if (CheckAnswer ()) {
			// Saving happens before the count below, so that count already includes this question.
			SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME).GetComponent <GameController> ().SaveNewSolvedQuestion (questionSortedId);
			SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME).GetComponent <GameController> ().RemoveUnsolvedQuestion (questionSortedId);

			// If the count reaches 10, it becomes 0: one hint is granted and the last bar (index
			// 4) animates. If it reaches 7, it becomes 2 and bar index 1 animates.
			int solvedQuestions = CloudVariables.CountSolvedQuestions () % 5;
			if (solvedQuestions == 0) {
				CloudVariables.AddHints (1);
				SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.TOP_BAR).GetComponent <TopBarController> ().UpdateTopBarHints ();
				progressBars [4].GetComponent <GameProgressBar> ().StartAnimating ();
				SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME_CORRECT).GetComponent <GameCorrectController> ().StartShowingAllScene ();
			} else {
				progressBars [solvedQuestions - 1].GetComponent <GameProgressBar> ().StartAnimating ();
				SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME_CORRECT).GetComponent <GameCorrectController> ().StartShowingScene ();
			}

			AudioManager.instance.PlaySolvedClip ();
			SceneManager.instance.servicesManager.GetComponent <GameServicesManager> ().ReportTopWordsLeaderboard ();
			SceneManager.instance.servicesManager.GetComponent <GameServicesManager> ().ReportComboAchievement ();
		}
	}

	/// <summary>
	/// The object is activated before the Animator flags are set. DIRECTION 2 is used for the
	/// right-side moves and 0 for the left-side ones.
	/// </summary>
	public void StartShowingSceneRight () {
		gameObject.SetActive (true);
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_SHOWING, true);
		GetComponent <Animator> ().SetInteger (SceneManager.instance.DIRECTION, 2);
		SetIsAnimating(true);
    }

	public void StartHidingSceneRight () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_HIDING, true);
		GetComponent <Animator> ().SetInteger (SceneManager.instance.DIRECTION, 2);
		SetIsAnimating(true);
	}

	public void StartShowingSceneLeft () {
		gameObject.SetActive (true);
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_SHOWING, true);
		GetComponent <Animator> ().SetInteger (SceneManager.instance.DIRECTION, 0);
		SetIsAnimating(true);
	}

	public void StartHidingSceneLeft () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_HIDING, true);
		GetComponent <Animator> ().SetInteger (SceneManager.instance.DIRECTION, 0);
		SetIsAnimating(true);
	}

	public void StartShowingLetters () {
		GetComponent<Animator> ().SetBool (IS_SHOWING_LETTERS, true);
		SetIsAnimating(true);
	}

	public void StartHidingLetters () {
		GetComponent<Animator> ().SetBool (IS_HIDING_LETTERS, true);
		SetIsAnimating(true);
	}

	public void ShowSceneRightFinished () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_SHOWING, false);
		SetIsAnimating(false);
	}

	/// <summary>
	/// Ends the chain started by WordsListButtonClicked: the panel is deactivated and the words
	/// list opens.
	/// </summary>
	public void HideSceneRightFinished () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_HIDING, false);
		gameObject.SetActive (false);
		SetIsAnimating(false);
		SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME_WORDS_LIST).GetComponent <GameWordsListController> ().StartShowingScene ();
	}

	public void ShowSceneLeftFinished () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_SHOWING, false);
		SetIsAnimating(false);
	}

	/// <summary>
	/// The left-side hide ends by asking GameController to hide its own scene.
	/// </summary>
	public void HideSceneLeftFinished () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_HIDING, false);
		gameObject.SetActive (false);
		SetIsAnimating(false);
		SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME).GetComponent <GameController> ().StartHidingScene ();
	}

	public void ShowLettersFinished () {
		GetComponent <Animator> ().SetBool (IS_SHOWING_LETTERS, false);
		SetIsAnimating(false);
	}

	/// <summary>
	/// Ends the chain started by SkipButtonClicked by requesting another question.
	/// </summary>
	public void HideLettersFinished () {
		GetComponent <Animator> ().SetBool (IS_HIDING_LETTERS, false);
		SetIsAnimating(false);
		SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME).GetComponent <GameController> ().RandomizeNextQuestion ();
	}
}
