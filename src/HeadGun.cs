/*
 * Reports whether this object can see the player camera, using references taken in Awake from the
 * PlayerCam, GameController and GSet singletons.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class HeadGun : MonoBehaviour {

	public GameObject playerCam;
	public GameObject gameController;
	public GameController gc;
	public LayerMask eHeadLMask;

	void Awake () {
		playerCam = PlayerCam.playerCam.gameObject;	
		gameController = GameController.gc.gameObject;
		gc = GameController.gc;
		eHeadLMask = GSet.gset.eHeadLMask;
	}

	public bool Ray2Player () {
		Vector3 dir = playerCam.transform.position - transform.position;
		RaycastHit hit;
		// A masked collider nearer than the camera, or a camera more than 300 units away, makes
		// the result false.
		if (Physics.Raycast(transform.position,dir,out hit,300,eHeadLMask.value)) {
			if (hit.transform.tag == "Player") {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
}
