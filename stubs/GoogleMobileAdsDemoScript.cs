// Stand-in for the Google Mobile Ads script that each scene holds: no ad network is here, so it
// shows no ad and only says that one was asked for.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour {
	public void ShowInterstitial ()
	{
		print ("Google Mobile Ads: an interstitial ad was asked for");
	}
}
