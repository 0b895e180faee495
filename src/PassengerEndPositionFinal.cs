/*
 * Counts each passenger reaching the final stop into FinalPositionScript.PassengerCount, disables
 * it so it counts once, and hides the game buttons.
 */
using UnityEngine;

public class PassengerEndPositionFinal : MonoBehaviour {
	public GameObject levelComplete;
	// Use this for initialization
	void Start () {
		
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Collider>().tag.Equals("Passengers")){
			FinalPositionScript.PassengerCount++;
			other.gameObject.SetActive(false);
			GameObject.FindObjectOfType<GameplayScript>().HideGameButtons();
		}
	}
}
