// A plain stand-in for the Google Mobile Ads plug-in, which can't run here: no network, no real
// ads. Loading an ad marks it loaded at once, and showing one prints which ad shows.
using System;

namespace GoogleMobileAds.Api {
	public class AdView {
		protected string adUnitId;
		protected bool loaded;
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public void LoadAd (AdRequest request) {
			loaded = true;
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public virtual void Show () {
			Console.WriteLine(GetType().Name + " shows " + adUnitId);
			AdOpened?.Invoke(this, EventArgs.Empty);
		}
	}

	public class BannerView : AdView {
		public BannerView (string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }
	}

	public class InterstitialAd : AdView {
		public InterstitialAd (string adUnitId) { this.adUnitId = adUnitId; }

		public bool IsLoaded () { return loaded; }

		// An interstitial shows once; it must be loaded again.
		public override void Show () {
			base.Show();
			loaded = false;
		}
	}

	public class AdRequest {
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder {
			public Builder AddTestDevice (string deviceId) { return this; }
			public Builder AddKeyword (string keyword) { return this; }
			public Builder SetGender (Gender gender) { return this; }
			public Builder SetBirthday (DateTime birthday) { return this; }
			public Builder TagForChildDirectedTreatment (bool tagForChildDirectedTreatment) { return this; }
			public Builder AddExtra (string key, string value) { return this; }
			public AdRequest Build () { return new AdRequest(); }
		}
	}

	public enum AdSize { Banner }

	public enum AdPosition { Top }

	public enum Gender { Male }

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}
}
