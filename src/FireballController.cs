/*
 * A pooled meteor flies in a straight line from its spawn point to a random point zDepth units in
 * front of the player camera, arriving after a random moveTime. Reaching that point damages the
 * player through PlayerDamageNew and explodes it; being damaged or touching a collider on layer 14
 * explodes it early. Either way the object is deactivated so the pool can hand it out again, and
 * Activate must run after it is positioned to reset it.
 */
using UnityEngine;

public class FireballController : MonoBehaviour
{
    public GameObject playerCam;
    public GameController gc;
    /// <summary>
    /// These statics are shared by every fireball and are overwritten on each activation.
    /// </summary>
    public static int sWidth;
    public static int xPos, yPos;
    public static int sHeight;
    public Vector3 targetP;

    public Vector3 dist;

    public int damage;
    public GameObject player;
    public GameObject explode;
    public float step;
    public bool alreadyTriggered = false;
    public float maxMoveTime = 1.8f;
    public float minMoveTime = 1f;
    public float moveTime;
    public PlayerDamageNew pdn;
    public float hitPoints = 10;
    public float minDistance = .05f;
    public float zDepth = 4;

    /// <summary>
    /// Resets state when the pool reuses the object, with a new target in front of the camera and
    /// the speed recomputed from the new start position.
    /// </summary>
    public void Activate()
    {
        hitPoints = 10;
        moveTime = Random.Range(minMoveTime, maxMoveTime);
        this.gameObject.GetComponent<Renderer>().enabled = true;
        alreadyTriggered = false;
        sWidth = UnityEngine.Screen.width;
        sHeight = UnityEngine.Screen.height;
        xPos = UnityEngine.Random.Range(0, sWidth);
        yPos = UnityEngine.Random.Range(0, sHeight);
        // The z of the screen point is the distance from the camera, so a random pixel maps to a
        // world point on a plane zDepth ahead.
        targetP = PlayerCam.playerCam.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(xPos, yPos, zDepth));
        step = Vector3.Distance(this.transform.position, targetP);
    }

    void Start()
    {
        playerCam = PlayerCam.playerCam.gameObject;
        pdn = RigidController.rc.gameObject.GetComponent<PlayerDamageNew>();
        sWidth =UnityEngine.Screen.width;
        sHeight = UnityEngine.Screen.height;
        xPos = UnityEngine.Random.Range(0, sWidth);
        yPos = UnityEngine.Random.Range(0, sHeight);
        moveTime = Random.Range(minMoveTime, maxMoveTime);
        targetP = playerCam.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(xPos, yPos, zDepth));
        step = Vector3.Distance(this.transform.position, targetP);
        gc = GameController.gc;

    }

    /// <summary>
    /// Any damage amount destroys the fireball outright.
    /// </summary>
    public void ApplyDamage(float damage)
    {
        hitPoints = 0;
        Detr();

    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale > 0)
        {
            // Speed is the start distance over moveTime, e.g. 6 units over 1.5 s moves at 4 units
            // per second.
            this.transform.position = Vector3.MoveTowards(transform.position, targetP, (step / moveTime) * Time.deltaTime);
            dist = targetP - transform.position;
            // alreadyTriggered keeps the player from being hit twice during one flight.
            if ((dist.magnitude < minDistance) && (!alreadyTriggered))
            {
                HitPlayer();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 14)
        {
            Detr();
        }
    }
    public void HitPlayer()
    {
        alreadyTriggered = true;
        gc.Explode(this.transform.position);
        this.gameObject.GetComponent<Renderer>().enabled = false;

        pdn.PlayerDamage(damage);
        Debug.Log("hit player");
        this.gameObject.SetActive(false);
    }
    public void Detr()
    {
        Debug.Log("DESTROY");
        alreadyTriggered = true;
        gc.Explode(this.transform.position);
        this.gameObject.SetActive(false);
    }

    public void Explode()
    {
        gc.Explode(this.transform.position);
    }
}
