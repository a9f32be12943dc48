/*
 * Builds and animates the screen that lists the ten themes of one chapter. SetThemesContent clears
 * the scroll content, sizes it to the canvas width and fills it with ten ThemeButton instances,
 * each given its global theme number, title and solved/total question counts. Showing and hiding
 * come in Up and Down pairs that set the Animator DIRECTION to 1 or 3. When an Up hide finishes,
 * the game screen opens; when a Down hide finishes, the chapters screen is rebuilt and shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainThemesController : Controller 
{
	public GameObject themesContent;
	public GameObject themeButtonPrefab;

	private int selectedChapter;

	private List<int> themesProgress;

	private const int THEMES_PER_CHAPTER = 10;

	private void Awake()
	{
		PrepareScene();
	}

	private void PrepareScene()
	{
		SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.MAIN_THEMES, this);

		gameObject.SetActive(false);
	}

	public void SetThemesContent()
	{
		SetThemesContent(selectedChapter);
	}

	public void SetThemesContent(int chapter)
	{
		selectedChapter = chapter;

		// Destroy is deferred to the end of the frame, so the old buttons still sit under the
		// content while the new ones are added.
		foreach(Transform child in themesContent.transform)
		{
			GameObject.Destroy(child.gameObject);
		}

		float canvasWidth = SceneManager.instance.canvas.GetComponent<RectTransform>().rect.width;
		// Every size comes from b, a tenth of the canvas width: buttons are 8b wide and 1.5b tall
		// with b/2 gaps. For a width of 1080, b is 108, each button is 864 by 162, and the content
		// is 10 * 162 + 11 * 54 = 2214 tall.
		float buttonSize = canvasWidth / 10.0f;
		float buttonPositionX = 8.0f * buttonSize;
		float buttonSizeY = 1.5f * buttonSize;
		float contentHeight = THEMES_PER_CHAPTER * buttonSizeY + (THEMES_PER_CHAPTER + 1) * buttonSize / 2;

		//Set theme button content panel height
		themesContent.GetComponent<RectTransform>().sizeDelta = new Vector2(canvasWidth, contentHeight);

		// The prefab is sized before the loop so every clone copies that size.
		themeButtonPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(buttonPositionX, buttonSizeY);

		GameObject button;

		for(int i = 0; i < THEMES_PER_CHAPTER; ++i)
		{
			button = GameObject.Instantiate(themeButtonPrefab, themesContent.transform) as GameObject;

			// Setting x to b leaves a margin of b on both sides. The y position moves downward, so
			// for b = 108 button 0 sits at -54 and button 1 at -(108 + 162) = -270.
			button.GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonSize, -( (i + 1) * buttonSize / 2 + i * buttonSizeY));

			// Theme numbers are global across chapters: chapter 2 gives themes 20 to 29.
			int themeNumber = selectedChapter * THEMES_PER_CHAPTER + i;

			string title = XmlController.GetThemeTitle(themeNumber);

			int questionsSolved = 0;

			// A theme with no entry in solvedQuestions counts as 0 solved.
			if(CloudVariables.solvedQuestions.ContainsKey(themeNumber))
			{
				questionsSolved = CloudVariables.solvedQuestions[themeNumber].Count;
			}

			int questionsTotal = XmlController.CountTotalQuestions(themeNumber);

			button.GetComponent<ThemeButton>().SetButton(themeNumber, title, questionsSolved, questionsTotal);
		}
	}

	public void StartShowingSceneUp()
	{
		gameObject.SetActive(true);
		
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, true);
		GetComponent<Animator>().SetInteger(SceneManager.instance.DIRECTION, 1);
		
		SetIsAnimating(true);
	}

	public void StartHidingSceneUp()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_HIDING, true);
		GetComponent<Animator>().SetInteger(SceneManager.instance.DIRECTION, 1);
		
		SetIsAnimating(true);
	}

	public void StartShowingSceneDown()
	{
		gameObject.SetActive(true);
		
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, true);
		GetComponent<Animator>().SetInteger(SceneManager.instance.DIRECTION, 3);
		
		SetIsAnimating(true);
	}
	
	public void StartHidingSceneDown()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_HIDING, true);
		GetComponent<Animator>().SetInteger(SceneManager.instance.DIRECTION, 3);
		
		SetIsAnimating(true);
	}
	
	public void ShowSceneUpFinished()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, false);
		
		SetIsAnimating(false);
	}
	
	public void HideSceneUpFinished()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_HIDING, false);
		
		gameObject.SetActive(false);
		
		SetIsAnimating(false);	

		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME).GetComponent<GameController>().StartShowingScene();
	}

	public void ShowSceneDownFinished()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, false);
		
		SetIsAnimating(false);
	}
	
	public void HideSceneDownFinished()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_HIDING, false);
		
		gameObject.SetActive(false);
		
		SetIsAnimating(false);		

		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_CHAPTERS).GetComponent<MainChaptersController>().SetChaptersContent();
		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_CHAPTERS).GetComponent<MainChaptersController>().StartShowingSceneDown();
	}
}
