/*
 * Publishes the first instance and its Camera statically; later duplicates destroy only this
 * component.
 */
using UnityEngine;

public class PlayerCam : MonoBehaviour {
	public static PlayerCam playerCam;
	public static Camera wCamera;
	void Awake () {
		if ( playerCam == null) {
			playerCam = this;
		} else if (playerCam != this) {
			Destroy(this);
		}	

		wCamera = GetComponent<Camera>();
	}	
}
