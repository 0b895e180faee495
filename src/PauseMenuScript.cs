/*
 * Pauses and resumes play through timeScale and the static isGamePaused, which GameplayScript
 * reads to hold the clock.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class PauseMenuScript : MonoBehaviour {

	public GameObject pauseDialogue;
	public static bool isGamePaused;

	// Use this for initialization
	void Start () {
		isGamePaused = false;
	}

	public void pauseButtonClicked()
	{
		Time.timeScale = 0;
		pauseDialogue.SetActive (true);
		isGamePaused = true;

		// Shows a Unity Ads video when one is ready, otherwise an interstitial.
		if (Advertisement.IsReady())
		{
			Advertisement.Show ();
		}
		else 
		{
			GameObject.FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		}
	}
	
	public void resumeButonClicked()
	{
		pauseDialogue.SetActive (false);
		Time.timeScale = 1;
		pauseDialogue.SetActive (false);
		isGamePaused = false;

	}

	public void restartButtonClicked()
	{
		Application.LoadLevel (Application.loadedLevel);
		// timeScale and the flag are reset because both outlive the scene reload.
		Time.timeScale = 1;
		isGamePaused = false;

	}
	public void homebuttonclicked()
	{
		Application.LoadLevel ("mainMenu");
		Time.timeScale = 1;
		isGamePaused = false;

	}
}
