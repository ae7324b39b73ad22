using UnityEngine;

/// <summary>
/// Only the static slot is used; Scene empties it at every level start.
/// </summary>
public class BuutonFunctionHandler : MonoBehaviour {
	public static GameObject CarObject;             //The car the player has climbed into, null on foot
}
