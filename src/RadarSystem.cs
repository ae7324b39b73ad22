using UnityEngine;

public class RadarSystem : MonoBehaviour {
	/// <summary>
	/// A finished transformation leaves it on the chosen robot.
	/// </summary>
	public GameObject Player;                       //The object the radar is centred on
}
