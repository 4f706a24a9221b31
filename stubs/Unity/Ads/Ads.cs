// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): an interstitial and a rewarded video that "show" by logging.
using System;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class Reward : EventArgs
	{
	}

	public class InterstitialAd
	{
		private readonly string _adUnitId;
		private bool _loaded;

		public InterstitialAd(string adUnitId)
		{
			_adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			_loaded = true;
		}

		// Logs the loaded ad; it must be loaded again before the next show.
		public void Show()
		{
			if (_loaded)
			{
				_loaded = false;
				Console.WriteLine("[Ads] interstitial " + _adUnitId + " shown");
			}
		}
	}

	public class RewardBasedVideoAd
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

		public event EventHandler<Reward> OnAdRewarded;
		private string _adUnitId;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			_adUnitId = adUnitId;
		}

		// Logs the loaded video as watched to the end and raises OnAdRewarded; load again before the next show.
		public void Show()
		{
			if (_adUnitId == null)
			{
				return;
			}
			Console.WriteLine("[Ads] rewarded video " + _adUnitId + " watched");
			_adUnitId = null;
			if (OnAdRewarded != null)
			{
				OnAdRewarded(this, new Reward());
			}
		}
	}
}
