/*
 * Shows a panel reading "+N" for the number of items gained, playing the solved sound as it opens.
 * SetItemsObtainedContent sets the text that StartShowingScene then reveals.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemsObtainedController : Controller {

	public GameObject itemsObtainedText;

	void Awake () {
		PrepareScene ();
	}

	private void PrepareScene () {
		SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.ITEMS_OBTAINED, this);
		gameObject.SetActive (false);
	}

	public void SetItemsObtainedContent (int items) {
		itemsObtainedText.GetComponent <Text> ().text = "+" + items;
	}

	public void StartShowingScene () {
		gameObject.SetActive (true);
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_SHOWING, true);
		SetIsAnimating(true);
		AudioManager.instance.PlaySolvedClip ();
	}

	public void ShowSceneFinished () {
		GetComponent<Animator> ().SetBool (SceneManager.instance.IS_SHOWING, false);
		SetIsAnimating(false);
	}
}
