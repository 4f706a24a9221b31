using System;
using GoogleMobileAds.Api;

/// <summary>
/// Shows the game's ads: an interstitial after a game and rewarded videos for the paid items.
/// </summary>
public static class Engine
{
	private const string InterstitialUnitId = "INTERSTITIAL_AD_UNIT_ID";
	private const string VideoUnitId = "REWARDED_VIDEO_AD_UNIT_ID";

	private static InterstitialAd _interstitial;
	private static Action _onRewarded;
	private static bool _videoListened;

	/// <summary>
	/// Shows the loaded interstitial and loads the next one for the following game.
	/// </summary>
	public static void ShowInterstitial()
	{
		if (_interstitial == null)
		{
			_interstitial = LoadInterstitial();
		}

		_interstitial.Show();
		_interstitial = LoadInterstitial();
	}

	/// <summary>
	/// Runs onRewarded once the player has watched the video to the end.
	/// </summary>
	public static void ShowVideoAds(Action onRewarded)
	{
		var video = RewardBasedVideoAd.Instance;
		if (!_videoListened)
		{
			_videoListened = true;
			video.OnAdRewarded += (sender, reward) =>
			{
				var action = _onRewarded;
				_onRewarded = null;
				if (action != null) action();
			};
		}

		_onRewarded = onRewarded;
		video.LoadAd(new AdRequest.Builder().Build(), VideoUnitId);
		video.Show();
	}

	private static InterstitialAd LoadInterstitial()
	{
		var ad = new InterstitialAd(InterstitialUnitId);
		ad.LoadAd(new AdRequest.Builder().Build());
		return ad;
	}
}
