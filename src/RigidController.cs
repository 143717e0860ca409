/*
 * Moves a Rigidbody capsule player through a scripted sequence of phases. It turns toward a stop
 * point, walks there, then eases body yaw, camera pitch and field of view to goals from the game
 * controller before the phase starts. LookStopTarget begins the turn, and Update runs the turn,
 * the walk and the camera easing frame by frame, driven by the flags isRotatingToStopPoint,
 * finRotToStopPoint, stopNow and isSettingCam. PrepareRotating links arrival to camera setup and
 * starts the phase, while NextPhase and MoveToTestTarget interrupt the sequence and ask the game
 * controller to change phase. In mission 2 it also keeps the camera yawed toward the current
 * enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class RigidController : MonoBehaviour
{
	public GameObject mainCamRoot;
	public bool step = true;
	public AudioClip[] concrete;
	public float proneSpeed = 1.0f;
	public float crouchSpeed = 2.0f;
	public float walkSpeed = 8.0f;
	public float audioStepLengthWalk = 0.45f;
	public float runSpeed = 20.0f;
	public int fallDamageMultiplier = 2;
	public float inAirControl = 0.1f;
	public float gravity = 20.0f;
	public float maxVelocityChange = 10.0f;
	public bool canJump = true;
	public float jumpHeight = 2.0f;
    public bool isDynamic;
	public LayerMask gLMask;
	private float speed = 10.0f;
	private bool limitDiagonalSpeed = true;

	private float normalHeight = 0.5f;
	private float crouchHeight = -0.2f;
	private float crouchingHeight = 0.3f;
	public float proneHeight = -0.7f;

    public float moveSpeed = 2.0f;
    public GameObject testTarget;
    public GameObject playerCam;
	public GameObject mLook;
	/// <summary>
	/// Static handle to the first instance that ran Awake; later instances remove their own
	/// component, so other scripts reach the player through RigidController.rc.
	/// </summary>
	public static RigidController rc;
	[Header("Rigid")]
    public bool hMouseLookEnable;
	public bool stopNow;
    public bool canMouseLookToggle;
    public Vector3 targetVelocity = Vector3.zero;
    public float runSkillLevel;
    public float gravitySkillLevel;
    public float climbSpeed = 10.0f;
    /// <summary>
    /// Squared once in Start (0.5 becomes 0.25), so any comparison with it must use a squared
    /// distance.
    /// </summary>
    public float minDistance = 0.5f;
    public float rotateSpeed = 3.0f;
    public float rotateLvl2 = 3.0f;
    /// <summary>
    /// Tolerance in degrees: when an eased yaw or pitch is closer than this to its goal, the angle
    /// is snapped to the goal and that step is marked done.
    /// </summary>
    public float minDistanceAngle = 0.01f;
    public float toVel = 25.0f;
    public float maxVel = 150.0f;
    public float maxForce = 400.0f;
    public float gain = 50.0f;
    public Vector3 dist;
    public Vector3 disC;
    public Vector3 disA;
    public Vector3 velocity;
    public Vector3 velocityChange;
    public Vector3 velChange;
    public Vector3 v1; public Vector3 v2;
    public float preDis;
    public float curDis;
    public float mina = 0.85f;
    public float maxa = 1.15f;
    public float rana = 1f;

    public Vector3 distAngle;
    public Vector3 pos;
    public Vector3 distCamAngle;
    public float pTime;
    public float gy; public float fx;
    public float fy; public float inputX; public float inputY;
    [Space(10)][Range(5f,9f)][Header("ssggs")]
    public bool grounded;
    public float heightPl = 4.526208f;

    private bool sliding;
    public float inputModifyFactor;
    public float ztx; public float zty; public float zx; public float zy;
    public float ranrot; public float dtx; public float dty; public float tY; public float tX;
    public float currentFOV;
    public GameObject fallAnimGO;
    public AudioClip fallSound;
    public GameObject playerWeapons;
    public GameObject rootGObject;
    private RaycastHit hit;
    private Transform myTransform;
    private float rayDistance;
    private GameObject mainCameraGO;
    public GameObject gameController;
    public GameController gc;
    public CircleIndicator cc;
    private GameObject weaponCameraGO;
    public int state;

    public bool onLadder;
    public bool isTesting;
    public bool beingTest;
    public bool testWaiFinishRotate;
    public bool canClimb;
    /// <summary>
    /// Walk destination; SetStopPointOnGround can lift it so the capsule centre rests half a
    /// collider height above the ground.
    /// </summary>
    public Vector3 stopTarget;
    public GameObject playerLook;
    public float rotateX;
    public float rotateY;
    public float rotateZ;
    public Quaternion tempRotation;
    private Rigidbody rBody;
    public float setFOV;
    public bool fovAlreadySet;
    public bool rotatingPlayerAlreadySet;
    public bool rotatingCamAlreadySet;
    public int testPhaseID;
    public int activePhaseIDTemp;
    public Vector3 avarageECar;

    public float ply;
	private CapsuleCollider coll;
	public Dictionary<int, GameObject> dcPhase;
	public bool changePhaseNow;
	public int phaseID;
	public bool isSettingCam;
	public int activePhaseID;
	public Vector3 targetAngle;
	public float tfx;
	public float tfz;
	public float tfy;
	public Vector3 camTargetAngle;
	public float cfx;
	public float cfy;
	public float cfz;
	public GameObject weaponCam;
	public GameObject playerCar;
	public UnityStandardAssets.Vehicles.Car.CarAIControl ca;
	public bool isRotatingToStopPoint;
	/// <summary>
	/// Goal yaw for the turn toward stopTarget, signed in (-180, 180] by LookStopTarget and
	/// possibly shifted up by 360 in Update so the turn goes the short way.
	/// </summary>
	public float gfy;
	public float sfy;
	public float px;
	public float py;
	public float pz;
	public float dfy;
	public int mission;
	public int numEcar;
	public bool hasTarget;
	public float currentY;
	public bool isChangePlayerLook;
	public bool isChangeCamLook;
	public bool isOutRange;
	public bool setRangeDone;
	public bool setLocalRangeDone;
	public bool setranaDone;
	public bool setAngleNow;
	public bool startSetAngle;
	public float currentX;
	/// <summary>
	/// Half the capsule height, read in Awake and added to a ground hit to place the stop point.
	/// </summary>
	public float halfHeightCollider;
	/// <summary>
	/// Set when the turn toward stopTarget ends; Update starts walking only after this is true.
	/// </summary>
	public bool finRotToStopPoint;
	public Vector3 velC;
	public GameObject fixedStop;
	public bool isUsingUnityEditor;
	public float dftx;
	public float dfty;
	public float eftx;
	public float efty;
	public Vector3 startPos;
	public GameObject testz;
	public float p1;
	public float p2;
	public float y1;
	public float y2;
    /// <summary>
    /// Walking speed toward stopTarget, replaced in Start by GSet.gset.moveSpd when that value is
    /// positive.
    /// </summary>
    public float moveSpd = 20f;
    /// <summary>
    /// Gate for the walk branch of Update; MoveToTestTarget clears it and sets it back to true only
    /// when it actually changes the phase.
    /// </summary>
    public bool alreadyBreakToTest=true;
    public GameObject loadingScreen;
    public GameObject stuffs;
    public Stuffs stu;
    public GameObject gset;
    public GSet gs;
    public Camera wCamera;
    /// <summary>
    /// Marks a test jump before running it: beingTest makes NextPhase return early, and isTesting
    /// makes Update's walk branch snap to stopTarget instead of walking, until the camera step
    /// clears both.
    /// </summary>
    public void BMoveToTestTarget()
	{
		isTesting = true;
		beingTest = true;
		MoveToTestTarget();
	}

	/// <summary>
	/// Narrows the weapon camera by 2 degrees on each call, with no lower bound.
	/// </summary>
	public void SetFov ()
	{
		wCamera.fieldOfView -= 2;
	}

	/// <summary>
	/// Logs position and body and camera angles, turning each Euler angle above 180 into its signed
	/// form, e.g. 350 logs as -10.
	/// </summary>
	public void DisplayPlayerStatus ()
	{
		playerCam = PlayerCam.playerCam.gameObject;
		dftx = transform.localEulerAngles.x > 180 ? transform.localEulerAngles.x - 360 : transform.localEulerAngles.x;
		dfty = transform.localEulerAngles.y > 180 ? transform.localEulerAngles.y - 360 : transform.localEulerAngles.y;
		eftx = playerCam.transform.localEulerAngles.x > 180 ? playerCam.transform.localEulerAngles.x - 360 : playerCam.transform.localEulerAngles.x;
		efty = playerCam.transform.localEulerAngles.y > 180 ? playerCam.transform.localEulerAngles.y - 360 : playerCam.transform.localEulerAngles.y;
        Debug.Log("player pos" + transform.position);
        Debug.Log ("player Angle" + new Vector3 (dftx, dfty , transform.localEulerAngles.z));
		Debug.Log ("Cam Angle" + new Vector3 (eftx, efty , playerCam.transform.localEulerAngles.z));
		Debug.Log ("Angle set " + eftx + " " + dfty );
		Debug.Log ("Fov " + wCamera.fieldOfView);
	}

	void Start ()
	{
        // Footstep clips come from the Stuffs singleton, which must already exist; Awake reads the
        // same array.
        concrete = Stuffs.stu.concrete;
        step = true;
		grounded = true;
		Camera.main.nearClipPlane = 0.1f;
        gset = GSet.gset.gameObject;
        gs = GSet.gset;
        if (gs.moveSpd > 0)
        {
            moveSpd = gs.moveSpd;
        }
        minDistance = Mathf.Pow(minDistance, 2);
		alreadyBreakToTest = true;
		playerLook = GetComponentInChildren<PlayerLook> ().gameObject;
		playerCam = PlayerCam.playerCam.gameObject;
		wCamera = PlayerCam.wCamera;
		weaponCam = GetComponentInChildren<WeaponCam> ().gameObject;
		gameController = GameController.gc.gameObject;
		gc = GameController.gc;
        cc = CircleIndicator.cc;
		playerCar = gc.playerCar;
		mission = gc.mission;
		// Mission 2 starts the enemy-facing behaviour after a 2.5 second delay and caches the
		// player car's AI control.
		if (mission == 2)
		{
			StartCoroutine ("WaitZAndX");
			ca = playerCar.GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl> ();
		}
		// Starts stopped, so Update's walk branch stays idle until LookStopTarget clears stopNow.
		stopNow = true;
        rootGObject = StabilizeKickback.rootGObject.gameObject;
	}


	/// <summary>
	/// Sets all three MouseLook components to the opposite of hMouseLookEnable and then flips the
	/// flag, so afterwards the flag matches their state: false before the call means enabled and
	/// true after.
	/// </summary>
	public void ToggleMouseLook ()
	{
		playerCam.GetComponent<MouseLook> ().enabled = !hMouseLookEnable;
		GetComponent<MouseLook> ().enabled = !hMouseLookEnable;
		weaponCam.GetComponent<MouseLook> ().enabled = !hMouseLookEnable;
        hMouseLookEnable = !hMouseLookEnable;
	}

    /// <summary>
    /// Forcing the flag to true before toggling always ends with all three MouseLook components
    /// disabled and the flag false. canMouseLookToggle stays false until Update's camera step
    /// finishes.
    /// </summary>
    public void DisableMouseLook ()
    {
        canMouseLookToggle = false;
        hMouseLookEnable = true;
        ToggleMouseLook ();
    }
	/// <summary>
	/// Waits one second, then prepares the camera rotation for the phase.
	/// </summary>
	public IEnumerator WaitToPrepareRotating()
    {
		yield return new WaitForSeconds (1f);
		PrepareRotating ();
    }

	/// <summary>
	/// Ends the turn toward the stop point, disables mouse look, and records the goals for Update's
	/// camera step. Body yaw tfy and camera pitch cfx come from gc.rotationTarget, while the body's
	/// current pitch and roll and the camera's current local yaw and roll are kept. Values above
	/// 180 become negative so they match the signed current angles. It ends by starting the current
	/// phase's PhaseControl.
	/// </summary>
	public void PrepareRotating ()
	{
		isRotatingToStopPoint = false;
        if (hMouseLookEnable)
        {
            DisableMouseLook ();
        }
        stopNow = true;
        tempRotation = gc.rotationTarget;
		tfy = tempRotation.y;
		if (tfy > 180)
			tfy -= 360;
		currentY = transform.eulerAngles.y;
		if (currentY > 180)
			currentY -= 360;
        tfx = transform.eulerAngles.x;
		tfz = transform.eulerAngles.z;
		targetAngle = new Vector3 (tfx, tfy, tfz);

		cfx = tempRotation.x;
		if (cfx > 180)
			cfx -= 360;
		currentX = playerCam.transform.localEulerAngles.x;
		if (currentX > 180)
			currentX -= 360;
        cfy = playerCam.transform.localEulerAngles.y ;
		cfz = playerCam.transform.localEulerAngles.z;
		camTargetAngle = new Vector3 (cfx, cfy, cfz);

		isSettingCam = true;
		fovAlreadySet = false;
		// Outside mission 2 the body and camera are eased to the goals; in mission 2 both are
		// marked done at once, and Update also skips the field-of-view step.
		if (mission != 2)
		{
            rotatingCamAlreadySet = false;
		    rotatingPlayerAlreadySet = false;
		} else
		{
			rotatingCamAlreadySet = true;
			rotatingPlayerAlreadySet = true;
        }
        Debug.Log ("setting Cam Now");
		gc.currentPhase.GetComponent<PhaseControl> ().StartPhase ();
	}

	void Awake ()
	{
        concrete = Stuffs.stu.concrete;
        rBody = GetComponent<Rigidbody> ();
		halfHeightCollider = GetComponent<CapsuleCollider> ().height / 2;
        mainCamRoot = Camera.main.transform.parent.gameObject;
        // In dynamic mode the body is kinematic while level-specific objects are spawned, then
        // made non-kinematic again; level 5 also shrinks the capsule radius to 0.1.
        if (GSet.gset.isDynamic)
        {
            rBody.isKinematic=true;
            if (GSet.gset.level==5)
            {
                Instantiate(Stuffs.stu.objlvl5);
                GetComponent<CapsuleCollider>().radius=0.1f;
            }
            if (GSet.gset.level==6)
            {
               Instantiate(Stuffs.stu.objlvl6);
            }
            rBody.isKinematic= false;
        }
		// Only the first instance becomes rc; a later one destroys just this component, and the
		// rest of this Awake still runs for it.
		if (rc == null) {
			rc = this;
		} else if (rc != this) {
			Destroy (this);
		}
		// Physics may not tip the body; all turning is done by writing eulerAngles.
		rBody.freezeRotation = true;
		myTransform = transform;
		coll = GetComponent<CapsuleCollider> ();
		// Half the height plus the radius reaches one radius past the bottom of the capsule, e.g.
		// height 2 and radius 0.5 give 1.5 from the centre.
		rayDistance = coll.height * 0.5f + coll.radius;
		playerWeapons.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
	}


	/// <summary>
	/// Starts the turn toward stopTarget. playerLook is aimed at the target only to read a yaw,
	/// stored as gfy. Clearing stopNow lets Update's walk branch start once the turn ends, and disC
	/// stores the flat start-to-target vector that Update uses to detect overshoot.
	/// </summary>
	public void LookStopTarget ()
	{
		isRotatingToStopPoint = true;
        finRotToStopPoint = false;
		playerLook.transform.LookAt (stopTarget);
		gfy = playerLook.transform.eulerAngles.y;
		if (gfy > 180)
			gfy -= 360;
		stopNow = false;
		startPos = transform.position;
		disC = new Vector3 (stopTarget.x - startPos.x, 0, stopTarget.z - startPos.z);
	}

	/// <summary>
	/// Drops the point onto the first gLMask surface below it, raising y by half the capsule
	/// height; if the ray hits nothing the point is unchanged. The ray starts at the point, so
	/// ground above it is not found.
	/// </summary>
	public void SetStopPointOnGround (ref Vector3 point)
	{
		if (Physics.Raycast (point, Vector3.down, out hit, Mathf.Infinity, gLMask.value))
		{
			point.y = hit.point.y + halfHeightCollider;
		}
	}

	/// <summary>
	/// After 2.5 seconds both mission 2 aiming flags are set, so Update begins turning the camera
	/// toward the enemy.
	/// </summary>
	public IEnumerator WaitZAndX()
	{
		yield return new WaitForSeconds(2.5f);
		setAngleNow = true;
		startSetAngle = true;
	}

	/// <summary>
	/// Moves camx's pitch and yaw a fraction ranrotX of the way toward facing obj, using childLook
	/// only to read the facing angles. E.g. camera pitch 10, target pitch 30 and ranrotX 0.5 give a
	/// goal of 20. If either goal is more than nearx degrees away, the camera is Lerped one frame
	/// toward it and false is returned. Otherwise it is set to the goal and true is returned, so
	/// callers repeat the call each frame until true.
	/// </summary>
	public bool KeepInRangeXY(GameObject obj, GameObject camx, GameObject childLook, float ranrotX, float nearx, float rspeed)
	{
		childLook.transform.LookAt (obj.transform.position);
		ztx =childLook.transform.eulerAngles.x;
		zty = childLook.transform.eulerAngles.y;
		if (zty > 180)
			zty -= 360;
		if (ztx > 180)
			ztx -= 360;
		zx = camx.transform.eulerAngles.x;
		zy = camx.transform.eulerAngles.y;
		if (zy > 180)
			zy -= 360;
		if (zx > 180)
			zx -= 360;
		dtx = (ztx - zx)*ranrotX + zx;
		dty = (zty - zy)*ranrotX + zy;
		if (dtx > 180) dtx -= 360;
		if (dty > 180) dty -= 360;
		if (Mathf.Abs (dtx - zx) > nearx||Mathf.Abs(dty-zy)>nearx)
		{
			// When the signed angles lie more than 180 apart, negative ones are raised by 360 so
			// the Lerp goes the short way; e.g. -170 and 170 become 190 and 170, which are 20
			// apart.
			if (Mathf.Abs (dtx - zx) > 180)
			{
				if (dtx < 0)
					dtx += 360;
				if (zx < 0)
					zx += 360;
			}
			if (Mathf.Abs (dty - zy) > 180)
			{
				if (dty < 0)
					dty += 360;
				if (zy < 0)
					zy += 360;
			}
			camx.transform.eulerAngles = new Vector3 (Mathf.Lerp(zx, dtx,Time.deltaTime * rspeed), Mathf.Lerp(zy, dty,Time.deltaTime * rspeed), camx.transform.eulerAngles.z);
			return false;
		}
		camx.transform.eulerAngles = new Vector3 (dtx, dty, camx.transform.eulerAngles.z);
		return true;
	}

	/// <summary>
	/// Pitch-only form of KeepInRangeXY with no result: it Lerps one frame when the goal is more
	/// than nearx away and snaps otherwise.
	/// </summary>
	public void KeepInRangeX(GameObject obj, GameObject camx, GameObject childLook, float ranrotX, float nearx, float rspeed)
	{
		childLook.transform.LookAt (obj.transform.position);
		ztx =childLook.transform.eulerAngles.x;
		if (ztx > 180)
			ztx -= 360;
		zx = camx.transform.eulerAngles.x;
		if (zx > 180)
			zx -= 360;
		dtx = (ztx - zx)*ranrotX + zx;

         
        if (dtx > 180) dtx -= 360;
		if (Mathf.Abs (dtx - zx) > nearx)
		{
			if (Mathf.Abs (dtx - zx) > 180)
			{
				if (dtx < 0)
					dtx += 360;
				if (zx < 0)
					zx += 360;
			}
			camx.transform.eulerAngles = new Vector3 (Mathf.Lerp(zx, dtx,Time.deltaTime * rspeed), camx.transform.eulerAngles.y, camx.transform.eulerAngles.z);
		} else
		{
			camx.transform.eulerAngles = new Vector3 (dtx, camx.transform.eulerAngles.y, camx.transform.eulerAngles.z);
		}
	}

	/// <summary>
	/// Turns at once rather than easing: the body takes playerLook's yaw toward obj, and the camera
	/// takes mLook's pitch toward obj with yaw and roll copied from the body.
	/// </summary>
	public void LookAtObject (GameObject obj)
	{
		playerLook.transform.LookAt (obj.transform.position);
		mLook.transform.LookAt (obj.transform.position);
        tY = playerLook.transform.eulerAngles.y;
		tX = mLook.transform.eulerAngles.x;
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x, tY, transform.eulerAngles.z);
		playerCam.transform.eulerAngles = new Vector3 (tX, transform.eulerAngles.y, transform.eulerAngles.z);
	}

   
    /// <summary>
    /// Compares childLook's world yaw with camx's local yaw and writes the local yaw. Both branches
    /// Lerp one frame, so true only means the goal lies within nearx, not that it was reached.
    /// </summary>
    public bool KeepLocalInRangeY(GameObject obj, GameObject camx, GameObject childLook,  float ranrotX, float nearx, float rspeed)
    {
        childLook.transform.LookAt(obj.transform.position);
        zty = childLook.transform.eulerAngles.y;
        if (zty > 180)
            zty -= 360;
        zy = camx.transform.localEulerAngles.y;
        if (zy > 180)
            zy -= 360;
        dty = (zty - zy) * ranrotX + zy;
        if (dty > 180) dty -= 360;
        if (Mathf.Abs(dty - zy) > nearx )
        {
            if (Mathf.Abs(dty - zy) > 180)
            {
                if (dty < 0)
                    dty += 360;
                if (zy < 0)
                    zy += 360;
            }
            camx.transform.localEulerAngles = new Vector3(camx.transform.localEulerAngles.x, Mathf.Lerp(zy, dty, Time.deltaTime * rspeed), camx.transform.localEulerAngles.z);
            return false;
        }
        camx.transform.localEulerAngles = new Vector3(camx.transform.localEulerAngles.x, Mathf.Lerp(zy, dty, Time.deltaTime * rspeed), camx.transform.localEulerAngles.z);
        return true;
    }


    /// <summary>
    /// Eases camx's world yaw straight toward facing obj. It drives mission 2 aiming: setAngleNow
    /// stays true while more than nearx degrees remain and turns false once inside, which hands
    /// control back to the range check in Update.
    /// </summary>
    public bool KeepInRangeY(GameObject obj, GameObject camx, GameObject childLook,  float ranrotX, float nearx, float rspeed)
	{
		childLook.transform.LookAt (obj.transform.position);
		zty = childLook.transform.eulerAngles.y;
		if (zty > 180)
			zty -= 360;
		zy = camx.transform.eulerAngles.y;
		if (zy > 180)
			zy -= 360;
		dty = zty;
        if (dty > 180) dty -= 360;
		if (Mathf.Abs (dty - zy) > nearx )
		{
			if (Mathf.Abs (dty - zy) > 180)
			{
				if (dty < 0)
					dty += 360;
				if (zy < 0)
					zy += 360;
			}
			camx.transform.eulerAngles = new Vector3 (camx.transform.eulerAngles.x, Mathf.Lerp(zy, dty,Time.deltaTime * rspeed), camx.transform.eulerAngles.z);
            setAngleNow = true;
            return false;
		}
		camx.transform.eulerAngles = new Vector3 (camx.transform.eulerAngles.x, Mathf.Lerp(zy, dty,Time.deltaTime * rspeed), camx.transform.eulerAngles.z);
        setAngleNow = false;
        return true;
    }

    /// <summary>
    /// Plays one random footstep and blocks further steps for audioStepLengthWalk seconds by
    /// holding step false. Random.Range with ints excludes the upper bound, so every index is
    /// valid, but the array needs at least one clip.
    /// </summary>
    IEnumerator OneStep(AudioClip[] clip)
    {

        step = false;

        GetComponent<AudioSource>().clip = clip[Random.Range(0, clip.Length)];
        GetComponent<AudioSource>().volume = 0.8f;
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(audioStepLengthWalk);
        step = true;
    }
    void Update()
    {
        // Nothing moves while the game is paused at a time scale of zero.
        if (Time.timeScale <= 0)
        {
            return;
        }
        // Turn toward the stop point: the yaw is Lerped at 5 times rotateSpeed until within
        // minDistanceAngle, then snapped to gfy.
        if (isRotatingToStopPoint)
        {
            gy = transform.eulerAngles.y;
            if (gy > 180)
                gy -= 360;
            if (Mathf.Abs(gy - gfy) > 180)
            {
                if (gy < 0)
                    gy += 360;
                if (gfy < 0)
                    gfy += 360;
            }
            if (Mathf.Abs(gfy - gy) < minDistanceAngle)
            {
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, gfy, transform.eulerAngles.z);
                isRotatingToStopPoint = false;
                finRotToStopPoint = true;
                // PrepareRotating runs here only if stopNow is already set; the walk branch calls
                // it only when no turn is in progress, so each path leaves it to the other.
                if (stopNow)
                {
                    PrepareRotating();
                    Debug.Log("stop xong truoc");
                }
            } else
            {
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, Mathf.Lerp(gy, gfy, Time.deltaTime * 5 * rotateSpeed), transform.eulerAngles.z);
            }
        }

        // Walk to stopTarget, allowed only after the turn ends and while alreadyBreakToTest holds.
        if (!stopNow && finRotToStopPoint && alreadyBreakToTest)
        {
            if (hMouseLookEnable)
            {
                DisableMouseLook();
            }
            dist = new Vector3(stopTarget.x - transform.position.x, 0, stopTarget.z - transform.position.z);
            // A positive dot product with the starting vector disC means the target is still
            // ahead. E.g. disC (10,0,0) and remaining (3,0,0) give 30, so walking continues; an
            // overshoot to (-0.2,0,0) gives -2, so the body is snapped onto stopTarget. While
            // isTesting it snaps at once.
            if (!isTesting && Vector3.Dot(disC, dist) > 0)
            {
                // Speed follows the body's forward, which depends on the turn having aimed it at
                // the target; the whole velocity is replaced, vertical part included.
                rBody.velocity =  moveSpd * transform.forward;
                if (step)
                {
                    StartCoroutine(OneStep(concrete));
                }
            } else
            {
                rBody.velocity = Vector3.zero;
                transform.position = stopTarget;
                stopNow = true;
                if (!isRotatingToStopPoint)
                {
                    PrepareRotating();
                    Debug.Log("rotate xong truoc");
                }
            }
        } else if (isSettingCam)
        {
            if (mission == 2)
                fovAlreadySet = true;
            if (!fovAlreadySet)
            {
                currentFOV = wCamera.fieldOfView;
                if (currentFOV < setFOV)
                {
                    // The step is proportional to the goal, e.g. setFOV 60 at 0.02 seconds per
                    // frame moves 9.6 degrees a frame, and any overshoot is clamped to setFOV.
                    wCamera.fieldOfView += setFOV * Time.deltaTime * 8;
                    if (wCamera.fieldOfView > setFOV)
                    {
                        wCamera.fieldOfView = setFOV;
                        fovAlreadySet = true;
                    }
                } else if (currentFOV > setFOV)
                {
                    wCamera.fieldOfView -= setFOV * Time.deltaTime * 8;
                    if (wCamera.fieldOfView < setFOV)
                    {
                        wCamera.fieldOfView = setFOV;
                        fovAlreadySet = true;
                    }
                } else
                {
                    fovAlreadySet = true;
                }
            }
            if (!rotatingPlayerAlreadySet)
            {  
                fy = transform.eulerAngles.y;
                if (fy > 180)
                    fy -= 360;
                if (Mathf.Abs(fy - tfy) > 180)
                {
                    if (fy < 0)
                        fy += 360;
                    if (tfy < 0)
                        tfy += 360;
                }
                // Pitch and roll are held at the values saved by PrepareRotating while the yaw is
                // eased.
                transform.eulerAngles = new Vector3(tfx, Mathf.Lerp(fy, tfy, Time.deltaTime * rotateSpeed), tfz);
                if (Mathf.Abs(tfy - fy) < minDistanceAngle)
                {
                    transform.eulerAngles = targetAngle;
                    rotatingPlayerAlreadySet = true;
                }
            }
            if (!rotatingCamAlreadySet)
            {
                fx = playerCam.transform.localEulerAngles.x;
                if (fx > 180)
                    fx -= 360;
                if (Mathf.Abs(fx - cfx) > 180)
                {
                    if (fx < 0)
                        fx += 360;
                    if (cfx < 0)
                        cfx += 360;
                }
                playerCam.transform.localEulerAngles = new Vector3(Mathf.Lerp(fx, cfx, Time.deltaTime * rotateSpeed), cfy, cfz);
                if (Mathf.Abs(cfx - fx) < minDistanceAngle)
                {
                    playerCam.transform.localEulerAngles = camTargetAngle;
                    rotatingCamAlreadySet = true;
                }
            }
            // Completion re-enables mouse-look toggling and clears the test flags, which lets
            // NextPhase run again.
            if (rotatingPlayerAlreadySet && fovAlreadySet && rotatingCamAlreadySet)
            {
              Debug.Log("Finished setting Cam" + gc.activePhaseID);
                isSettingCam = false;
                canMouseLookToggle = true;
                isTesting = false;
                beingTest = false;
            }
        }
        // Mission 2 aiming, enabled by WaitZAndX. While setAngleNow is false, the enemy head is
        // only checked with the indicator's range test, and an out-of-range head restarts turning.
        // While it is true, KeepInRangeY turns the camera toward the enemy pivot and clears the
        // flag once within minDistanceAngle.
        if (mission == 2 && startSetAngle)
        {
            if (!setAngleNow)
            {
                if (gc.currentTargetEnemySpawn)
                {
                    if (gc.currentTargetEnemySpawn.GetComponentInChildren<enemyController>())
                    {
              
                        if (!cc.EnemyInRangeX(gc.currentTargetEnemySpawn.GetComponentInChildren<enemyController>().eHead))
                        {
                            setAngleNow = true;
                        }
                    }
                }
            } else
            {
              if (gc.currentTargetEnemySpawn &&  gc.currentTargetEnemySpawn.GetComponentInChildren<enemyController>()) KeepInRangeY(gc.currentTargetEnemySpawn.GetComponentInChildren<enemyController>().pivot, playerCam, mLook, rana, minDistanceAngle, rotateSpeed);   
            }
        }
    }

    /// <summary>
    /// Launch speed that reaches jumpHeight against gravity, from v squared = 2gh; with the
    /// defaults 2 and 20 it is the square root of 80, about 8.94.
    /// </summary>
    private float CalculateJumpVerticalSpeed()
    {
       return Mathf.Sqrt(2 * jumpHeight * gravity);
    }

    /// <summary>
    /// Marks the body airborne and pushes it with a force in its own local axes.
    /// </summary>
    void Accelerate(float accelerateY, float accelerateZ)
    {
        grounded = false;
        rBody.AddRelativeForce(0, accelerateY, accelerateZ);
    }
   
    /// <summary>
    /// Skips the rest of the current phase. beingTest blocks re-entry until the camera step
    /// completes. The chained assignment clears movement and damage flags here and on gc, and
    /// stopNow, rotatingPlayerAlreadySet and finRotToStopPoint are set so Update neither walks nor
    /// turns the body. The running phase coroutine is stopped by name and its enemy removed before
    /// gc.ChangePhase is called.
    /// </summary>
    public void NextPhase()
    {
        if (beingTest)
        {
            return;
        }
        beingTest = true;
        alreadyBreakToTest = isRotatingToStopPoint = isSettingCam = gc.isHurtingPlayer = gc.isWaitingForNextDam = gc.targetEnemyIsFiring = gc.isIndicatorCatch = cc.stopIndicator = false;
        cc.DisableCircleSlider();
        // The indicator position is saved only when a phase past 0 is active.
        if (gc.activePhaseID > 0)
        {
            cc.SaveCurrentIndicatorPos();
        }
        gc.numberOfDamageTime = 0;
        stopNow = rotatingPlayerAlreadySet = finRotToStopPoint = true;
        gc.StopCoroutine("StartPhase0");
        gc.testRemoveActiveEnemy();
        gc.ChangePhase();
        alreadyBreakToTest = true;
    }

	/// <summary>
	/// Jumps toward testTarget's phase by setting the active phase to one before it and calling
	/// gc.ChangePhase. E.g. with active phase 2 and test phase 5, 2 &lt; 4, so the phase becomes 4
	/// and the UI shows 4. If the active phase is already 4 or later, nothing changes and
	/// alreadyBreakToTest stays false, which keeps Update's walk branch off.
	/// </summary>
	void MoveToTestTarget ()
	{
		gc.isHurtingPlayer = gc.isWaitingForNextDam = false;
		gc.numberOfDamageTime = 0;
		alreadyBreakToTest = false;
		isRotatingToStopPoint = false;
		finRotToStopPoint = true;
		isSettingCam = false;
		rotatingPlayerAlreadySet = true;
		if (testTarget != null)
		{
			testPhaseID = testTarget.GetComponent<PhaseControl> ().PhaseID;
			activePhaseIDTemp = gc.activePhaseID;
			if (activePhaseIDTemp < testPhaseID - 1)
			{
                stopNow = true;
				gc.StopCoroutine ("StartPhase0");
				gc.testRemoveActiveEnemy ();
				Debug.Log ("movetotesttarget" + testTarget);
				gc.activePhaseID = activePhaseID = testPhaseID - 1;
				UIButton.uib.phaseID.text = activePhaseID.ToString ();
				gc.ChangePhase ();
                alreadyBreakToTest = true;
            }
		}
    }

   
}
