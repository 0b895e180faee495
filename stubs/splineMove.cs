// Stand-in for the paid waypoint plugin (SWS): enabling a splineMove starts a passenger on its path.
// The walk and its arrival are the host's part (example/, the "arrive" command).
using UnityEngine;

namespace SWS {
	public class splineMove : MonoBehaviour {
	}
}
