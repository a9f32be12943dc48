/*
 * Fades images and moves anchors, with Lerp variants that set a value a fraction t of the way
 * between two ends.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers for fading images and moving anchors.
/// </summary>
public static class UIUtils
{
	/// <summary>
	/// Color is a struct, so the changed copy must be written back to the Image.
	/// </summary>
	public static void SetImageAlpha(GameObject obj, float alpha)
	{
		Color color = obj.GetComponent<Image>().color;
		color.a = alpha;
		obj.GetComponent<Image>().color = color;
	}

	/// <summary>
	/// Mathf.Lerp clamps t to 0..1; from 1 to 0 at t 0.25 gives 0.75.
	/// </summary>
	public static void SetImageAlphaLerp(GameObject obj, float from, float to, float t)
	{
		SetImageAlpha(obj, Mathf.Lerp(from, to, t));
	}

	public static void SetObjectAnchors(GameObject obj, float minX, float minY, float maxX, float maxY)
	{
		obj.GetComponent<RectTransform>().anchorMin = new Vector2(minX, minY);
		obj.GetComponent<RectTransform>().anchorMax = new Vector2(maxX, maxY);
	}

	/// <summary>
	/// X anchors stay fixed; only the two Y anchors are lerped.
	/// </summary>
	public static void SetObjectAnchorsLerpY(GameObject obj, float minX, float minYFrom, float minYTo, float maxX, float maxYFrom, float maxYTo, float t)
	{
		SetObjectAnchors(obj, minX, Mathf.Lerp(minYFrom, minYTo, t), maxX, Mathf.Lerp(maxYFrom, maxYTo, t));
	}
}
