using UnityEngine;

public class AdMobShowInterstitial : MonoBehaviour {

	public bool AutoStart;
	[HideInInspector]
	public GameObject SETUP;
	public int InterstitialNumber;

	void OnEnable ()
	{
		// Registered while the object is enabled and removed again in OnDisable.
		AdMobStatic.CurrentInterstitials.Add (InterstitialNumber, gameObject);
	}

	void Start ()
	{
		if (SETUP.GetComponent<AdMobSetup>().AdMobEnabled)
		{
			if (AutoStart)
			{				
				ShowInterstitial();
			}
		}
	}

	public void ShowInterstitial ()
	{
		if (SETUP.GetComponent<AdMobSetup>().AdMobEnabled)
		{
			if (AdMobStatic.InterstitialAds != null)
			{
				if(AdMobStatic.InterstitialAds[InterstitialNumber] != null)
				{
					// The turn is taken before IsLoaded is checked, so a turn used up while the ad
					// is still loading is lost unless the branch below restores it.
					if (ShowInterstitialInThisTime())
					{
						if (AdMobStatic.InterstitialAds[InterstitialNumber].IsLoaded())
						{
							AdMobStatic.InterstitialAds[InterstitialNumber].Show();
							// The next ad is requested right after showing, so the following turn
							// has one loading.
							AdMobStatic.RequestInterstitial(InterstitialNumber);
						}
						else
						{
							// A counter at Repeat-1 means this call just took the show turn;
							// resetting it to Repeat lets the next call try again.
							if (AdMobStatic.InterstitialShowFrequences[InterstitialNumber] == AdMobStatic.Interstitials[InterstitialNumber].Repeat-1)
							{
								AdMobStatic.InterstitialShowFrequences[InterstitialNumber] = AdMobStatic.Interstitials[InterstitialNumber].Repeat;
							}
							// A Repeat of -2 means this call just took the one-time turn; -1 gives it back.
							if (AdMobStatic.Interstitials[InterstitialNumber].Repeat == -2)
							{
								AdMobStatic.Interstitials[InterstitialNumber].Repeat = -1;
							}
						}
					}
				}
				else
				{
					// An empty slot is only requested here, and this call shows nothing.
					AdMobStatic.RequestInterstitial(InterstitialNumber);
				}
			}
			else
			{
				// The cache script has not run, so the arrays are built here; this call only
				// requests the ad.
				AdMobStatic.Interstitials = SETUP.GetComponent<AdMobSetup>().Interstitials;
				AdMobStatic.InterstitialAds = new GoogleMobileAds.Api.InterstitialAd[AdMobStatic.Interstitials.Length];
				AdMobStatic.InterstitialShowFrequences = new int[AdMobStatic.Interstitials.Length];

				AdMobStatic.InterstitialShowFrequences[InterstitialNumber] = AdMobStatic.Interstitials[InterstitialNumber].Repeat;

				AdMobStatic.RequestInterstitial(InterstitialNumber);
			}
		}
	}

	/// <summary>
	/// Decides whether this call is a show turn and advances the counter. A Repeat of -1 is changed
	/// on the shared setup entry itself, so once shown it stays off for the rest of the run.
	/// </summary>
	bool ShowInterstitialInThisTime ()
	{
		bool Result = false;

		if (AdMobStatic.Interstitials[InterstitialNumber].Repeat == -1)
		{
			AdMobStatic.Interstitials[InterstitialNumber].Repeat = -2;
			Result = true;
		}
		else
		if (AdMobStatic.Interstitials[InterstitialNumber].Repeat == 0)
		{
			Result = true;
		}
		else
		if (AdMobStatic.Interstitials[InterstitialNumber].Repeat > 0)
		{
			if (AdMobStatic.InterstitialShowFrequences[InterstitialNumber] == AdMobStatic.Interstitials[InterstitialNumber].Repeat)
			{
				Result = true;
				AdMobStatic.InterstitialShowFrequences[InterstitialNumber]--;
			}
			else
			{
				Result = false;
				AdMobStatic.InterstitialShowFrequences[InterstitialNumber]--;
				// With Repeat 3, the counter goes 3 (show) then 2, 1, 0, and is reset to 3.
				if(AdMobStatic.InterstitialShowFrequences[InterstitialNumber] <=0)
				{
					AdMobStatic.InterstitialShowFrequences[InterstitialNumber] = AdMobStatic.Interstitials[InterstitialNumber].Repeat;
				}
			}
		}

		return Result;
	}

	void OnDisable ()
	{
		AdMobStatic.CurrentInterstitials.Remove (InterstitialNumber);
	}
}
