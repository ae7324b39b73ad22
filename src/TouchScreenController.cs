using UnityEngine;

//Touch controls of the robot, turned on and off by PlayerManager
public class TouchScreenController : MonoBehaviour {
}
