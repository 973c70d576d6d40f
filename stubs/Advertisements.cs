// Stand-in for Unity Ads: no ad network. Show prints "ad: NAME" and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string gameId, bool testMode) { initialized = true; }

		/// <summary>
		/// True for any placement once Initialize has run, while Unity Ads reports readiness per
		/// placement.
		/// </summary>
		public static bool IsReady(string placementId) { return initialized; }

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("ad: " + placementId);
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
