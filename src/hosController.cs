using UnityEngine;
using System.Collections;

/// <summary>
/// Pooled hostage, spawned by SpawnHost. Like enemyController it walks its spawner's stop points;
/// after the last one it runs back to target2 and out again repeatRun times, then hides. Shooting
/// it kills it and counts a hostage kill.
/// </summary>
[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
public class hosController : MonoBehaviour {

	public GameObject hidePoint;
	public int numberofTarget;
	public bool enemyMove;
	public int repeatRun;
	public Vector3 target2;
	public SpawnHost spawnH;
	public float hitPoints = 10;

	public int curTarget;
	public int curRun;
	public bool isRunningBack;
	public bool isMoveNow;
	public bool isWaitingForDeactivated;

	public GameController gc;
	private Animator anim;
	private UnityEngine.AI.NavMeshAgent agent;

	void Awake ()
	{
		// Spawn comes right after activation, before Start, so everything it uses is set here.
		gc = GameController.gc;
		anim = GetComponent<Animator> ();
		agent = GetComponent<UnityEngine.AI.NavMeshAgent> ();
	}

	/// <summary>
	/// Called by SpawnHost once the hostage is placed under it. repeatRun and target2 are set after
	/// this returns, so they are read only from Update.
	/// </summary>
	public void Spawn ()
	{
		hitPoints = 10;
		isWaitingForDeactivated = false;
		isMoveNow = false;
		isRunningBack = false;
		curTarget = 0;
		curRun = 0;
		enemyController.ResetParameters (anim);
		spawnH = GetComponentInParent<SpawnHost> ();
		// Only a walking hostage uses the agent; in mission 2 it rides in its car.
		agent.enabled = enemyMove;
		if (enemyMove) {
			GoTo (spawnH.stopPoints [curTarget].transform.position);
			isMoveNow = true;
		}
	}

	void GoTo (Vector3 target)
	{
		agent.destination = target;
		anim.SetBool ("moveNow", true);
		gc.HostageYell ();
	}

	void Update ()
	{
		if (Time.timeScale == 0 || !isMoveNow)
			return;
		// As in enemyController, an invalid path counts as arrival so the hostage never stalls.
		if ((agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending) || agent.pathStatus == UnityEngine.AI.NavMeshPathStatus.PathInvalid) {
			NextTarget ();
		}
	}

	void NextTarget ()
	{
		if (curTarget < numberofTarget - 1) {
			curTarget++;
			GoTo (spawnH.stopPoints [curTarget].transform.position);
		} else if (curRun < repeatRun) {
			// One run is back to target2 and out again to the last stop point.
			isRunningBack = !isRunningBack;
			if (isRunningBack) {
				GoTo (target2);
			} else {
				curRun++;
				GoTo (spawnH.stopPoints [curTarget].transform.position);
			}
		} else {
			anim.SetBool ("moveNow", false);
			Hide ();
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (gc.mission != 2 || hidePoint == null)
			return;
		if (other.gameObject == hidePoint) {
			Destroy (other.gameObject);
			Hide ();
		}
	}

	/// <summary>
	/// A hostage that is already hiding or dead is done, so it can't end its phase twice.
	/// </summary>
	public void Hide ()
	{
		if (isWaitingForDeactivated)
			return;
		isMoveNow = false;
		anim.SetBool ("Hide", true);
		StartCoroutine (PoolTime (1.5f));
		HostageDone ();
	}

	public void ApplyDamage (float damage)
	{
		if (isWaitingForDeactivated)
			return;
		hitPoints = 0;
		isMoveNow = false;
		agent.enabled = false;
		gc.hKill++;
		gc.HostagePain ();
		anim.SetBool ("isDead", true);
		StartCoroutine (PoolTime (1.5f));
		HostageDone ();
	}

	/// <summary>
	/// The hostage of a hostage-only phase ends that phase.
	/// </summary>
	void HostageDone ()
	{
		if (gc.mission == 1 && gc.phaseHosOnly && gc.curTargetHosSpawn == spawnH.gameObject) {
			gc.currentPhase.GetComponent<PhaseControl> ().StartCoroutine ("WaitForHostage");
		}
	}

	/// <summary>
	/// As enemyController.PoolTime: waits for the animation, destroys the spawner and deactivates
	/// this hostage for reuse.
	/// </summary>
	IEnumerator PoolTime (float fTime)
	{
		isWaitingForDeactivated = true;
		yield return new WaitForSeconds (fTime);
		DieImmediately ();
	}

	public void DieImmediately ()
	{
		// Unparent first, or destroying the spawner would destroy this pooled hostage too.
		transform.parent = null;
		enemyController.ResetParameters (anim);
		agent.enabled = false;
		Destroy (spawnH.gameObject);
		gameObject.SetActive (false);
	}
}
