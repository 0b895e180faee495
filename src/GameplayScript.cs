/*
 * Runs a level's HUD and clock: Start applies the stored control and music choices and loads the
 * timer, ShowGameButtons starts the countdown, and Update ends the level with ShowGameOver when
 * time runs out. ShowGameComplete, called by the final stop scripts, records level progress and
 * shows the win dialog; both endings hide the buttons and freeze time.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;
public class GameplayScript : MonoBehaviour {
	public GameObject[] GameButtons;
	public static bool isGameStarted, isGameComplete;
	public GameObject leftbutton, rightButton, Steer;
	
	public Text TimeText;
	public Text kphText, mphText;
	public float LevelTime;
	float currentTime;
	public GameObject GameCompleteDialog,GameFailDialog;
	GameObject env;
	int speed;

	public void Awake()
	{
		// Creates the environment from the Resources folder before this object's Start runs.
		env = Instantiate( Resources.Load("OFF Road Env")) as GameObject;
	}

	void Start () {
		Time.timeScale = 1;
		// Controllers defaults to 1, which shows the left and right buttons; 2 shows the steering
		// wheel and 3 hides both.
		if (PlayerPrefs.GetInt ("Controllers", 1) == 3) {


						Steer.SetActive (false);
						leftbutton.SetActive (false);

						rightButton.SetActive (false);

				}		

				if (PlayerPrefs.GetInt ("Controllers", 1) == 1) {

						Steer.SetActive (false);
						leftbutton.SetActive (true);

						rightButton.SetActive (true);
		
				}
		if (PlayerPrefs.GetInt ("Controllers", 1) == 2) {
			
			Steer.SetActive (true);
			leftbutton.SetActive (false);
			
			rightButton.SetActive (false);
			
		}

		if (PlayerPrefs.GetInt ("Music", 1) == 1) {
			GameObject.Find("BgMusic").GetComponent<AudioSource>().Play();
		}

		if (PlayerPrefs.GetInt ("Music", 1) == 2) {
			GameObject.Find("BgMusic").GetComponent<AudioSource>().Stop();
		}
		isGameStarted = false;
		isGameComplete = false;
		currentTime = LevelTime;
	}
	
	public void HideGameButtons()
	{
		foreach(GameObject g in GameButtons)
		{
			g.SetActive(false);
		}
	}
	public void ShowGameButtons()
	{
		Time.timeScale = 1;
		isGameStarted = true;
		foreach(GameObject g in GameButtons)
		{
			g.SetActive(true);
		}
	}
	
	void Update () {
	
		// The clock runs only after ShowGameButtons and stops while PauseMenuScript reports a
		// pause.
		if (isGameStarted && currentTime > 0 && PauseMenuScript.isGamePaused == false)
		{
			currentTime -= Time.deltaTime;
			TimeText.text = ToMinuteSeconds (currentTime);
			
		}
		else if (isGameStarted && isGameComplete == false && currentTime <= 0 && PauseMenuScript.isGamePaused == false)
		{
			
			ShowGameOver();
		}

	}
	
	public void ShowGameOver()
	{
		
		// Setting isGameComplete keeps Update from calling this again each frame.
		isGameComplete = true;
		HideGameButtons();
		GameFailDialog.SetActive (true);
		Time.timeScale = 0;

	}
	public void ShowGameComplete()
	{
		GameObject.FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		// Winning stores the next level in CurrentLevel, and in totalLevels when it is higher.
		// Finishing level 3 saves 4, and the menu then unlocks four levels.
		int nextLevel = PlayerPrefs.GetInt ("CurrentLevel", 1);
		nextLevel++;
		PlayerPrefs.SetInt ("CurrentLevel", nextLevel);

		if (nextLevel > PlayerPrefs.GetInt ("totalLevels", 1)) {
			PlayerPrefs.SetInt ("totalLevels", nextLevel);
		}
		isGameComplete = true;
		HideGameButtons();
		GameCompleteDialog.SetActive (true);
		Time.timeScale = 0;

	}
	string ToMinuteSeconds(float time){
		// Truncates to whole seconds: 125.7 gives 2 : 05, and a last frame that dips to -0.02
		// gives 0 : 00.
		int minutes = ((int)time / 60);
		int seconds = ((int)time % 60);
		
		if (seconds < 10) {
			return minutes + " : 0" +seconds;	
		} else {
			return minutes + " : " + seconds;	
		}
		
		
	}
	
}
