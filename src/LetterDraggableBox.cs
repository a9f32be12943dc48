/*
 * Lets the player drag a letter box to reorder the letters. GameLettersController's
 * letterBoxesList holds the box order. Each box's currentPosition is the index of the placeholder
 * it rests on, and Update glides every undragged box toward that placeholder. During a drag, the
 * list is reordered as the box passes over other slots. On release, every position is renumbered
 * and the answer is checked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LetterDraggableBox : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public GameObject gameLettersPanel;

	public int currentPosition;
	bool isDragging = false;

	/// <summary>
	/// Moves half the remaining distance each frame, so the glide speed depends on the frame rate.
	/// </summary>
	void Update() {
		if (!isDragging) {
			transform.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.Lerp(transform.gameObject.GetComponent<RectTransform>().anchoredPosition.x, 
				gameLettersPanel.GetComponent<GameLettersController>().letterPlaceholdersList[currentPosition].GetComponent<RectTransform>().anchoredPosition.x, 0.5f), 
				Mathf.Lerp(transform.gameObject.GetComponent<RectTransform>().anchoredPosition.y, 
					gameLettersPanel.GetComponent<GameLettersController>().letterPlaceholdersList[currentPosition].GetComponent<RectTransform>().anchoredPosition.y, 0.5f));
		}
	}

	public void OnBeginDrag(PointerEventData eventData) {
        isDragging = true;
        // Moving the box to the last sibling draws it above the other letters while it is dragged.
        transform.SetAsLastSibling();
        transform.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 1f);
        // Turning off raycasts lets pointer events reach the objects under the dragged box.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
	}

	public void OnDrag(PointerEventData eventData) {
		transform.position = eventData.position;

		for (int i = 0; i < gameLettersPanel.GetComponent<GameLettersController>().letterPlaceholdersList.Count; i++) {
			// A slot counts as hovered when the box is within 0.6 of a box size of it and it is
			// not the box's current slot.
			if ((transform.gameObject.GetComponent<RectTransform>().anchoredPosition - gameLettersPanel.GetComponent<GameLettersController>().letterPlaceholdersList[i].GetComponent<RectTransform>().anchoredPosition).magnitude < 
				gameLettersPanel.GetComponent<GameLettersController>().boxSize * 0.6f && currentPosition != i) {

				// The box is moved to index i in the list. For boxes A B C, dragging A over slot 2
				// gives B C A.
				gameLettersPanel.GetComponent<GameLettersController>().letterBoxesList.Remove (transform.gameObject);
				gameLettersPanel.GetComponent<GameLettersController>().letterBoxesList.Insert (i, transform.gameObject);
				currentPosition = i;
				break;
			}
		}

		// Every other box takes its new list index, so it glides to its new slot. In the B C A
		// example, B becomes 0 and C becomes 1.
		for (int i = 0; i < gameLettersPanel.GetComponent<GameLettersController>().letterBoxesList.Count; i++) {
			if (gameLettersPanel.GetComponent<GameLettersController>().letterBoxesList [i] != transform.gameObject) {
				gameLettersPanel.GetComponent<GameLettersController>().letterBoxesList [i].GetComponent<LetterDraggableBox> ().currentPosition = i;
			}
		}
	}

	public void OnEndDrag(PointerEventData eventData) {
        isDragging = false;

		// The dragged box is renumbered here too, so on release it settles into the slot matching
		// its list index.
		for (int i = 0; i < gameLettersPanel.GetComponent<GameLettersController>().letterBoxesList.Count; i++) {
			gameLettersPanel.GetComponent<GameLettersController>().letterBoxesList[i].GetComponent<LetterDraggableBox> ().currentPosition = i;
		}

		transform.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
		GetComponent<CanvasGroup>().blocksRaycasts = true;
		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_LETTERS).GetComponent<GameLettersController> ().CheckCorrectAnswer ();
	}

}
