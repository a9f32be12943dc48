/*
 * Pulses a UI element's scale between about 0.9 and 1.1 at 0.4 per second, so each 0.2 half-swing
 * takes about half a second.
 */
using UnityEngine;


public class ScaleAnimation : MonoBehaviour
{
  private bool isScaleUp = false;
  private float scale = 1.0f;
  private float speed = 0.4f;

  void Update ()
  {
    if (isScaleUp)
    {
      scale += Time.deltaTime * speed;
      if (scale >= 1.1f)
      {
        isScaleUp = false;
      }
    }
    else
    {
      scale -= Time.deltaTime * speed;
      if (scale <= 0.9f)
      {
        isScaleUp = true;
      }
    }

    GetComponent<RectTransform> ().localScale = new Vector3 (scale, scale, 1f);
  }
}
