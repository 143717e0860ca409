/*
 * Drives one pooled enemy through spawning, walking stop points on a NavMeshAgent, facing the
 * player, aiming, firing, taking hits, hiding and dying. Awake reads the mission and hit points
 * from GSet and caches GameController, CircleIndicator and the camera. Spawn resets state,
 * registers the enemy as an indicator target when its spawner is the first or current target, and
 * starts Stand. Stand, Aim and Fire run in turn; a hit breaks in through WaitToFire. Death or
 * hiding runs PoolTime, which destroys the spawner and deactivates the enemy. Only mission 1
 * walks, and only the current target reaches DamageToPlayer.
 */
using UnityEngine;

using System.Collections;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
public class enemyController : MonoBehaviour {

	public List<GameObject> vis; //visual field
	public GameObject eHead;
	public GameObject blood;

	public GameObject pivot;
	public GameObject firePos;
    /// <summary>
    /// Seconds after a hit before getHit clears and firing resumes.
    /// </summary>
    public float waitHitToFire = 0.7f;

    public Collider enemyCollider;

    public GameObject playerCam;
    public GameObject enemyLookAt;

    public bool enemyMove = false;
    /// <summary>
    /// Number of stop points walked; the path ends at index numberofTarget - 1.
    /// </summary>
    public int numberofTarget;
    public int lookTarget;
    public bool isMoveNow = false;
    public bool isFiring = false;
    public bool aimWhenReachTarget = false;

    private Animator anim;

    private GameObject player;
    public float zgravity = 1000F;

    public float hitPoints = 10F;
    public float startHitPoints = 10F;
    public float mindamTime = 1.5f;
    public float maxdamTime = 2f;
    public int iDamage = 2;

	public float pY; 
	public bool isStand=false;
	public float moveSpeed = 0.5f;
	public float minDistance = 0.3f;
	
	public Vector3 targetID;
	private Vector3 correctTarget;

	public GameObject gameController;
	public GameController gc;
    public CircleIndicator cc;
	public int curTarget=0;
	public int mission;
	public SpawnEnemy spawnE;
	public GameObject hidePoint;
	public GameObject muzzle;
	private UnityEngine.AI.NavMeshAgent agent;
    public bool HasPath, PathPending, PathStale;
    public UnityEngine.AI.NavMeshPathStatus PathStatus = UnityEngine.AI.NavMeshPathStatus.PathInvalid;
    private float _smoothAngle;
    /// <summary>
    /// alreadyDead keeps Dead from running twice; isWaitingForDeactivated keeps PoolTime from being
    /// scheduled twice.
    /// </summary>
    public bool alreadyDead = false;
    public bool isWaitingForDeactivated = false;

	public bool isHeadshot = false;

    public float angle;
    public float speed;
    private Vector3 localDesiredVelocity;
    public bool lookAtCam;
    public bool islookingheight;
    private Quaternion lookRotation;

    private void Awake()
    {
        mission = GSet.gset.mission;

        hitPoints = startHitPoints = GSet.gset.eHitPoints;
        // Mission 2 enemies never use navigation, so the agent is turned off from the start.
        if (mission == 2)
        {
            GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        }
        gameController = GameController.gc.gameObject;
		gc = GameController.gc;
        cc = CircleIndicator.cc;
        lookHeight = gc.lookHeight;
        playerCam = PlayerCam.playerCam.gameObject;
        // Requires a child with an EnemyLook component.
        enemyLookAt = GetComponentInChildren<EnemyLook>().gameObject;
    }

    private void OnEnable()
    {
        // agent is cached only by Spawn in mission 1, so this restarts navigation only for pooled
        // enemies that have been spawned before.
        if (agent)
        {
            agent.enabled = true;
        }
    }
    public void ResetWhenSpawn()
    {
        isHeadshot = false;
        hitPoints = startHitPoints;
        isFiring = false;
        isStand = false;
        _smoothAngle = 0;
        alreadyDead = false;
    }

