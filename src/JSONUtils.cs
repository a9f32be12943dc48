using System.Collections.Generic;
using Boomlagoon.JSON;

public class JSONUtils
{
	/// <summary>
	/// Adds the numbers under key as an array of strings, which the loader reads back with Int32.Parse.
	/// </summary>
	public static void AddCollectionToJSONString(List<int> collection, string key, JSONObject jObject)
	{
		// Values become strings, e.g. [3, 7] is stored as ["3","7"].
		JSONArray jArray = new JSONArray();

		foreach (int value in collection)
		{
			jArray.Add(value.ToString());
		}

		jObject.Add(key, jArray);
	}
}
