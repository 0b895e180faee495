/*
 * Runs the pickup stop: once the bus has stayed about one second inside this trigger, it parks the
 * bus here, opens the doors and sends six passengers walking, while the camera follows pivot and
 * LookAtTarget faces the final stop. PassengerEndPosition counts arrivals in the static
 * PassengerCount; at six the bus is released, this stop turns off, the final stop turns on and the
 * doors close.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;

public class ParkingPositionScript : MonoBehaviour {

	bool isInParkingPosition;
	bool isReadyTostartParking;
	public Image parkingImage;
	GameObject Bus;
	public static int PassengerCount;
	GameObject finalPosition;
	bool isPassengerIsInTheBus;
	/// <summary>
	/// Static so FinalPositionScript can open the same doors; each child needs an Animator with an
	/// open flag.
	/// </summary>
	public static GameObject doors;

	void Awake()
	{
		doors = GameObject.Find ("busbody");
		// Looked up in Awake while it is still active, since GameObject.Find does not return
		// inactive objects and Start hides it.
		finalPosition = GameObject.Find("FinalPosition");
	}

	// Use this for initialization
	void Start () {

		PassengerCount = 0;
		isPassengerIsInTheBus = false;
		finalPosition.SetActive (false);
		isInParkingPosition = false;
		isReadyTostartParking = false;
		// Bus is null for the first second, so ActivateParking must not run earlier.
		Invoke ("findBus", 1f);

	}

	void findBus()
	{
		Bus = GameObject.Find ("Bus");
	}
	// Update is called once per frame
	void Update () {
	
		// The bar gains one per second, so about one second inside the trigger starts parking.
		if (isInParkingPosition && parkingImage.fillAmount < 1f && isReadyTostartParking == false) {
			parkingImage.fillAmount += Time.deltaTime;

		}
		else if (isInParkingPosition && isReadyTostartParking == false) {

			ActivateParking ();

		}
		if(PassengerCount==6 && isPassengerIsInTheBus == false){
			
			DriveBusAgainforOtherPassengers();
		}
	}

	void DriveBusAgainforOtherPassengers()
	{
		
		FindObjectOfType<VehicleCameraController> ().smoothFollowSettings.followVelocity = true;
		FindObjectOfType<VehicleCameraController> ().target = GameObject.Find ("CoM").transform;
		// Set first so the six-passenger check in Update runs this once.
		isPassengerIsInTheBus = true;
		Bus.GetComponent<Rigidbody>().isKinematic = false;
		// Turning this object off also stops its Update and trigger callbacks.
		gameObject.SetActive (false);
		finalPosition.SetActive (true);
		for (int i =0; i<doors.transform.childCount; i++) {
			doors.transform.GetChild(i).GetComponent<Animator>().SetBool("open",false);
		}
	}
	void ActivateParking()

	{
		gameObject.transform.GetChild (0).gameObject.SetActive(false);
		FindObjectOfType<VehicleCameraController> ().smoothFollowSettings.followVelocity = false; 
		FindObjectOfType<VehicleCameraController> ().target = GameObject.Find ("pivot").transform;
		parkingImage.fillAmount = 0;
		isReadyTostartParking = true;
		// Only x and z come from this stop; the bus keeps its height and becomes kinematic so it
		// stays put.
		Bus.transform.position = new Vector3 (transform.position.x, Bus.transform.position.y, transform.position.z);
		Bus.transform.rotation = transform.rotation;
		Bus.GetComponent<Rigidbody>().isKinematic = true;
		EnterPassengers ();
		FindObjectOfType<LookAtTarget> ().target = finalPosition.transform;
	}

	public void EnterPassengers()
	{
		// Needs a child named Passengers with at least six children, each with an Animator and a
		// splineMove.
		GameObject passengers = transform.FindChild ("Passengers").gameObject;
		passengers.transform.GetChild (0).GetComponent<Animator> ().SetBool ("Ready", true);
		passengers.transform.GetChild (0).GetComponent<SWS.splineMove> ().enabled = true;
		passengers.transform.GetChild (1).GetComponent<Animator> ().SetBool ("Ready", true);
		passengers.transform.GetChild (1).GetComponent<SWS.splineMove> ().enabled = true;
		passengers.transform.GetChild (2).GetComponent<Animator> ().SetBool ("Ready", true);
		passengers.transform.GetChild (2).GetComponent<SWS.splineMove> ().enabled = true;
		passengers.transform.GetChild (3).GetComponent<Animator> ().SetBool ("Ready", true);
		passengers.transform.GetChild (3).GetComponent<SWS.splineMove> ().enabled = true;
		passengers.transform.GetChild (4).GetComponent<Animator> ().SetBool ("Ready", true);
		passengers.transform.GetChild (4).GetComponent<SWS.splineMove> ().enabled = true;
		passengers.transform.GetChild (5).GetComponent<Animator> ().SetBool ("Ready", true);
		passengers.transform.GetChild (5).GetComponent<SWS.splineMove> ().enabled = true;
		for (int i =0; i<doors.transform.childCount; i++) {
			doors.transform.GetChild(i).GetComponent<Animator>().SetBool("open",true);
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
