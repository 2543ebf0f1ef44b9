// Stand-ins for the three ad services' SDKs (Unity Ads, Chartboost, AppLovin): no network and no
// ad. Each show prints one line naming the network and what it showed, or why not.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Finished }

	public class ShowOptions
	{
		public bool pause;
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static string gameId;
		public static bool isSupported => true;
		public static bool allowPrecache;

		/// <summary>
		/// testMode is ignored and only the id is kept, unlike the real SDK, which serves test ads
		/// in test mode.
		/// </summary>
		public static void Initialize(string appId, bool testMode) => gameId = appId;

		public static void Show(string zoneId, ShowOptions options)
		{
			bool ready = !string.IsNullOrEmpty(gameId);
			Debug.Log(ready ? "Unity Ads: showed " + (zoneId ?? "the default placement") + " for game " + gameId : "Unity Ads: not initialized");
			options.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public static readonly CBLocation Default = new CBLocation("Default");
		public override string ToString() => name;
	}

	public static class Chartboost
	{
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static void cacheInterstitial(CBLocation location) => cached.Add(location);

		public static void showInterstitial(CBLocation location) =>
			Debug.Log(cached.Remove(location) ? "Chartboost: showed the interstitial cached for " + location : "Chartboost: nothing cached for " + location);
	}
}

public static class AppLovin
{
	static bool ready;

	public static void InitializeSdk() => ready = true;

	public static void ShowInterstitial() => Debug.Log(ready ? "AppLovin: showed an interstitial" : "AppLovin: not initialized");
}
