// Stand-in for the paid vehicle-camera plugin (EVP): the follow target and setting that the stops
// change. It moves no camera.
using UnityEngine;

namespace EVP {
	public class VehicleCameraController : MonoBehaviour {
		public Transform target;
		public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings ();

		public class SmoothFollowSettings {
			public bool followVelocity = true;
		}
	}
}
