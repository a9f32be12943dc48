/*
 * Fills one row of the word list with a zero-padded number and its answer.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordBar : MonoBehaviour {

	public GameObject wordIdText, wordAnswerText;

	public void SetBar(int id, string answer) {
		// The number shown is one-based, so id 0 shows "01" and id 9 shows "10".
		id++;
		string number = id + "";

		if (id < 10) {
			number = "0" + number;
		}
		wordIdText.GetComponent<Text> ().text = number;
		// Asterisks in the answer are displayed as spaces.
		wordAnswerText.GetComponent<Text> ().text = answer.Replace ('*', ' ');
			
	}

}
