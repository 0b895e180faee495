// Plays the Unity player's part: it builds each scene with the objects and fields that the editor
// would hold, runs the frames, and turns the commands typed on standard input into the player's
// taps, the bus's triggers and the passengers' walks.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using EVP;
using SWS;

public static class Host {
	public static void Main ()
	{
		Start ();
		string line;
		while ((line = Console.ReadLine ()) != null) Do (line);
	}

	/// <summary>
	/// Resets what an earlier run left in the static Engine: prefs are cleared and time runs at
	/// full speed again. The build list puts MainMenu at index 0, bus Selection at 1 and LevelN at
	/// N + 1, so Level1 is index 2 and Level10 is index 11; Build relies on that numbering.
	/// </summary>
	public static void Start ()
	{
		Engine.prefs.Clear ();
		Time.timeScale = 1;
		Engine.scenes = new [] { "MainMenu", "bus Selection" }.Concat (Enumerable.Range (1, 10).Select (n => "Level" + n)).ToList ();
		Engine.build = Build;
		// LoadLevel only records the index. The scene is built inside the next Engine.Frame, and
		// only after any earlier scene's objects have had that frame's calls; then they are
		// cleared.
		Application.LoadLevel (0);
		Step ();
	}

	public static void Do (string line)
	{
		// A null separator splits on any whitespace and drops empty entries, so a blank line gives
		// no words and falls to the usage message.
		string[] words = line.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words.Length > 0 ? words [0] : "") {
			case "click":
				// Picks the first script, in object creation order among active objects, whose
				// class has an instance method of exactly that case-sensitive name, private ones
				// included.
				MonoBehaviour script = GameObject.FindObjectsOfType<MonoBehaviour> ().FirstOrDefault (b => b.GetType ().GetMethod (words [1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) != null);
				if (!script) throw new ArgumentException ("no script in this scene has " + words [1]);
				// The message goes to every script on that object, not only the one found. An
				// optional third word becomes an int argument, and Engine.Call leaves it out for a
				// method without parameters.
				script.gameObject.SendMessage (words [1], words.Length > 2 ? (object)int.Parse (words [2]) : null);
				Step ();
				break;
			case "wait":
				// Turns seconds into 60 Hz frames, rounded to the nearest: 1.2 s gives 72 frames,
				// 0.1 s gives 6, and under about 0.008 s gives none. The 0.5 bound keeps a product
				// such as 71.9999 from losing a frame. A scene loaded during the wait just
				// receives the remaining frames.
				for (double frames = double.Parse (words [1], CultureInfo.InvariantCulture) * 60; frames > 0.5; frames--) Engine.Frame (1 / 60f);
				break;
			case "enter":
			case "exit":
				// Plays the physics trigger of the bus driving into or out of the named object:
				// each script on it gets the Bus's Collider. Both objects must be active, or Find
				// throws and Do prints why.
				Find (words [1]).SendMessage (words [0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Find ("Bus").GetComponent<Collider> ());
				Step ();
				break;
			case "arrive":
				GameObject end = Find (words [1]);
				// An enabled splineMove marks a walking passenger. ToArray fixes that set first,
				// so a message that disables one walker cannot make the loop skip another. Each
				// walker then sends one trigger message.
				foreach (splineMove walker in GameObject.FindObjectsOfType<splineMove> ().Where (m => m.enabled).ToArray ())
					end.SendMessage ("OnTriggerEnter", walker.GetComponent<Collider> ());
				Step ();
				break;
			case "pref":
				PlayerPrefs.SetInt (words [1], int.Parse (words [2]));
				break;
			case "show":
				Show ();
				break;
			default:
				throw new ArgumentException ("commands: click METHOD [N], wait SECONDS, enter NAME, exit NAME, arrive NAME, pref KEY N, show");
			}
		} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
			Console.WriteLine ("cannot do '" + line + "': " + e.Message);
		}
	}

	// The frame in which a tap or a trigger happens, and the first frame of a scene that it loads.
	static void Step ()
	{
		if (Engine.Frame (1 / 60f)) Engine.Frame (1 / 60f);
	}

	static GameObject Find (string name)
	{
		GameObject g = GameObject.Find (name);
		if (!g) throw new ArgumentException (name + " is not in this scene");
		return g;
	}

	static void Show ()
	{
		Console.WriteLine ("scene " + Application.loadedLevelName + ", time scale " + Time.timeScale + ", prefs " + string.Join (" ", Engine.prefs.OrderBy (p => p.Key).Select (p => p.Key + "=" + p.Value)));
		foreach (GameObject g in Engine.objects.Where (o => o.activeInHierarchy)) {
			string s = g.name;
			if (g.GetComponent<Text> ()) s += " text \"" + g.GetComponent<Text> ().text + "\"";
			if (g.GetComponent<Image> ()) s += " fill " + g.GetComponent<Image> ().fillAmount.ToString ("F2", CultureInfo.InvariantCulture) + (g.GetComponent<Image> ().enabled ? " shown" : " hidden");
			if (g.GetComponent<Rigidbody> ()) s += " kinematic " + g.GetComponent<Rigidbody> ().isKinematic + " at " + g.transform.position + " turned " + g.transform.rotation;
			if (g.GetComponent<Animator> ()) s += (g.GetComponent<Animator> ().GetBool ("open") ? " open" : "") + (g.GetComponent<Animator> ().GetBool ("Ready") ? " ready" : "");
			if (g.GetComponent<AudioSource> ()) s += g.GetComponent<AudioSource> ().isPlaying ? " playing" : " silent";
			if (g.GetComponent<splineMove> () && g.GetComponent<splineMove> ().enabled) s += " walking";
			if (g.GetComponent<VehicleCameraController> ()) s += " following " + g.GetComponent<VehicleCameraController> ().target.gameObject.name;
			if (g.GetComponent<LookAtTarget> ()) s += " turned " + g.transform.rotation;
			Console.WriteLine ("  " + s);
		}
	}

	static GameObject Make (string name, GameObject parent, params Type[] components)
	{
		GameObject g = new GameObject (name, components);
		if (parent) g.transform.parent = parent.transform;
		return g;
	}

	static GameObject Hidden (GameObject g)
	{
		// Children of a deactivated object are inactive in hierarchy too, so hiding a group hides
		// everything under it from Find and FindObjectsOfType.
		g.SetActive (false);
		return g;
	}

	static Image ParkingImage (string name)
	{
		Image image = Hidden (Make (name, null, typeof (Image))).GetComponent<Image> ();
		// Starts empty, since an Image's fillAmount defaults to 1.
		image.fillAmount = 0;
		return image;
	}

	// Six passengers, each with its walk's path (a disabled splineMove).
	static GameObject Passengers (GameObject stop)
	{
		GameObject passengers = Make ("Passengers", stop);
		for (int i = 1; i <= 6; i++) {
			GameObject passenger = Make ("Passenger" + i, passengers, typeof (Collider), typeof (Animator), typeof (splineMove));
			passenger.tag = "Passengers";
			// A disabled splineMove means standing still; only enabled ones count for the arrive
			// command.
			passenger.GetComponent<splineMove> ().enabled = false;
		}
		return passengers;
	}

	// What each scene holds: scene files are not written, so the editor's objects and fields are set here.
	static void Build (int index)
	{
		Make ("Ads", null, typeof (GoogleMobileAdsDemoScript));
		if (index == 0) {
			Make ("MainMenu", null, typeof (MainMenuHandler));
			return;
		}
		Make ("BgMusic", null, typeof (AudioSource));
		if (index == 1) {
			Make ("Loading", null, typeof (Image)).GetComponent<Image> ().enabled = false;
			Make ("LevelHandler", null, typeof (LevelHandlerScript)).GetComponent<LevelHandlerScript> ().locks = Enumerable.Range (1, 10).Select (n => Make ("Lock" + n, null)).ToArray ();
			return;
		}
		// index is the level number plus one, so an even index means an odd level: Level1 (index
		// 2) gives true, Level2 (index 3) false. Odd levels get PassengerEndPosition,
		// FinalPositionScript with a second passenger group, and the FinalStop trigger. Even
		// levels get the ...1 variants and no group or trigger.
		bool odd = index % 2 == 0;
		GameplayScript game = Make ("Gameplay", null, typeof (GameplayScript)).GetComponent<GameplayScript> ();
		game.LevelTime = 120;
		game.TimeText = Make ("TimeText", null, typeof (Text)).GetComponent<Text> ();
		game.leftbutton = Make ("LeftButton", null);
		game.rightButton = Make ("RightButton", null);
		game.Steer = Make ("Steer", null);
		game.GameButtons = new [] { Hidden (Make ("PauseButton", null)), Hidden (Make ("Pedals", null)) };
		GameCompletehanlder complete = Hidden (Make ("GameCompleteDialog", null, typeof (GameCompletehanlder))).GetComponent<GameCompletehanlder> ();
		complete.userCashText = Make ("UserCashText", complete.gameObject, typeof (Text)).GetComponent<Text> ();
		game.GameCompleteDialog = complete.gameObject;
		GameOverScript fail = Hidden (Make ("GameFailDialog", null, typeof (GameOverScript))).GetComponent<GameOverScript> ();
		fail.cashText = Make ("CashText", fail.gameObject, typeof (Text)).GetComponent<Text> ();
		fail.levelFailPrice = Enumerable.Range (1, 10).Select (n => 50 * n).ToArray ();
		game.GameFailDialog = fail.gameObject;
		Make ("PauseMenu", null, typeof (PauseMenuScript)).GetComponent<PauseMenuScript> ().pauseDialogue = Hidden (Make ("PauseDialogue", null));

		// The tests expect the parked bus at (50, 1, 0), so it keeps this starting height of 1
		// when it parks.
		GameObject bus = Make ("Bus", null, typeof (Rigidbody), typeof (Collider));
		bus.tag = "Player";
		bus.transform.position = new Vector3 (0, 1, 0);
		GameObject body = Make ("busbody", bus);
		Make ("FrontDoor", body, typeof (Animator));
		Make ("BackDoor", body, typeof (Animator));
		GameObject centre = Make ("CoM", bus);
		Make ("pivot", bus);
		GameObject people = Make ("People", bus);
		for (int i = 1; i <= 6; i++) Make ("Seated" + i, people).SetActive (false);
		// The camera starts on the centre-of-mass child; the tests see it switch to pivot while
		// the bus is parked.
		Make ("Camera", null, typeof (VehicleCameraController)).GetComponent<VehicleCameraController> ().target = centre.transform;
		Make ("BusDoor", bus, odd ? typeof (PassengerEndPosition) : typeof (PassengerEndPosition1));

		GameObject stop = Make ("ParkingPosition", null, typeof (ParkingPositionScript));
		// The first stop lies 50 units along x and faces +x; the final one, 200 further along z,
		// faces -z.
		stop.transform.position = new Vector3 (50, 0, 0);
		stop.transform.rotation = Quaternion.LookRotation (new Vector3 (1, 0, 0));
		stop.GetComponent<ParkingPositionScript> ().parkingImage = ParkingImage ("ParkingImage");
		Make ("Marker", stop);
		Passengers (stop);
		Make ("Arrow", null, typeof (LookAtTarget)).GetComponent<LookAtTarget> ().target = stop.transform;

		GameObject final = Make ("FinalPosition", null, odd ? typeof (FinalPositionScript) : typeof (FinalPositionScript1));
		final.transform.position = new Vector3 (50, 0, 200);
		final.transform.rotation = Quaternion.LookRotation (new Vector3 (0, 0, -1));
		Make ("FinalMarker", final);
		Image finalImage = ParkingImage ("FinalParkingImage");
		if (odd) {
			FinalPositionScript script = final.GetComponent<FinalPositionScript> ();
			script.parkingImage = finalImage;
			// A second set of six passengers waits under the final stop, hidden as a group. Their
			// names repeat the first set's, and GameObject.Find returns whichever active one was
			// created first.
			script.Characters = Hidden (Passengers (final));
			Make ("FinalStop", final, typeof (PassengerEndPositionFinal));
		} else {
			final.GetComponent<FinalPositionScript1> ().parkingImage = finalImage;
		}
	}
}
