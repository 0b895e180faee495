/*
 * A variant of the final stop with no passengers: after about one second inside the trigger it
 * parks the bus at this transform, points the camera at pivot and sets isgameComplete so Update
 * spins the pivot. 1.5 seconds later DriveBusAgain shows the win dialog and stops the spin.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;


public class FinalPositionScript1 : MonoBehaviour {
	
	
	bool isInParkingPosition, isReadyTostartParking;
	public Image parkingImage;
	Rigidbody Bus;
	GameObject pivot;
	public static int PassengerCount;
	bool isgameComplete;
	bool isPassengerIsInTheBus;

	void Awake()
	{
		// Found in Awake, since both ActivateParking and Update use it.
		pivot = GameObject.Find ("pivot");
	}
	
	// Use this for initialization
	void Start () {
		isgameComplete = false;
		PassengerCount = 0;
		isPassengerIsInTheBus = false;
		isInParkingPosition = false;
		isReadyTostartParking = false;
		Invoke ("findBus", 1f);
		
	}
	
	void findBus()
	{
		Bus = GameObject.Find ("Bus").GetComponent<Rigidbody>();
	}
	// Update is called once per frame
	void Update () {
		
		// The bar fills by one per second; when it is full, the else branch parks once, guarded by
		// isReadyTostartParking.
		if (isInParkingPosition && parkingImage.fillAmount < 1f && isReadyTostartParking == false) {
			parkingImage.fillAmount += Time.deltaTime;
		}
		else if (isInParkingPosition && isReadyTostartParking == false) {
			ActivateParking ();	
		}
		if(PassengerCount==6 && isPassengerIsInTheBus == false){	
			DriveBusAgain();
		}
		// isgameComplete is true only from ActivateParking to DriveBusAgain: the pivot turns 90
		// degrees a second.
		if (isgameComplete) {
			pivot.transform.localEulerAngles += new Vector3(0,Time.deltaTime*90,0);
		}
	}
	
	void DriveBusAgain()
	{
		// Setting this keeps the PassengerCount check in Update from showing the win dialog again.
		isPassengerIsInTheBus = true;
		GameObject.FindObjectOfType<GameplayScript> ().ShowGameComplete ();
		isgameComplete = false;
	}
	
	void ActivateParking()
	{
		FindObjectOfType<VehicleCameraController> ().smoothFollowSettings.followVelocity = false; 
		FindObjectOfType<VehicleCameraController> ().target = pivot.transform;
		parkingImage.fillAmount = 0;
		isReadyTostartParking = true;
		// Only x and z come from this trigger; the bus keeps its height.
		Bus.transform.position = new Vector3 (transform.position.x, Bus.transform.position.y, transform.position.z);
		Bus.transform.rotation = transform.rotation;
		Bus.isKinematic = true;
		isgameComplete = true;
		// Hides this object's first child once parking has started.
		gameObject.transform.GetChild (0).gameObject.SetActive (false);
		Invoke ("DriveBusAgain",1.5f);
	}
	
	public void DoorOpenButtonClicked()
	{
		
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
