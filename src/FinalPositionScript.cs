/*
 * Runs the last stop of a level: once the bus has stayed about one second inside this trigger, it
 * snaps the bus into place, opens the doors found by ParkingPositionScript, and 1.5 seconds later
 * sends six passengers walking. PassengerEndPositionFinal counts their arrivals in the static
 * PassengerCount, and when it reaches six, Update asks GameplayScript to show the win dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;

public class FinalPositionScript : MonoBehaviour {
	

	bool isInParkingPosition, isReadyTostartParking;
	public Image parkingImage;
	Rigidbody Bus;
	public static int PassengerCount;
	/// <summary>
	/// Set once the win has fired, so Update calls DriveBusAgain only once.
	/// </summary>
	bool isPassengerIsInTheBus;
	public GameObject Characters;
	GameObject people;
	void Awake()
	{
		people = GameObject.Find ("People");
	}

	// Use this for initialization
	void Start () {
		PassengerCount = 0;
		isPassengerIsInTheBus = false;
		isInParkingPosition = false;
		isReadyTostartParking = false;
		// The bus is looked up a second later, and Bus stays null until then; ActivateParking
		// needs it.
		Invoke ("findBus", 1f);
		
	}

	void findBus()
	{
		Bus = GameObject.Find ("Bus").GetComponent<Rigidbody>();
	}
	// Update is called once per frame
	void Update () {
	
		// fillAmount grows by one per second of staying, so a full bar takes about one second;
		// leaving the trigger resets it to 0.
		if (isInParkingPosition && parkingImage.fillAmount < 1f && isReadyTostartParking == false) {
			parkingImage.fillAmount += Time.deltaTime;
		}
		else if (isInParkingPosition && isReadyTostartParking == false) {
			ActivateParking ();	
		}
		if(PassengerCount==6 && isPassengerIsInTheBus == false){	
			DriveBusAgain();
		}
	}
	
	void DriveBusAgain()
	{
		isPassengerIsInTheBus = true;
		GameObject.FindObjectOfType<GameplayScript> ().ShowGameComplete ();
	}

	 void ActivateParking()
	{

		FindObjectOfType<VehicleCameraController> ().smoothFollowSettings.followVelocity = false; 
		FindObjectOfType<VehicleCameraController> ().target = GameObject.Find ("pivot").transform;
		parkingImage.fillAmount = 0;
		isReadyTostartParking = true;
		// Only x and z come from this trigger, so the bus keeps its own height; making it
		// kinematic stops physics from moving it while parked.
		Bus.transform.position = new Vector3 (transform.position.x, Bus.transform.position.y, transform.position.z);
		Bus.transform.rotation = transform.rotation;
		Bus.isKinematic = true;
		for (int i =0; i<ParkingPositionScript.doors.transform.childCount; i++) {
			ParkingPositionScript.doors.transform.GetChild(i).GetComponent<Animator>().SetBool("open",true);
		}			
		// Passengers start after the doors have had 1.5 seconds to open.
		Invoke ("DoorOpenButtonClicked",1.5f);
	}

	public void DoorOpenButtonClicked()
	{

		Characters.SetActive (true);

		GameObject passengers = transform.FindChild ("Passengers").gameObject;
		passengers.transform.GetChild (0).GetComponent<SWS.splineMove> ().enabled = true;
		passengers.transform.GetChild (0).GetComponent<Animator> ().SetBool ("Ready", true);

		passengers.transform.GetChild (1).GetComponent<SWS.splineMove> ().enabled = true;
		passengers.transform.GetChild (1).GetComponent<Animator> ().SetBool ("Ready", true);
		
		passengers.transform.GetChild (2).GetComponent<SWS.splineMove> ().enabled = true;		passengers.transform.GetChild (2).GetComponent<Animator> ().SetBool ("Ready", true);
		
		passengers.transform.GetChild (3).GetComponent<SWS.splineMove> ().enabled = true;		passengers.transform.GetChild (3).GetComponent<Animator> ().SetBool ("Ready", true);
		
		passengers.transform.GetChild (4).GetComponent<SWS.splineMove> ().enabled = true;		passengers.transform.GetChild (4).GetComponent<Animator> ().SetBool ("Ready", true);
		
		passengers.transform.GetChild (5).GetComponent<SWS.splineMove> ().enabled = true;		passengers.transform.GetChild (5).GetComponent<Animator> ().SetBool ("Ready", true);

		// Hides every child of People, found in Awake.
		for (int i =0; i<people.transform.childCount; i++) {
			people.transform.GetChild(i).gameObject.SetActive(false);
		}
		
	}


	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Collider>().tag.Equals("Player")){

			isInParkingPosition = true;
			parkingImage.gameObject.SetActive(true);		
			
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(other.GetComponent<Collider>().tag.Equals("Player")){
			
			isInParkingPosition = false;
			parkingImage.fillAmount = 0;
			parkingImage.gameObject.SetActive(false);		

			
		}
	}
}
