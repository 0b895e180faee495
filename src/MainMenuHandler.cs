using UnityEngine;

public class MainMenuHandler : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		
	}
	void Start () {
		// The first main menu start sets the cash to 500; a stored balance stays.
		PlayerPrefs.SetInt ("UserCash", PlayerPrefs.GetInt ("UserCash", 500));
	}
	// Update is called once per frame
	void Update () {
	}
	public void playButtonClicked()
	{
		Application.LoadLevel ("bus Selection");
		GameObject.FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		print ("levelLoaded");

	}
}
