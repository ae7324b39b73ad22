// Stands in for the bought vehicle camera asset: its fields only, as PlayerManager sets them.
using UnityEngine;

namespace EVP {
	public class VehicleCameraController : MonoBehaviour {
		public Transform target, targetFixedPosition;
		public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings ();

		public class SmoothFollowSettings {
			public float distance, height, viewHeightRatio, rotationDamping;
			public bool followVelocity;
		}
	}
}
