/*
 * Drives one phase of a level. When the player's car enters its trigger, StartOnTrigger fires
 * once: phase 0 activates itself, while later phases defer to GameController.ChangePhase.
 * ActivePhase points the player rig at the stop point of GameController's active phase, and
 * StartPhase hands this phase's hostage and enemy spawn lists to GameController and activates the
 * spawners. The mission number, copied in Start, decides whether those lists replace or add to
 * GameController's lists, and how the enemy indicator is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using System.Linq;

public class PhaseControl : MonoBehaviour {
	public int PhaseID ;
	public bool setRotation, clone ;
	public Quaternion rotationTarget;
	public int mission;
	public float setFOV;
	public GameObject player, objTemp, gameController;
	public GameController gc;
	public CircleIndicator cc;
	public bool samePos ;
	public bool alreadyTriggered ,hasNoEnemy, hasNoHos, hasNoItems;
	public List<GameObject> listTargetEnemy, listNotTargettedEnemy, listHostageSpawn, ItemSpawn, listCarsSpawn ;
	public bool isWaitingForChangePhase ;
	public float timeToChangePhase = 2f;

	void Start () {
		player = RigidController.rc.gameObject;
		gameController = GameController.gc.gameObject;
		gc = GameController.gc;
		cc = CircleIndicator.cc;
		mission = gc.mission;
		// The hasNo flags are fixed at Start from the Inspector lists; StartPhase later reads
		// hasNoHos.
		if ( listTargetEnemy.Count == 0 && listNotTargettedEnemy.Count == 0) {
			hasNoEnemy = true;
		}
		if (listHostageSpawn.Count == 0) {
			hasNoHos = true;
		}
		if (ItemSpawn.Count == 0) {
			hasNoItems = true;
		}
	}

	public void StartOnTrigger () {
		alreadyTriggered = true;
		// Disabling the collider and setting alreadyTriggered keep the phase from starting twice.
		GetComponent<Collider>().enabled = false;

		if (PhaseID == 0) {
			player = RigidController.rc.gameObject;
			ActivePhase();
		} else {
			gc.ChangePhase();
		}
	}

	public void ActivePhase () {
		Debug.Log("phaseID" + PhaseID);
		gc = GameController.gc;

		gameController = GameController.gc.gameObject;
		// The stop point comes from gc.activePhaseID, not from this PhaseID.
		RigidController.rc.stopTarget = gc.arrPStopPoint[gc.activePhaseID].transform.position;
		
		if (mission == 2) {
			foreach (var item in listCarsSpawn) {
				item.SetActive(true);
				item.GetComponent<CarID>().StartZ();
				item.GetComponent<CarAIControl>().gameController = gameController;
				item.GetComponent<CarAIControl>().playerCar = gc.playerCar;
			}
		} else {
			RigidController.rc.SetStopPointOnGround(ref RigidController.rc.stopTarget);
		}

		if (setFOV > 0) {
			RigidController.rc.setFOV = setFOV;
		}

		// Outside mission 2, a new position or testing mode only turns the rig toward the stop
		// target; mission 2 phases and samePos phases go on to PrepareRotating.
		if (mission != 2) {
			if ( !samePos || RigidController.rc.isTesting) {
				RigidController.rc.LookStopTarget();
				return;
			}
		}
	
		RigidController.rc.PrepareRotating();
	}

	public void StartPhase () {
		gc.phaseHosOnly = false;
		isWaitingForChangePhase = false;

		if (listHostageSpawn.Count != 0) {
			//if exist hostage
			if (mission == 2) {
				// Iterates over a copy because entries are removed from listHostageSpawn.
				foreach (var item in listHostageSpawn.ToList()) {
					// Leaves out spawns whose parent car already holds a hostage controller.
					if (item.GetComponentInParent<CarID>().gameObject.GetComponentInChildren<hosController>()!= null) {
						listHostageSpawn.Remove(item);
					}
				}

				// In mission 2 the GameController lists grow phase by phase; other missions
				// replace them with this phase's lists.
				gc.listHostageSpawn = gc.listHostageSpawn.Concat(listHostageSpawn).ToList();
			} else {
				gc.listHostageSpawn = listHostageSpawn;
			}
		}
		if (listTargetEnemy.Count != 0) {
			//if exist enemy
			if (mission == 2) {
				gc.listTargetEnemySpawn = gc.listTargetEnemySpawn.Concat(listTargetEnemy).ToList();
				gc.listNotTargettedEnemySpawn = gc.listNotTargettedEnemySpawn.Concat(listNotTargettedEnemy).ToList();
			} else {
				gc.listTargetEnemySpawn = listTargetEnemy;
				gc.listNotTargettedEnemySpawn = listNotTargettedEnemy;
			}

			if (mission != 3) {
			// Outside mission 3 the first entry becomes both the current and the first target; in
			// mission 2 that entry can come from an earlier phase.
			gc.currentTargetEnemySpawn  = gc.firstTargetEnemySpawn = gc.listTargetEnemySpawn[0];
			}

			// && binds tighter than ||, so this targets the indicator in mission 3, or in mission
			// 2 from phase 1 on.
			if (mission == 3  || (mission == 2) && PhaseID >= 1) {
				gc.IndicatorTarget();
			}
		} else {
			if (mission == 3) {
				//activate enemy indicator
				cc.enemyAvailable = true;
			} else if ( mission == 1) {
				// In mission 1 with no target enemies, a phase without hostages moves on, and
				// otherwise it becomes hostage-only, aimed at the first hostage spawn.
				cc.enemyAvailable = false;
				if (hasNoHos) {
					StartCoroutine("WaitToChangePhase");
				} else {
					gc.phaseHosOnly = true;
					gc.curTargetHosSpawn = listHostageSpawn[0];
				}
			} else {
				// Other missions keep the indicator only while the current target spawn still
				// holds an enemyController.
				if (gc.currentTargetEnemySpawn != null && gc.currentTargetEnemySpawn.GetComponentInChildren<enemyController>() != null) {
					cc.enemyAvailable = true;
				}
			}
		}

		foreach (var item in listHostageSpawn) {
			item.SetActive(true);
			// alreadySpawn is cleared before Active so that each spawner spawns again for this
			// phase.
			item.GetComponent<SpawnHost>().alreadySpawn = false;
			item.GetComponent<SpawnHost>().Active();
		}

		foreach (var item in listTargetEnemy.Concat(listNotTargettedEnemy)) {
			item.GetComponent<SpawnEnemy>().Active();
		}

		foreach (var item in ItemSpawn) {
			item.SetActive(true);
			item.GetComponent<ItemSpawnChild>().Active();
		}
	}

	public IEnumerator WaitForHostage () {
		Debug.Log(this.gameObject + "wait for hostage");

		isWaitingForChangePhase = true;
		// Waits timeToChangePhase seconds, 2 by default, before moving on.
		yield return new WaitForSeconds(timeToChangePhase);
		gc.ChangePhase();
	}

	public IEnumerator WaitToChangePhase () {
		// While the camera is being set, it rechecks every 1.5 seconds by starting a fresh copy of
		// itself, then changes phase.
		if (RigidController.rc.isSettingCam) {
			yield return new WaitForSeconds(1.5f);
			StartCoroutine("WaitToChangePhase");
		} else {
			gc.ChangePhase();
		}
	}

	public void DisablePhase () {
		this.gameObject.SetActive(false);
	}

}