	void Start () 
    {
        spawnE = GetComponentInParent<SpawnEnemy>();
        anim = GetComponent<Animator>();
        anim.SetBool("crouch2stand", true);
        enemyCollider = GetComponent<Collider>();
        player = RigidController.rc.gameObject;
        // In mission 1, Update turns the enemy itself, so the agent's own rotation is switched
        // off.
        if (mission == 1)
            agent.updateRotation = false;

    }

    /// <summary>
    /// Restores each int, float and bool parameter to the controller default; triggers are left as
    /// they are.
    /// </summary>
    public static void ResetParameters(Animator animator)
    {
        foreach (var param in animator.parameters)
        {
            switch(param.type)
            {
                case AnimatorControllerParameterType.Int:
                    animator.SetInteger(param.name, param.defaultInt);
                    break;
                case AnimatorControllerParameterType.Float:
                    animator.SetFloat(param.name, param.defaultFloat);
                    break;
                case AnimatorControllerParameterType.Bool:
                    animator.SetBool(param.name, param.defaultBool);
                    break;
            }
        }
    }

	/// <summary>
	/// With 10 hit points, a hit of 6 leaves 4 and restarts the fire delay; a second hit of 6
	/// leaves -2 and calls Dead; any later hit returns early.
	/// </summary>
	public void ApplyDamage(float damage)
	{
		if (hitPoints <= 0) 
		{
			return;
		}

		hitPoints -= damage;
		GetHit ();
	}

    public void EnemyLook()
    {
        enemyLookAt.transform.LookAt(targetID);
        // Only the helper's world yaw is copied onto the enemy's local Y rotation, so the enemy
        // never tilts.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, enemyLookAt.transform.eulerAngles.y, transform.localEulerAngles.z);
    }

    void OnTriggerEnter(Collider other)
    {
		// Only mission 2 enemies with an assigned hide point react; touching that point consumes
		// it and hides the enemy.
		if (mission != 2 || hidePoint == null)
			return;
		if (other.gameObject == hidePoint)
		{
			Destroy(other.gameObject);
			Hide ();
		}
    }

