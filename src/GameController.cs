/*
 * Runs one theme's questions. SetGameContent loads the theme's description and questions, then
 * keeps the indices of those missing from the saved solved set, and the header shows solved over
 * total. Each next question is drawn at random from those indices and handed to the letters panel;
 * once none remain, the words list or the end-of-theme flow takes over. Hint lookups and saves
 * turn a sorted index into the question's stored id for CloudVariables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : Controller
{
    public GameObject gameThemeText;

    public int theme;
    private string description;
    public List<Question> questions;
    /// <summary>
    /// Holds positions in questions, not question ids; the same index goes to the letters and hints
    /// panels and becomes an id only when saving.
    /// </summary>
    public List<int> unsolvedQuestionSortedIds;

    void Awake()
    {
        PrepareScene();
    }

    private void PrepareScene()
    {
        questions = new List<Question>();
        unsolvedQuestionSortedIds = new List<int>();

        SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.GAME, this);

        gameObject.SetActive(false);
    }

    public void SetGameContent(int theme)
    {
        this.theme = theme;
        description = XmlController.RetrieveDescription(theme);
        questions.Clear();
        unsolvedQuestionSortedIds.Clear();
        questions = XmlController.RetrieveQuestions(theme);
        // A theme with no saved entry counts every question as unsolved; otherwise a question is
        // unsolved when its id is absent from that theme's solved collection. Example: 10
        // questions with ids of 2 solved leaves 8 indices and a header of 2/10.
        for (int i = 0; i < questions.Count; i++)
        {
            if (!CloudVariables.solvedQuestions.ContainsKey(theme))
            {
                unsolvedQuestionSortedIds.Add(i);
            }
            else if (!CloudVariables.solvedQuestions[theme].Contains(questions[i].id))
            {
                unsolvedQuestionSortedIds.Add(i);
            }
        }
        gameThemeText.GetComponent<Text>().text = description + "\n" + (questions.Count - unsolvedQuestionSortedIds.Count) + "/" + questions.Count;
    }

    public void RemoveUnsolvedQuestion(int questionSortedId)
    {
        // Removing an index not in the list does nothing, so the solved count rises only for a
        // still-unsolved question.
        unsolvedQuestionSortedIds.Remove(questionSortedId);
        gameThemeText.GetComponent<Text>().text = description + "\n" + (questions.Count - unsolvedQuestionSortedIds.Count) + "/" + questions.Count;
    }

    public void DecidePanelToBeShown()
    {
        if (unsolvedQuestionSortedIds.Count == 0)
        {
            SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_WORDS_LIST).GetComponent<GameWordsListController>().StartShowingScene();
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so with 3 unsolved the position is 0,
            // 1 or 2.
            int arrayPosition = UnityEngine.Random.Range(0, unsolvedQuestionSortedIds.Count);
            int questionSortedId = unsolvedQuestionSortedIds[arrayPosition];

            SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_LETTERS).GetComponent<GameLettersController>().SetLettersContent(questionSortedId, questions[questionSortedId].answer);
            SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_LETTERS).GetComponent<GameLettersController>().StartShowingSceneRight();
        }
    }

    public void TryShowingGameLettersPanel()
    {
        if (unsolvedQuestionSortedIds.Count == 0)
        {
            StartHidingScene();
        }
        else
        {
            SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_LETTERS).GetComponent<GameLettersController>().StartShowingSceneLeft();
        }
    }

    /// <summary>
    /// Runs after the correct panel finishes; with nothing left it slides the letters panel out and
    /// reports the leaderboard and achievement, otherwise it loads another random question into the
    /// letters panel.
    /// </summary>
    public void RandomizeNextQuestion()
    {
        if (unsolvedQuestionSortedIds.Count == 0)
        {
            SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_LETTERS).GetComponent<GameLettersController>().StartHidingSceneLeft();

            SceneManager.instance.servicesManager.GetComponent<GameServicesManager>().ReportTopThemesLeaderboard();
            SceneManager.instance.servicesManager.GetComponent<GameServicesManager>().ReportCompletedThemesAchievement();
        }
        else
        {
            int arrayPosition = UnityEngine.Random.Range(0, unsolvedQuestionSortedIds.Count);
            int questionSortedId = unsolvedQuestionSortedIds[arrayPosition];

            SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_LETTERS).GetComponent<GameLettersController>().SetLettersContent(questionSortedId, questions[questionSortedId].answer);
            SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_LETTERS).GetComponent<GameLettersController>().StartShowingLetters();
        }
    }

    public List<int> GetHintsUsed(int questionSortedId)
    {
        return CloudVariables.GetHintsUsed(theme, questions[questionSortedId].id);
    }

    public void SaveNewSolvedQuestion(int questionSortedId)
    {
        CloudVariables.SaveNewSolvedQuestion(theme, questions[questionSortedId].id);
    }

    public void StartShowingScene()
    {
        gameObject.SetActive(true);

        ShowSceneFinished();
    }

    public void StartHidingScene()
    {
        // Deactivates at once and calls HideSceneFinished directly, so this panel has no hide
        // animation.
        gameObject.SetActive(false);

        SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_THEMES).GetComponent<MainThemesController>().SetThemesContent();
        HideSceneFinished();
    }

    public void ShowSceneFinished()
    {
        DecidePanelToBeShown();
    }

    public void HideSceneFinished()
    {
        // An ad is shown only when the exit did not come from the hardware back button; the flag
        // is then reset for the next exit.
        if (!TopBarController.isHardwareBackButtonClicked)
        {
            SceneManager.instance.servicesManager.GetComponent<SimpleAds>().ShowAds();
        }

        TopBarController.isHardwareBackButtonClicked = false;

        SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.MAIN_THEMES).GetComponent<MainThemesController>().StartShowingSceneDown();

        gameObject.SetActive(false);
    }
}
