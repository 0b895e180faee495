using UnityEngine;
using UnityEngine.UI;
public class LevelHandlerScript : MonoBehaviour {

	public GameObject[] locks;
	// Use this for initialization
	void Start () {
		// Here a Music value of 0 (the default) plays and any other value stops.
		int music = PlayerPrefs.GetInt ("Music", 0);
		if (music==0) {
			GameObject.Find("BgMusic").GetComponent<AudioSource>().Play();
		}else{
			GameObject.Find("BgMusic").GetComponent<AudioSource>().Stop();
		}
		Time.timeScale = 1;
		int totalLevels = PlayerPrefs.GetInt ("totalLevels", 1);
		// locks needs ten entries. A totalLevels of 3 unlocks levels 1 to 3, and 11 (after
		// winning Level10) unlocks them all.
		for (int i=0 ;i<10; i ++) {
			locks[i].SetActive(true);
		}
		for (int i=0 ;i<totalLevels && i<locks.Length; i ++) {
			locks[i].SetActive(false);
		}
	}
	
	public void levelButtonClicked(int levelNo)
	{
		// GameplayScript and GameCompletehanlder read CurrentLevel to advance after a win.
		PlayerPrefs.SetInt ("CurrentLevel", levelNo);
		GameObject.Find ("Loading").GetComponent<Image> ().enabled = true;
		Application.LoadLevel ("Level"+levelNo);
	}
	public void backButtonClicked()
	{
		GameObject.FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		Application.LoadLevel ("MainMenu");
	}
}
