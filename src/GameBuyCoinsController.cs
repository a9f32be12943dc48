/*
 * Drives the store panel where hint packs are bought. On show it fills the price labels from the
 * Purchaser on the services object, and the three buy methods forward to that Purchaser. A
 * successful purchase refreshes the top bar's hint count and opens the items-obtained panel with
 * the amount granted. Showing and hiding set Animator bools that ShowSceneFinished and
 * HideSceneFinished clear along with the animating flag, and a finished hide reopens the hints
 * panel. Awake registers the panel with SceneManager and deactivates it, so it appears only
 * through StartShowingScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBuyCoinsController : Controller
{
    public GameObject[] costButtons;

    void Awake()
    {
        PrepareScene();
    }

    private void PrepareScene()
    {
        SceneManager.instance.SetControllerGameObject(ControllerIDs.ID.GAME_BUY_COINS, this);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps button index to pack: indices 0, 1 and 2 get the Purchaser's price strings for the
    /// three packs, and any further button gets a fixed label instead of a price.
    /// </summary>
    public void SetStoreButtons()
    {
        for (int i = 0; i < costButtons.Length; i++)
        {
            if (i == 0)
            {
                costButtons[i].GetComponent<Text>().text = SceneManager.instance.servicesManager.GetComponent<Purchaser>().Get30HintsPrice();
            }
            else if (i == 1)
            {
                costButtons[i].GetComponent<Text>().text = SceneManager.instance.servicesManager.GetComponent<Purchaser>().Get100HintsPrice(); ;
            }
            else if (i == 2)
            {
                costButtons[i].GetComponent<Text>().text = SceneManager.instance.servicesManager.GetComponent<Purchaser>().Get300HintsPrice();
            }
            else
            {
                costButtons[i].GetComponent<Text>().text = "Beli";
            }
        }
    }

    public void BuyHints1()
    {
        SceneManager.instance.servicesManager.GetComponent<Purchaser>().Buy30Hints();
    }

    public void BuyHints2()
    {
        SceneManager.instance.servicesManager.GetComponent<Purchaser>().Buy100Hints();
    }

    public void BuyHints3()
    {
        SceneManager.instance.servicesManager.GetComponent<Purchaser>().Buy300Hints();
    }

    /// <summary>
    /// Receives the number of hints granted and passes it to the items-obtained panel; the top bar
    /// is only told to refresh and gets no count from here.
    /// </summary>
    public void BuyHintsSuccessfull(int hints)
    {
        SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.TOP_BAR).GetComponent<TopBarController>().UpdateTopBarHints();
        SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.ITEMS_OBTAINED).GetComponent<ItemsObtainedController>().SetItemsObtainedContent(hints);
        SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.ITEMS_OBTAINED).GetComponent<ItemsObtainedController>().StartShowingScene();
    }

    public void Close()
    {
        StartHidingScene();
    }

    public void StartShowingScene()
    {
        gameObject.SetActive(true);

        SetStoreButtons();

        GetComponent<Animator>().SetBool(SceneManager.instance.IS_SHOWING, true);

        SetIsAnimating(true);
    }

    public void StartHidingScene()
    {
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

        SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_HINTS).GetComponent<GameHintsController>().StartShowingScene();
    }
}
