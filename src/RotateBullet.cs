using UnityEngine;

public class RotateBullet : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Rotate is relative to the current rotation, so the random yaw in [-180, 180] is added to
		// the spawn rotation.
		transform.Rotate (new Vector3(0,Random.Range(-180f,180f),0));
	}
}
