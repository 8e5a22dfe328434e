// Stand-in for the Yomob TGSDK ad SDK: an ad is ready unless a test clears Ready, and showing one runs the callbacks of a fully watched ad.
using System;

namespace Together
{
	public static class TGSDK
	{
		public static Action<string> AdShowSuccessCallback, AdShowFailedCallback, AdCompleteCallback, AdCloseCallback,
			AdClickCallback, AdRewardSuccessCallback, AdRewardFailedCallback;

		public static void Initialize(string appId, string channelId = null) { }
		public static void PreloadAd() { }
		public static bool Ready = true;
		public static bool CouldShowAd(string sceneId) { return Ready; }

		public static void ShowAd(string sceneId)
		{
			Console.WriteLine("TGSDK: ad " + sceneId + " shown");
			foreach (Action<string> a in new[] { AdShowSuccessCallback, AdCompleteCallback, AdRewardSuccessCallback, AdCloseCallback })
				if (a != null) a(sceneId);
		}
	}
}
