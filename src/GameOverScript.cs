/*
 * Drives the game over dialog: Start freezes time, shows an interstitial ad and zeroes ten fail
 * prices. Home and Restart restore normal time before loading a scene, and GetLevelFailPrice
 * writes the current level's price into cashText.
 */
using UnityEngine;
using UnityEngine.UI; 
public class GameOverScript : MonoBehaviour {

	public Text cashText;
	public int[] levelFailPrice ;
	// Use this for initialization
	void Start () {
		Time.timeScale = 0;
		GameObject.FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();

		// levelFailPrice needs at least ten entries.
		for(int i=0 ; i<10 ; i++)
		{
			levelFailPrice [i] = 0;
		}
	}

	public void Home()
	{
		// timeScale goes back to 1 because Start set it to 0, and the value carries into the next
		// scene.
		Time.timeScale = 1;
		GameObject.FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		Application.LoadLevel ("MainMenu");
	}
	public void Restart()
	{
		Time.timeScale = 1;
		GameObject.FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		Application.LoadLevel (Application.loadedLevel);

	}

	void GetLevelFailPrice()
	{
		// Level1 to Level10 map to indices 0 to 9; any other scene name leaves the text unchanged.
		if (Application.loadedLevelName == "Level1") {
			cashText.text = ""+levelFailPrice[0];
		}
		else if(Application.loadedLevelName == "Level2") {
			cashText.text = ""+levelFailPrice[1];
		}
		else if(Application.loadedLevelName == "Level3") {
			cashText.text = ""+levelFailPrice[2];
		}
		else if(Application.loadedLevelName == "Level4") {
			cashText.text = ""+levelFailPrice[3];
		}
		else if(Application.loadedLevelName == "Level5") {
			cashText.text = ""+levelFailPrice[4];
		}
		else if(Application.loadedLevelName == "Level6") {
			cashText.text = ""+levelFailPrice[5];
		}
		else if(Application.loadedLevelName == "Level7") {
			cashText.text = ""+levelFailPrice[6];
		}
		else if(Application.loadedLevelName == "Level8") {
			cashText.text = ""+levelFailPrice[7];
		}
		else if(Application.loadedLevelName == "Level9") {
			cashText.text = ""+levelFailPrice[8];
		}
		else if(Application.loadedLevelName == "Level10") {
			cashText.text = ""+levelFailPrice[9];
		}
	}

}
