/*
 * Plays the whole game through Host.Start and Host.Do as typed commands, then checks the live
 * scene and PlayerPrefs. All console output goes into one StringWriter, so a test can look for
 * printed words such as an ad request or an exception. Level and ToFinalStop call Host.Start
 * again, which clears prefs, so each call starts from a fresh menu and fresh saved data. Most
 * checks use GameObject.Find, which sees only active objects, so being found doubles as being
 * shown.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using EVP;
using SWS;
using Xunit;

// Engine state is static: the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each job of the game, played through the host's scenes and commands as a player would.
public class GameTests {
	readonly StringWriter output = new StringWriter ();

	public GameTests ()
	{
		Console.SetOut (output);
		Host.Start ();
	}

	// Plays the commands and returns what the game printed meanwhile.
	string Play (params string[] lines)
	{
		// Clearing the builder, not replacing the writer, keeps Console pointed at the same
		// StringWriter.
		output.GetStringBuilder ().Clear ();
		foreach (string line in lines) Host.Do (line);
		return output.ToString ();
	}

	void Level (int n, params string[] prefs)
	{
		Host.Start ();
		// These prefs are written after the menu's first frame has run, so they replace anything
		// that frame stored under the same key.
		Play (prefs);
		Play ("click playButtonClicked", "click levelButtonClicked " + n, "click ShowGameButtons");
	}

	void ToFinalStop (int level)
	{
		Level (level);
		// Each 1.2 s wait is 72 frames at a stop; between them every walking passenger reaches
		// BusDoor. The bus is left at the final stop before any drop-off begins.
		Play ("enter ParkingPosition", "wait 1.2", "arrive BusDoor", "wait 0.5", "enter FinalPosition", "wait 1.2");
	}

	static bool Active (string name)
	{
		return GameObject.Find (name);
	}

	static string Text (string name)
	{
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	static int Count (string prefix)
	{
		// Counts which of prefix1 to prefix10 are active; only six Seated objects exist, so six is
		// the most for them.
		return Enumerable.Range (1, 10).Count (n => Active (prefix + n));
	}

	static int Walking ()
	{
		// Passengers under a hidden group are not found, so the final stop's set counts only once
		// shown.
		return GameObject.FindObjectsOfType<splineMove> ().Count (m => m.enabled);
	}

	static bool Parked ()
	{
		return GameObject.Find ("Bus").GetComponent<Rigidbody> ().isKinematic;
	}

	// The scene is loaded and game time runs.
	static void AssertRunning (string scene)
	{
		Assert.Equal (scene, Application.loadedLevelName);
		Assert.Equal (1, Time.timeScale);
	}

	static string CameraTarget ()
	{
		return UnityEngine.Object.FindObjectOfType<VehicleCameraController> ().target.gameObject.name;
	}

	[Fact]
	public void MainMenuSetsCashAndPlayOpensBusSelection ()
	{
		// The constructor's Host.Start already ran the menu's first frame, and after that frame
		// the cash reads 500.
		Assert.Equal (500, PlayerPrefs.GetInt ("UserCash"));
		Assert.Contains ("interstitial", Play ("click playButtonClicked"));
		Assert.Equal ("bus Selection", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSelectionUnlocksSavedLevelsAndLoadsThePickedOne ()
	{
		Play ("pref totalLevels 3", "click playButtonClicked");
		// totalLevels 3 hides Lock1 to Lock3 and leaves Lock4 to Lock10, seven of ten, active.
		Assert.Equal (7, Count ("Lock"));
		Assert.False (Active ("Lock3"));
		Assert.True (Active ("Lock4"));
		Assert.True (GameObject.Find ("BgMusic").GetComponent<AudioSource> ().isPlaying);
		Play ("click backButtonClicked");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Play ("pref Music 1", "click playButtonClicked");
		Assert.False (GameObject.Find ("BgMusic").GetComponent<AudioSource> ().isPlaying);
		// Called directly rather than by click, so no frame runs first and the Loading image can
		// be checked before the level loads.
		UnityEngine.Object.FindObjectOfType<LevelHandlerScript> ().levelButtonClicked (2);
		Assert.True (GameObject.Find ("Loading").GetComponent<Image> ().enabled);
		Play ("wait 0.1");
		Assert.Equal (2, PlayerPrefs.GetInt ("CurrentLevel"));
		Assert.Equal ("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSetUpFollowsControllersAndMusic ()
	{
		Level (1, "pref Music 2");
		Assert.True (Active ("LeftButton") && Active ("RightButton") && !Active ("Steer"));
		Assert.False (GameObject.Find ("BgMusic").GetComponent<AudioSource> ().isPlaying);
		Assert.True (Active ("OFF Road Env(Clone)"));
		Level (1, "pref Controllers 2", "pref Music 1");
		Assert.True (!Active ("LeftButton") && !Active ("RightButton") && Active ("Steer"));
		Assert.True (GameObject.Find ("BgMusic").GetComponent<AudioSource> ().isPlaying);
		Level (1, "pref Controllers 3");
		Assert.True (!Active ("LeftButton") && !Active ("RightButton") && !Active ("Steer"));
	}

	[Fact]
	public void TimerCountsDownAndFailsTheLevelAtZero ()
	{
		Level (1);
		Play ("wait 10.5");
		// 120 - 10.5 = 109.5 s left, shown as 1 : 49.
		Assert.Equal ("1 : 49", Text ("TimeText"));
		Play ("wait 100");
		Assert.Equal ("0 : 09", Text ("TimeText"));
		Assert.False (Active ("GameFailDialog"));
		Play ("wait 10");
		Assert.True (Active ("GameFailDialog"));
		Assert.False (Active ("PauseButton"));
		Assert.Equal (0, Time.timeScale);
		Play ("click Restart", "wait 121");
		Assert.False (Active ("GameFailDialog"));
	}

	[Fact]
	public void FailDialogShowsNoPriceAndLeadsHomeOrToTheSameLevel ()
	{
		Level (3);
		Play ("wait 121", "click GetLevelFailPrice");
		Assert.Equal ("0", Text ("CashText"));
		Play ("click Restart");
		AssertRunning ("Level3");
		Play ("click ShowGameButtons", "wait 121", "click Home");
		AssertRunning ("MainMenu");
	}

	[Fact]
	public void PauseFreezesTheTimerUntilResumed ()
	{
		Level (1);
		Play ("wait 1", "click pauseButtonClicked");
		string time = Text ("TimeText");
		Play ("wait 5");
		// With timeScale 0, every frame's deltaTime is 0, so five seconds of frames leave the
		// clock text as it was.
		Assert.Equal (time, Text ("TimeText"));
		Assert.True (Active ("PauseDialogue"));
		Assert.Equal (0, Time.timeScale);
		Play ("click resumeButonClicked", "wait 5");
		Assert.NotEqual (time, Text ("TimeText"));
		Assert.False (Active ("PauseDialogue"));
		Play ("click pauseButtonClicked", "click restartButtonClicked");
		AssertRunning ("Level1");
		Play ("click pauseButtonClicked", "click homebuttonclicked");
		AssertRunning ("MainMenu");
	}

	[Fact]
	public void FirstStopParksTheBusAndBoardsSixPassengers ()
	{
		Level (1);
		Play ("enter ParkingPosition", "wait 1.2");
		Transform bus = GameObject.Find ("Bus").transform;
		// The bus has moved onto the stop at x = 50 and kept its own height of 1, not the stop's
		// 0.
		Assert.Equal ("(50.0, 1.0, 0.0)", bus.position.ToString ());
		Assert.Equal (GameObject.Find ("ParkingPosition").transform.rotation.ToString (), bus.rotation.ToString ());
		Assert.True (Parked ());
		Assert.Equal ("pivot", CameraTarget ());
		Assert.True (GameObject.Find ("FrontDoor").GetComponent<Animator> ().GetBool ("open"));
		Assert.Equal (6, Walking ());
		Assert.Equal ("FinalPosition", UnityEngine.Object.FindObjectOfType<LookAtTarget> ().target.gameObject.name);
		Play ("arrive BusDoor", "wait 0.1");
		Assert.Equal (6, Count ("Seated"));
		Assert.False (Parked ());
		Assert.Equal ("CoM", CameraTarget ());
		Assert.False (GameObject.Find ("FrontDoor").GetComponent<Animator> ().GetBool ("open"));
		Assert.True (Active ("FinalPosition"));
		// Level2 is built at index 3, so its bus door has PassengerEndPosition1 and no seat fills.
		Level (2);
		Play ("enter ParkingPosition", "wait 1.2", "arrive BusDoor", "wait 0.1");
		Assert.Equal (0, Count ("Seated"));
		Assert.False (Parked ());
		Assert.True (Active ("FinalPosition"));
	}

	[Fact]
	public void FinalStopDropsSixPassengersAndCompletesTheLevel ()
	{
		ToFinalStop (1);
		Assert.True (GameObject.Find ("BackDoor").GetComponent<Animator> ().GetBool ("open"));
		Assert.Equal (0, Walking ());
		// 1.5 s after the final stop is reached, the six passengers under FinalPosition show and
		// walk, and the seats empty.
		Play ("wait 1.5");
		Assert.Equal (6, Walking ());
		Assert.Equal (0, Count ("Seated"));
		GameObject stop = GameObject.Find ("FinalStop");
		stop.SendMessage ("OnTriggerEnter", GameObject.Find ("Passenger1").GetComponent<Collider> ());
		Play ("wait 0.1");
		Assert.False (Active ("PauseButton"));
		Assert.False (Active ("GameCompleteDialog"));
		Play ("arrive FinalStop", "wait 0.1");
		Assert.True (Active ("GameCompleteDialog"));
	}

	[Fact]
	public void FinalStopWithoutDropOffTurnsThePivotAndCompletesTheLevel ()
	{
		ToFinalStop (2);
		Assert.True (Parked ());
		Assert.False (Active ("GameCompleteDialog"));
		Play ("wait 1.5");
		Assert.True (Active ("GameCompleteDialog"));
		Assert.InRange (GameObject.Find ("pivot").transform.localEulerAngles.y, 130, 140);
	}

	[Fact]
	public void LevelCompleteSavesProgressAndLeadsOn ()
	{
		ToFinalStop (2);
		Assert.Contains ("interstitial", Play ("wait 1.5"));
		Assert.Equal (3, PlayerPrefs.GetInt ("CurrentLevel"));
		Assert.Equal (3, PlayerPrefs.GetInt ("totalLevels"));
		Assert.Equal (0, Time.timeScale);
		Play ("click GetLevelWinPrice 200");
		Assert.Equal ("200", Text ("UserCashText"));
		Assert.Equal (700, PlayerPrefs.GetInt ("UserCash"));
		Play ("click Next");
		AssertRunning ("Level3");
		ToFinalStop (2);
		Play ("pref totalLevels 5", "wait 1.5", "click restart");
		AssertRunning ("Level2");
		Assert.Equal (5, PlayerPrefs.GetInt ("totalLevels"));
		ToFinalStop (2);
		Play ("wait 1.5", "click GetLevelWinPrice 200", "click Home");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		// Still 700, not 900: ToFinalStop's Host.Start cleared the prefs, so the cash began again
		// at 500.
		Assert.Equal (700, PlayerPrefs.GetInt ("UserCash"));
		ToFinalStop (9);
		Play ("wait 1.5", "arrive FinalStop", "wait 0.1", "click Next");
		AssertRunning ("MainMenu");
		ToFinalStop (10);
		Assert.DoesNotContain ("Exception", Play ("wait 1.5", "click Home", "click playButtonClicked"));
		Assert.Equal (0, Count ("Lock"));
	}

	[Fact]
	public void ArrowTurnsStepByStepTowardItsTarget ()
	{
		Level (1);
		string before = GameObject.Find ("Arrow").transform.rotation.ToString ();
		Play ("wait 0.1");
		string after = GameObject.Find ("Arrow").transform.rotation.ToString ();
		Assert.NotEqual (before, after);
		// The arrow sits at the origin and its target at (50, 0, 0). LookRotation gives a yaw of
		// atan2(50, 0) = 90 degrees, which is (0, sin 45, 0, cos 45), about (0, 0.707, 0, 0.707).
		// Six frames leave the arrow short of that; five seconds more bring it there.
		Assert.NotEqual ("(0.000, 0.707, 0.000, 0.707)", after);
		Play ("wait 5");
		Assert.Equal ("(0.000, 0.707, 0.000, 0.707)", GameObject.Find ("Arrow").transform.rotation.ToString ());
	}

	[Fact]
	public void LeavingAStopBeforeTheFillIsFullResetsIt ()
	{
		foreach (int level in new [] { 1, 2 }) {
			Level (level);
			foreach (string stop in new [] { "ParkingPosition", "FinalPosition" }) {
				// Each 0.6 s is 36 frames. The first enter is 1.2 s back, but the exit in between
				// means only 0.6 s have passed since the re-entry, so the bus is not yet parked.
				Play ("enter " + stop, "wait 0.6", "exit " + stop, "enter " + stop, "wait 0.6");
				Assert.False (Parked ());
				Play ("wait 0.6", "arrive BusDoor", "wait 0.5");
			}
		}
	}

	[Fact]
	public void TriggersIgnoreCollidersOfTheWrongTag ()
	{
		Level (1);
		Play ("enter BusDoor", "wait 0.1");
		Assert.True (Active ("Bus"));
		Assert.Equal (0, Count ("Seated"));
		GameObject.Find ("ParkingPosition").SendMessage ("OnTriggerEnter", GameObject.Find ("Passenger1").GetComponent<Collider> ());
		Play ("wait 2");
		Assert.False (Parked ());
		ToFinalStop (1);
		Play ("enter FinalStop", "wait 0.1");
		Assert.True (Active ("Bus"));
	}

	[Fact]
	public void NothingInvokedFiresWhilePaused ()
	{
		ToFinalStop (1);
		// Pause sets timeScale to 0, and Engine.Frame lowers each pending Invoke's time by
		// deltaTime, so those timers stand still and nobody starts walking.
		Play ("click pauseButtonClicked", "wait 3");
		Assert.Equal (0, Walking ());
		Play ("click resumeButonClicked", "wait 1.5");
		Assert.Equal (6, Walking ());
	}
}
