/*
 * Handles the player car's trigger contacts: entering the next phase's PlayerStop trigger starts
 * that phase, and HideAll or HideAllInCar triggers tell GameController to hide objects.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.UI;
public class PlayerCar : MonoBehaviour {

	public GameObject gameController;
	public GameController gc;
	public GameObject player;
	public RigidController rc;
	// Use this for initialization
	void Start () {
		gameController = GameController.gc.gameObject;
		gc = gameController.GetComponent<GameController>();
		player = RigidController.rc.gameObject;
		rc = RigidController.rc;

	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag == "PlayerStop" && !other.gameObject.GetComponent<PhaseControl>().alreadyTriggered) {
			// Only PhaseID activePhaseID + 1 starts; from -1, before any phase, that is phase 0,
			// and activePhaseID is set to 0 first.
			if (gc.activePhaseID + 1 == other.gameObject.GetComponent<PhaseControl>().PhaseID) {
				if (gc.activePhaseID == -1) {
					gc.activePhaseID = 0;
				}
				Debug.Log("active");
				other.gameObject.GetComponent<PhaseControl>().StartOnTrigger();
			}
		}
        if (other.tag == "HideAll")
        {
            Destroy(other.gameObject);
            gc.HideAll();
        }
		if (other.tag == "HideAllInCar")	{
            // Disabled at once so it fires only once; the first target enemy is retargeted, and
            // the trigger is destroyed 2 seconds later.
            other.gameObject.GetComponent<Collider>().enabled = false;
			gc.HideAllInCar(other.gameObject.GetComponent<HideInCar>().car);
			if (gc.listTargetEnemySpawn.Count > 0) {
				gc.currentTargetEnemySpawn = gc.listTargetEnemySpawn[0];
				gc.IndicatorTarget();
			}
			Destroy(other.gameObject,2);
		}
	}
}
