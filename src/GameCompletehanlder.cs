using UnityEngine;
using UnityEngine.UI;

public class GameCompletehanlder : MonoBehaviour {
	int nextLevel;
	public Text userCashText;
	// Use this for initialization
	void Start () {
		// Game time stays frozen while this dialog shows. Next and restart set it back to 1.
		Time.timeScale = 0;
		print ("Next Level is " + PlayerPrefs.GetInt ("CurrentLevel"));
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Home()
	{
		Application.LoadLevel ("MainMenu");
	}
	public void Next()
	{
		Time.timeScale = 1;
		// ShowGameComplete has already incremented CurrentLevel, so after Level3 nextLevel is 4.
		// A value of 10 sends the player to the main menu.
		nextLevel = PlayerPrefs.GetInt ("CurrentLevel");
		if (nextLevel == 10) {
			Application.LoadLevel("MainMenu");		
			return;
		}

		Application.LoadLevel ("Level" + nextLevel);
		print ("Next Level is "+nextLevel);
	}
	public void restart()
	{
		Application.LoadLevel(Application.loadedLevel);
		Time.timeScale = 1;
	}

	void GetLevelWinPrice(int cashPrice)
	{
		userCashText.text = ""+cashPrice;
		int userCash = PlayerPrefs.GetInt ("UserCash");
		userCash +=cashPrice;
		PlayerPrefs.SetInt ("UserCash", userCash);
	} 

}
