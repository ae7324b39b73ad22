// Stands in for the bought joystick asset: its fields only, as PlayerManager sets them.
using UnityEngine;

public class EasyJoystick : MonoBehaviour {
	public Transform XAxisTransform, YAxisTransform;
	public bool enableXaxis;
	public Texture areaTexture;
	public float xAxisGravity, yAxisGravity;
	public Vector2 speed;
}
