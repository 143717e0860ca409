/*
 * Tests whether this object can see the player camera; the three singletons it reads in Awake have
 * to be assigned before it wakes.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class eHead : MonoBehaviour {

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
		// Only the first collider hit in eHeadLMask counts, and it must carry the Player tag.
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
