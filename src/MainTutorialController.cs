/*
 * Steps through a three-page tutorial whose current page is held in the Animator's currentState
 * integer. Opening the screen sets the state to 0, and ShowSceneFinished then advances to page 1
 * on its own. Each tap moves to the next page, and a tap on page 3 or on any other value starts
 * hiding; HideSceneFinished then turns the object off.
 */
using UnityEngine;

public class MainTutorialController : Controller 
{
	private const string CURRENT_STATE = "currentState";

	private void Awake()
	{
		PrepareScene();
	}

	private void PrepareScene()
	{
		SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.MAIN_TUTORIAL, this);

		gameObject.SetActive(false);
	}

	public void SetTutorialContent()
	{
		
	}

	public void ButtonClicked()
	{
		switch(GetComponent<Animator>().GetInteger(CURRENT_STATE))
		{
		case 0:
		{
			StartShowingPage1();
			break;
		}
		case 1:
		{
			StartShowingPage2();
			break;
		}
		case 2:
		{
			StartShowingPage3();
			break;
		}
		case 3:
		{
			StartHidingScene();
			break;
		}
		default:
			StartHidingScene();
			break;
		}
	}

	public void StartShowingScene()
	{
		gameObject.SetActive(true);
		
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, true);
		GetComponent<Animator>().SetInteger(CURRENT_STATE, 0);
		
		SetIsAnimating(true);
	}

	public void StartHidingScene()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_HIDING, true);
		
		SetIsAnimating(true);
	}

	public void StartShowingPage1()
	{
		// Each page method raises IS_SHOWING again, which ShowSceneFinished clears, and then sets
		// the page number.
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, true);
		GetComponent<Animator>().SetInteger(CURRENT_STATE, 1);
		
		SetIsAnimating(true);
	}

	public void StartShowingPage2()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, true);
		GetComponent<Animator>().SetInteger(CURRENT_STATE, 2);
		
		SetIsAnimating(true);
	}

	public void StartShowingPage3()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, true);
		GetComponent<Animator>().SetInteger(CURRENT_STATE, 3);
		
		SetIsAnimating(true);
	}
	
	public void ShowSceneFinished()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, false);
		
		SetIsAnimating(false);

		// Only the end of the opening animation (state 0) chains into page 1; when a page
		// animation ends, the state waits for the next tap.
		if(GetComponent<Animator>().GetInteger(CURRENT_STATE) == 0)
		{
			StartShowingPage1();
		}
	}
	
	public void HideSceneFinished()
	{
		GetComponent<Animator>().SetBool(SceneManager.instance.IS_HIDING, false);
		
		gameObject.SetActive(false);
		
		SetIsAnimating(false);	
	}
}
