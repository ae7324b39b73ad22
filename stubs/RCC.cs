// Stands in for the bought car controller asset: its camera, camera manager and car, with the members PlayerManager uses.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour {
	public Transform playerCar;
}

public class RCCCamManager : MonoBehaviour {
}

public class RCCCarControllerV2 : MonoBehaviour {
	public bool canControl;
	public bool engineRunning;

	// Switches the engine between running and stopped
	public void KillOrStartEngine () { engineRunning = !engineRunning; }
}
