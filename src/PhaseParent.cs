/*
 * Holds one static instance with references to the phase spawn parents and stop points. A later
 * duplicate removes only this component, and Start caches the controller object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class PhaseParent : MonoBehaviour {

	public GameObject testTarget, enemySpawnParent, enemyStopParent, hosSpawnParent, itemsParent, hosStopParent;
	public GameObject gameController, player ;
	public List<GameObject> arrPStopPoint;
	public Dictionary<int,GameObject> dcPhase ;
	public GameObject currentPhase, nextPhase;

	public bool setDrawGizmos = true;

	public static PhaseParent phaseP;

	void Awake () {
		if ( phaseP == null) {
			phaseP = this;
		} else if (phaseP != this) {
			Destroy(this);
		}	
	}

	void Start () {
		gameController = GameController.gc.gameObject;
		
	}
}