    void OnAnimatorMove()
    {
        if (mission == 2)
            return;
        {
            if (isMoveNow && Time.deltaTime > 0)
            {
                // Root motion drives the agent: 0.05 units of animation over 0.02 s gives 2.5
                // units/s; a zero deltaTime is skipped to avoid dividing by it.
                agent.velocity = (anim.deltaPosition / Time.deltaTime);
            }
        }
    }
    // Update is called once per frame
    void Update () 
    {
        if (Time.timeScale == 0)
            return;
        if (isMoveNow && mission==1)
        {
            HasPath = agent.hasPath;
            PathPending = agent.pathPending;
            PathStale = agent.isPathStale;
            PathStatus = agent.pathStatus;

            anim.SetBool("moveNow", true);
            // An invalid path counts as arrival, so the enemy moves on to the next point instead
            // of stalling.
            if ((agent.enabled && agent.remainingDistance <= agent.stoppingDistance && !PathPending) || PathStatus == UnityEngine.AI.NavMeshPathStatus.PathInvalid)
            {

                // With numberofTarget 3 the enemy visits points 0, 1 and 2, then stops.
                if (curTarget < numberofTarget-1)
                {
                    curTarget++;
                    targetID = spawnE.stopPoints[curTarget].transform.position;
                    agent.destination = targetID;
                }
                else
                {
                    isMoveNow = false;
                    anim.SetFloat("speed",0f);
                    anim.SetBool("moveNow", false);
                }
            }
            else
            {
                localDesiredVelocity = transform.InverseTransformVector(agent.desiredVelocity);
                // Angle in the enemy's frame: 0 is straight ahead, +90 to the right; speed is the
                // forward part, fed to the animator with 0.1 s damping.
                angle = Mathf.Atan2(localDesiredVelocity.x, localDesiredVelocity.z) * Mathf.Rad2Deg;

                _smoothAngle = Mathf.MoveTowardsAngle(_smoothAngle, angle, 80.0f * Time.deltaTime);
                speed = localDesiredVelocity.z;
                anim.SetFloat("speed", speed, 0.1f, Time.deltaTime);
                if (agent.desiredVelocity.sqrMagnitude > Mathf.Epsilon)
                {
                    if (Mathf.Abs(angle) < 360.0f)
                    {
                        lookRotation = Quaternion.LookRotation(agent.desiredVelocity, Vector3.up);
                        // At 60 fps the Slerp factor is about 0.83, so the turn nearly snaps to
                        // the travel direction.
                        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, 50.0f * Time.deltaTime);
                    }
                }
            }

        }
        else
        {
            //turn to target
            // Far above or below the player (or with lookAtCam set) the enemy tilts to face the
            // camera fully; the agent is then turned off because it would fight that rotation.
            if (mission == 2 || (Mathf.Abs(playerCam.transform.position.y - transform.position.y) < lookHeight && lookAtCam == false))
            {
                // The camera position is flattened to the enemy's height, so only yaw changes.
                correctTarget = new Vector3(playerCam.transform.position.x, transform.position.y, playerCam.transform.position.z);
                transform.LookAt(correctTarget);
            }
            else
            {
                correctTarget = playerCam.transform.position;
                transform.LookAt(correctTarget);
                islookingheight = true;
                agent.enabled = false;
            }
            // Aim clears aimWhenReachTarget, so it starts only once after each Stand.
            if (aimWhenReachTarget && !isFiring)
            {
                StartCoroutine("Aim");    
            }
        }
	}

    /// <summary>
    /// Cancels pending attacks, plays the hide animation, tells GameController the spawner is gone,
    /// and schedules pooling unless it is already scheduled.
    /// </summary>
    public void Hide()
    {
        StopCoroutine("Fire");
        StopCoroutine("Aim");
        anim.SetBool("Hide", true);
        gc.EnemyDisappear(spawnE.gameObject);
        if (!isWaitingForDeactivated)
            StartCoroutine(PoolTime(1.5f));
    }

	/// <summary>
	/// The enemy is unparented before its spawner is destroyed so it is not destroyed with it, then
	/// deactivated for reuse.
	/// </summary>
	public IEnumerator PoolTime(float fTime)
	{
        isWaitingForDeactivated = true;
        yield return new WaitForSeconds(fTime);
        ResetParameters(anim);
        if(mission != 2)
            GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
		transform.parent = null;
		Destroy (spawnE.gameObject);
		gameObject.SetActive (false);
	}

	public void Spawn(){
        ResetWhenSpawn();
        anim = GetComponent<Animator>();
        ResetParameters(anim);
        if (mission != 2)
        {
            HasPath = false;
            PathPending = false;
            PathStale = false;
            PathStatus = UnityEngine.AI.NavMeshPathStatus.PathInvalid;
            gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
        }
        isWaitingForDeactivated = false;

		// Outside mission 1, agent is never cached here.
		if (mission == 1)
		{
			agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		}

		spawnE = GetComponentInParent<SpawnEnemy> ();
		// For the first target spawner, the indicator gets this enemy's object, visual field and
		// head directly.
		if(spawnE.gameObject == gc.firstTargetEnemySpawn)
		{
            cc.enemyAvailable = true;
			cc.obj=gameObject;
			cc.vis=vis;
            cc.eHead = eHead;
            cc.bip = eHead;
        }
        if (spawnE.gameObject == gc.currentTargetEnemySpawn)
        {
			gc.curTargetEnemy = gameObject;
            cc.enemyAvailable = true;
			gc.SetFirstIndicatorTarget ();
		}
		// Only mission 1 enemies with enemyMove head for stop point 0; spawnE.stopPoints must hold
		// at least numberofTarget entries.
		if (!enemyMove || mission!=1)
		{
			isMoveNow=false;
		}
		else {
			curTarget = 0;
			targetID = spawnE.stopPoints [curTarget].transform.position;
			agent.destination = targetID;
		}
		StartCoroutine("Stand");  

	}
	
	void GetHit()
    {
        gc.EnemyPain();
		StopCoroutine ("Aim");
		StopCoroutine ("WaitToFire");

		if (IsTargetEnemy())
        {
            gc.isHurtingPlayer = false;
        }

        // Random.Range with int bounds excludes the upper bound, so hittype is 0 or 1.
        anim.SetFloat("hittype", UnityEngine.Random.Range(0, 2));
		anim.SetBool("getHit", true);
        if (hitPoints <= 0 && !alreadyDead)
        {
            alreadyDead = true;
            Dead();
        }
        else
        {
            StartCoroutine("WaitToFire");
        }
	}

    public float lookHeight;

    /// <summary>
    /// Same teardown as PoolTime, but with no delay, no hide or death animation, no kill count and
    /// no GameController notice.
    /// </summary>
    public void DieImmediately()
    {
        gameObject.transform.parent = null;
        ResetParameters(anim);

        if(mission != 2)
            GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        Destroy(spawnE.gameObject);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A headshot picks death animation 2; any other death picks 0 or 1.
    /// </summary>
    void Dead()
    {
        if (!isWaitingForDeactivated)
            StartCoroutine(PoolTime(1.5f));
        gc.eKill++;
        gc.EnemyDisappear(spawnE.gameObject);
        isMoveNow = false;
        if (isHeadshot)
        {
            anim.SetFloat("deadtype", 2 );
            Debug.Log("hsss");
        }
        else
        {
            anim.SetFloat("deadtype", UnityEngine.Random.Range(0, 2));
        }
        anim.SetBool("isDead",true);
    }


    IEnumerator WaitToFire()
	{
        gc.isHurtingPlayer = false;
		yield return new WaitForSeconds (waitHitToFire);
        anim.SetBool("getHit", false);
		// A moving enemy does not fire back after a hit.
		if(!isMoveNow)
			Fire();

	}

	/// <summary>
	/// Aiming is blocked during the one-second stand-up; afterwards Update's facing branch starts
	/// Aim once the enemy is not moving.
	/// </summary>
	IEnumerator Stand()
	{
		isStand=true;
		aimWhenReachTarget = false;
		yield return new WaitForSeconds (1f);
		if(enemyMove)
		isMoveNow = true;
		aimWhenReachTarget = true;
	}

	IEnumerator Aim()
	{
		anim.SetBool ("aimNow", true);
        aimWhenReachTarget = false;
		yield return new WaitForSeconds (gc.aimToAttackTime);
		Fire ();
	}

    /// <summary>
    /// Compares against the first enemyController under the current target spawner; false when
    /// there is no spawner or no controller.
    /// </summary>
    public bool IsTargetEnemy()
    {
        if (gc.currentTargetEnemySpawn == null || gc.currentTargetEnemySpawn.GetComponentInChildren<enemyController>() == null)
        {
            return false;
        }
        if ((gameObject == gc.currentTargetEnemySpawn.GetComponentInChildren<enemyController>().gameObject))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every enemy plays its fire animation, but only the current target is marked as firing in
    /// GameController. It damages the player only once the reticle has caught it and no damage is
    /// in progress; otherwise CircleIndicator deals the damage when its glide arrives.
    /// </summary>
    public void Fire()
    {
        if (gc.currentTargetEnemySpawn == null || gc.currentTargetEnemySpawn.GetComponentInChildren<enemyController>() == null)
        {
            return;
        }
        if (gameObject == gc.currentTargetEnemySpawn.GetComponentInChildren<enemyController>().gameObject)
        {
            gc.targetEnemyIsFiring = true;
            if (gc.isIndicatorCatch && !gc.isHurtingPlayer)
            {
                gc.DamageToPlayer();
            }
        }
        //fire to player
        isFiring = true;
        anim.SetBool("fireNow", true);
    }

}
