/*
 * Counts passengers reaching the bus: Start hides every child of People, and each arrival reveals
 * the next one in order.
 */
using UnityEngine;

public class PassengerEndPosition : MonoBehaviour {
	GameObject people;
	void Awake()
	{
		people = GameObject.Find ("People");
	}
	
	// Use this for initialization
	void Start () {
		for (int i =0; i<people.transform.childCount; i++) {
			people.transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Collider>().tag.Equals("Passengers")){
			// Index 0 is shown first; the passenger is then disabled so it counts once.
			people.transform.GetChild(ParkingPositionScript.PassengerCount).gameObject.SetActive(true);
			ParkingPositionScript.PassengerCount ++;
			other.gameObject.SetActive(false);
		}
	}
}
