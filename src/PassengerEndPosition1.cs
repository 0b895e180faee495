using UnityEngine;

public class PassengerEndPosition1 : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Collider>().tag.Equals("Passengers")){
			// Counts arrivals without revealing anything in People.
			ParkingPositionScript.PassengerCount ++;
			other.gameObject.SetActive(false);
		}
	}
}
