// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): no network; a loaded ad is shown as a
// printed line and closes at once.
using System;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd {
		string unitId;
		bool loaded;
		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId) { unitId = adUnitId; }

		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Destroy() { loaded = false; }

		public void Show() {
			Console.WriteLine("Interstitial ad shown: " + unitId);
			loaded = false;
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}
	}
}
