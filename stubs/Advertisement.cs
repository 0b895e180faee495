// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad network is here, so no ad
// is ever ready.
using UnityEngine;

namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool IsReady ()
		{
			return false;
		}

		public static void Show ()
		{
			MonoBehaviour.print ("Unity Ads: an ad was asked for");
		}
	}
}
