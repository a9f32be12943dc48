/*
 * Blinks a progress bar by switching its image alpha between full and a quarter. The animation
 * ends on the dimmed state.
 */
using UnityEngine;
using System.Collections;

public class GameProgressBar : MonoBehaviour {

	WaitForSeconds waitTime;

	public void ActivateBar() {
        UIUtils.SetImageAlpha(gameObject, 1f);
	}

	public void DeactivateBar() {
        UIUtils.SetImageAlpha(gameObject, 0.25f);
	}

	public void StartAnimating () {
		StartCoroutine (StartAnimatingCoroutine (0.2f));
	}

	IEnumerator StartAnimatingCoroutine(float time) {
		waitTime = new WaitForSeconds (time);

		for (int i = 0; i < 3; i++) {
			ActivateBar ();
			yield return waitTime;
			DeactivateBar ();
			yield return waitTime;
		}
	}

}
