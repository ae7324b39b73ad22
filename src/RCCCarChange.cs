using UnityEngine;

public class RCCCarChange : MonoBehaviour {
	public static bool selectScreen;                //True while the player is in a car

	// Shows the car controls in place of the robot controls
	public void CarContorlEnabled ()
	{
		PlayerManager player = GetComponent<PlayerManager> ();
		player.CarControl.SetActive (true);
		player.RobotControl.SetActive (false);
	}
}
