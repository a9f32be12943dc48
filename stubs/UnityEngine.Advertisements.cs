// Stand-in for the engine's ad service (UnityEngine.Advertisements): ready once initialised;
// showing an ad logs it, counts it and reports it as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// Test hook: how many ads were shown.
		public static int shownCount;

		private static bool initialized;

		public static void Initialize(string gameId)
		{
			Initialize(gameId, false);
		}

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool IsReady()
		{
			return initialized;
		}

		public static bool IsReady(string placementId)
		{
			return initialized;
		}

		public static void Show()
		{
			Show(null, null);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Ad shown: " + (placementId ?? "default placement"));
			shownCount++;
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
