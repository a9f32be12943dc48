/*
 * Shows the hints panel for the current question and lets the player reveal a letter, watch a
 * video for a hint or go to the store. Opening it with a sorted question index and the simplified
 * answer stores both for later hint calculations. SetHintsContent chooses between the use-hint
 * button and one of two messages from the hints already used and CloudVariables.hints, and shows
 * the video button only when AdManager reports an ad. Hiding uses isShowingStore to decide whether
 * the buy-coins panel opens once the hide animation finishes.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GameHintsController : Controller
{
    public GameObject useHintButton;
    public GameObject outOfHintsText;
    public GameObject watchVideoButton;

    private bool isShowingStore = false;
    private int questionSortedId;
    /// <summary>
    /// Set only by the two-argument StartShowingScene; the parameterless overload, used when
    /// returning from the store, reuses the last values.
    /// </summary>
    private StringBuilder simplifiedAnswerSb;

    void Awake()
    {
        PrepareScene();
    }

    private void PrepareScene()
    {
        SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.GAME_HINTS, this);

        gameObject.SetActive(false);
    }

    public void SetHintsContent()
    {
        List<int> hintsUsed = SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME).GetComponent<GameController>().GetHintsUsed(questionSortedId);
        // A used-hint count equal to the answer length is treated as every letter revealed; for
        // example, 5 used hints on a 5-letter answer shows the all-shown message even when hints
        // remain.
        if (hintsUsed != null && hintsUsed.Count == simplifiedAnswerSb.Length)
        {
            useHintButton.SetActive(false);
            outOfHintsText.SetActive(true);
            outOfHintsText.GetComponent<Text>().text = "Petunjuk telah ditampilkan semuanya";
        }
        else if (CloudVariables.hints > 0)
        {
            useHintButton.SetActive(true);
            outOfHintsText.SetActive(false);
        }
        else
        {
            useHintButton.SetActive(false);
            outOfHintsText.SetActive(true);
            outOfHintsText.GetComponent<Text>().text = "Petunjuk habis";
        }

        if (SceneManager.instance.servicesManager.GetComponent<AdManager>().AdAvailabilityCheck())
        {
            watchVideoButton.SetActive(true);
        }
        else
        {
            watchVideoButton.SetActive(false);
        }
    }

    public void UseHint()
    {
        List<int> hintsUsed = SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME).GetComponent<GameController>().GetHintsUsed(questionSortedId);
        // Candidates are the answer positions not yet revealed; with a 6-letter answer and
        // positions 1 and 4 used, the list is 0, 2, 3, 5 and one is drawn at random.
        List<int> positionList = new List<int>();
        if (hintsUsed == null)
        {
            for (int i = 0; i < simplifiedAnswerSb.Length; i++)
            {
                positionList.Add(i);
            }
        }
        else
        {
            for (int i = 0; i < simplifiedAnswerSb.Length; i++)
            {
                if (!hintsUsed.Contains(i))
                {
                    positionList.Add(i);
                }
            }
        }

        int arrayPosition = UnityEngine.Random.Range(0, positionList.Count);

        // The chosen position is saved under the theme and the question's stored id, and the
        // letters panel and top bar are refreshed afterwards.
        CloudVariables.AddHintUsed(SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME).GetComponent<GameController>().theme, SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME).GetComponent<GameController>().questions[questionSortedId].id, positionList[arrayPosition]);

        SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_LETTERS).GetComponent<GameLettersController>().SetHintLetters();

        SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.TOP_BAR).GetComponent<TopBarController>().UpdateTopBarHints();

        StartHidingScene();

        SceneManager.instance.servicesManager.GetComponent<GameServicesManager>().ReportHintsUsedAchievement();
    }

    public void WatchVideo()
    {
        SceneManager.instance.servicesManager.GetComponent<AdManager>().ShowAd(string.Empty);
    }

    public void BuyCoins()
    {
        StartHidingSceneAndShowStore();
    }

    public void Close()
    {
        StartHidingScene();
    }

    public void WatchVideoCompleted()
    {
        // Grants one hint, shows it as obtained and re-evaluates the panel so the use-hint button
        // can reappear while the panel stays open.
        CloudVariables.AddHints(1);
        SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.TOP_BAR).GetComponent<TopBarController>().UpdateTopBarHints();
        SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.ITEMS_OBTAINED).GetComponent<ItemsObtainedController>().SetItemsObtainedContent(1);
        SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.ITEMS_OBTAINED).GetComponent<ItemsObtainedController>().StartShowingScene();
        SetHintsContent();
    }

    public void StartShowingScene(int questionSortedId, StringBuilder simplifiedAnswerSb)
    {
        this.questionSortedId = questionSortedId;
        this.simplifiedAnswerSb = simplifiedAnswerSb;

        StartShowingScene();
    }

    public void StartShowingScene()
    {
        gameObject.SetActive(true);

        SetHintsContent();

        GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, true);

        SetIsAnimating(true);
    }

    public void StartHidingScene()
    {
        isShowingStore = false;
        GetComponent<Animator>().SetBool(SceneManager.instance.IS_HIDING, true);

        SetIsAnimating(true);
    }

    public void StartHidingSceneAndShowStore()
    {
        // Kept until HideSceneFinished, which clears it before opening the store; StartHidingScene
        // resets it so a plain close never opens the store.
        isShowingStore = true;
        GetComponent<Animator>().SetBool(SceneManager.instance.IS_HIDING, true);

        SetIsAnimating(true);
    }

    public void ShowSceneFinished()
    {
        GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, false);

        SetIsAnimating(false);
    }

    public void HideSceneFinished()
    {
        GetComponent<Animator>().SetBool(SceneManager.instance.IS_HIDING, false);

        gameObject.SetActive(false);

        SetIsAnimating(false); 

        if(isShowingStore)
        {
            isShowingStore = false;

            SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_BUY_COINS).GetComponent<GameBuyCoinsController>().StartShowingScene();
        }
    }
}
