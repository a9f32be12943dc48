/*
 * Base panel class storing an animating flag; every SetIsAnimating call triggers SceneManager's
 * animating check.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    private bool isAnimating = false;

    public bool GetIsAnimating()
    {
        return isAnimating;
    }

    public void SetIsAnimating(bool isAnimating)
    {
        this.isAnimating = isAnimating;

        SceneManager.instance.ControllerGameObjectsAnimatingCheck();
    }
}
