/*
 * Shows the correct-answer panel, either alone or with its hint bar, each variant through its own
 * Animator bool. When the animation finishes it clears both bools, hides itself and asks
 * GameController for the next question.
 */
using UnityEngine;

public class GameCorrectController : Controller
{
    public GameObject correctHintBar;

    private string IS_SHOWING_HINTS = "isShowingHints";

    void Awake()
    {
        PrepareScene();
    }

    private void PrepareScene()
    {
        SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.GAME_CORRECT, this);

        gameObject.SetActive(false);
    }

    public void StartShowingScene()
    {
        gameObject.SetActive(true);
        correctHintBar.SetActive(false);

        GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, true);

        SetIsAnimating(true);
    }

    public void StartShowingAllScene()
    {
        gameObject.SetActive(true);
        // The hint bar is enabled here and disabled in StartShowingScene because the same object
        // serves both variants.
        correctHintBar.SetActive(true);

        GetComponent<Animator>().SetBool(IS_SHOWING_HINTS, true);

        SetIsAnimating(true);
    }

    public void ShowSceneFinished()
    {
        GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, false);
        GetComponent<Animator>().SetBool(IS_SHOWING_HINTS, false);

        gameObject.SetActive(false);

        SetIsAnimating(false);

        SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME).GetComponent<GameController>().RandomizeNextQuestion();
    }
}
