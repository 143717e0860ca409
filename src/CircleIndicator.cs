/*
 * Places and sizes a UI reticle over the current target enemy's head on a canvas, and fills a
 * coloured ring around it over a timed window. Awake keeps one static instance in cc, and Start
 * pulls the reticle, ring and canvas from UIButton and the camera, mission and boss data from
 * GameController and PlayerCam; Update relies on all of these. Each frame Update tracks the
 * target's head while it is on screen and visible, glides the reticle to a newly chosen target, or
 * follows the boss in mission 3. changeIndicatorTarget and SaveCurrentIndicatorPos start a glide,
 * and SetCircleSlider and DisableCircleSlider turn the ring on and off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

public class CircleIndicator : MonoBehaviour
{
    /// <summary>
    /// The target's visual-field objects, copied from its enemyController; EnemyVisible asks each
    /// one's Gun for a ray to the player.
    /// </summary>
    public List<GameObject> vis;
    public GameObject eHead;
    public Image iCr;
    public Texture2D sprTarget;

    public GameObject indicator;
    public GameObject circleAtt;
    public RectTransform cr;
    public bool drawCircleAtt;

    public RectTransform ir;

    public GameObject canv;
    public RectTransform rtCanvas;
    public GameObject obj;
    public Vector2 crCenterTargetB;
    public Vector2 crCenterTargetA;
    public Vector2 cxCenterTargetB;
    public Vector2 cxCenterTargetA;
    public Vector2 tOldTarGetEnemy;

    private GameObject player;
    public Camera wCamera;
    public GameObject enemy;
    public int sWidth, sHeight;
    public bool firstTargetOfPhase0;
    private Vector3 screenpos, bScreenpoint2;
    public float speed = 5.0F;
    public float journeyLength;

    /// <summary>
    /// cxTempPos is the reticle's canvas position during a glide; being static, it is shared by
    /// every CircleIndicator.
    /// </summary>
    private static Vector2 ctTempPos;
    private static Vector2 crTempPos;
    private static Vector2 cxTempPos;

    public Vector3 bScreenPosTemp, rscreenPosTemp;
    public Vector3 tScreenpos1;
    private GameObject enemyobj;
    public static Rect position1;
    public bool changingTarget;

    public static int enemyHeight;
    public static int enemyWidth;
    public static int eMaxRadius;
    public static int eMinRadius;
    /// <summary>
    /// Starts true, so outside mission 3 Update draws nothing until changeIndicatorTarget clears
    /// it.
    /// </summary>
    public bool stopIndicator = true;

    public bool guiDraw;
    public bool enemyAvailable;
    public Vector2 ctCenterTargetB;
    public Vector2 ctCenterTargetA;

    public Vector2 ztemp;
    public static int mission;
    public float eX, eY;
    public float crosswidth;
    public int sprSize = 64;
    public float srpSizefactor = 1.5f;
    public GameObject pistol;

    public GameObject objBoss;
    public bool bossIsDead=false;

    public bool targetEnemyOutScreen;

    // Use this for initialization
    void Awake()
    {
        //Check if instance already exists
        if (cc == null)

            //if not, set instance to this
            cc = this;

        //If instance already exists and it's not this:
        else if (cc != this)

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a CircleIndicator.
            Destroy(gameObject);
    }

    /// <summary>
    /// The UIButton objects are read first because ir, cr and the canvas size are taken from them a
    /// few steps later.
    /// </summary>
    void Start()
    {
        gc = GameController.gc;
        uib = UIButton.uib.gameObject;
        ub = UIButton.uib;
        iCr = ub.iCr;
        indicator = ub.indicator;
        circleAtt = ub.circleAtt;

        canv = ub.canv;
        bossIsDead = false;
        stopIndicator = true;
        playerCam = PlayerCam.playerCam.gameObject;
        wCamera = PlayerCam.wCamera;
        mission = gc.mission;
        pistol = gc.pistol;

        ir = indicator.GetComponent<RectTransform>();

        cr = circleAtt.GetComponent<RectTransform>();

        rtCanvas = canv.GetComponent<RectTransform>();
        // Canvas size in canvas units, which GetObj2Canvas uses to turn viewport fractions into
        // anchored positions.
        canvasSizeX = rtCanvas.sizeDelta.x;
        canvasSizeY = rtCanvas.sizeDelta.y;

        sWidth = Screen.width;
        sHeight = Screen.height;
        // The screen margin uses integer division, so a 1920-pixel width with lFactor 9 gives 213,
        // not 213.33.
        lx = sWidth / lFactor;
        ly = sHeight / lFactor;

        // In mission 3 both bip and bipBoss point at the boss's child Bip, so objBoss must be set
        // before Start runs.
        if (mission == 3)
        {
            bipBoss = objBoss.GetComponentInChildren<Bip>().gameObject;
            bip = objBoss.GetComponentInChildren<Bip>().gameObject;
        }

    }

    /// <summary>
    /// Maps the object's viewport position (0 to 1) to a centre-origin canvas position; with a
    /// 1600x900 canvas, viewport (0.75, 0.5) gives (400, 0).
    /// </summary>
    public Vector2 GetObj2Canvas(GameObject objx)
    {
        ViewportPosition = Camera.main.WorldToViewportPoint(objx.transform.position);
        return new Vector2((ViewportPosition.x - 0.5f) * canvasSizeX, (ViewportPosition.y - 0.5f) * canvasSizeY);
    }

    /// <summary>
    /// Same conversion as GetObj2Canvas, but the result is written straight to the reticle's
    /// anchored position.
    /// </summary>
    public void Obj2CanVas(GameObject objx)
    {
        ViewportPosition = Camera.main.WorldToViewportPoint(objx.transform.position);
        ir.anchoredPosition = new Vector2((ViewportPosition.x - 0.5f) * canvasSizeX, (ViewportPosition.y - 0.5f) * canvasSizeY);
    }

    /// <summary>
    /// Size shrinks with distance and field of view: width 1920, distance 10 and FOV 60 give
    /// 96*1920/600 = 307.2.
    /// </summary>
    public float GUIRectWithObject(GameObject go)
    {
        currentFOV = wCamera.fieldOfView;
        eDis = Vector3.Distance(go.transform.position, playerCam.transform.position);
        return 96 * sWidth / (eDis * currentFOV);

    }

    /// <summary>
    /// Projects the eight corners of the renderer's world bounds to screen space and returns the
    /// smallest rect enclosing them; go must have a Renderer.
    /// </summary>
    public static Rect GUIRectObject(GameObject go)
    {
        Vector3 center = go.GetComponent<Renderer>().bounds.center;
        Vector3 extents = go.GetComponent<Renderer>().bounds.extents;
        Vector2[] extentPoints = new Vector2[8]
        {
     Camera.main.WorldToScreenPoint(new Vector3(center.x-extents.x, center.y-extents.y, center.z-extents.z)),
     Camera.main.WorldToScreenPoint(new Vector3(center.x+extents.x, center.y-extents.y, center.z-extents.z)),
     Camera.main.WorldToScreenPoint(new Vector3(center.x-extents.x, center.y-extents.y, center.z+extents.z)),
     Camera.main.WorldToScreenPoint(new Vector3(center.x+extents.x, center.y-extents.y, center.z+extents.z)),
     Camera.main.WorldToScreenPoint(new Vector3(center.x-extents.x, center.y+extents.y, center.z-extents.z)),
     Camera.main.WorldToScreenPoint(new Vector3(center.x+extents.x, center.y+extents.y, center.z-extents.z)),
     Camera.main.WorldToScreenPoint(new Vector3(center.x-extents.x, center.y+extents.y, center.z+extents.z)),
     Camera.main.WorldToScreenPoint(new Vector3(center.x+extents.x, center.y+extents.y, center.z+extents.z))
        };
        Vector2 min = extentPoints[0];
        Vector2 max = extentPoints[0];
        foreach (Vector2 v in extentPoints)
        {
            min = Vector2.Min(min, v);
            max = Vector2.Max(max, v);
        }
        return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
    }

    /// <summary>
    /// Restarts the ring's fill from now and keeps the current end time.
    /// </summary>
    public void ReSetCircleSlider()
    {
        startValue = Time.time;
    }

    /// <summary>
    /// Copies the damage window from GameController and shows the ring; Update then refreshes it
    /// each frame through UpdateCircleAtt.
    /// </summary>
    public void SetCircleSlider()
    {
        startValue = gc.startDamTime;
        endValue = gc.nextDamTime;
        circleAtt.SetActive(true);
        drawCircleAtt = true;
    }

    public void DisableCircleSlider()
    {
        circleAtt.SetActive(false);
        drawCircleAtt = false;
    }

    /// <summary>
    /// The ring takes the reticle's position and size, then fills by the fraction of the window
    /// elapsed: start 10, end 14 and time 12 give 0.5, which is orange because blue needs less than
    /// 0.5.
    /// </summary>
    public void UpdateCircleAtt()
    {
        cr.anchoredPosition = ir.anchoredPosition;
        cr.sizeDelta = ir.sizeDelta;
        // Equal start and end would divide by zero, so the fill is held at zero.
        if (endValue == startValue)
            timeColor = 0;
        else
        {
            timeColor = (Time.time - startValue) / (endValue - startValue);
        }
        iCr.fillAmount = timeColor;
        if (timeColor < 0.5)
        {
            iCr.color = colorBlue;
        }
        else if (timeColor < 0.75)
        {
            iCr.color = colorOrange;
        }
        else
        {
            iCr.color = colorRed;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A paused game returns before anything else.
        if (Time.timeScale <= 0)
            return;
        // Mission 3 is left to the boss branch below.
        if (enemyAvailable && mission != 3)
        {
            if (!changingTarget && !stopIndicator)
            {
                // The reticle is drawn only while the head (bip) is on screen and a ray from the
                // head or a visual-field object reaches the player.
                if (gc.currentTargetEnemySpawn.GetComponentInChildren<enemyController>())
                {
                    // disable indicator when hide from camera
                    if (EnemyOnscreen(bip) && EnemyVisible(obj))
                    {
                        guiDraw = true;
                        indicator.SetActive(true);
                        // With the 307.2 size from GUIRectWithObject and factor 1.5, this gives
                        // 460.8, truncated to 460.
                        sprSize = (int)(GUIRectWithObject(obj) * srpSizefactor);
                        ir.sizeDelta = new Vector2(sprSize, sprSize);
                        Obj2CanVas(bip);
                    }
                    else
                    {
                        targetEnemyOutScreen = true;
                        guiDraw = false;
                        indicator.SetActive(false);
                    }
                }

            }
            //change target
            else if (changingTarget && !stopIndicator)
            {
                // During a switch, visibility only shows or hides the reticle; the glide keeps
                // moving either way.
                if (EnemyOnscreen(bip) && EnemyVisible(obj))
                {
                    guiDraw = true;
                    indicator.SetActive(true);
                }
                else
                {
                    guiDraw = false;
                    indicator.SetActive(false);
                }

                // The goal is recomputed each frame, so the glide follows a moving head.
                cxCenterTargetB = GetObj2Canvas(bip);

                journeyLength = Vector2.Distance(cxTempPos, cxCenterTargetB);
                if (journeyLength > 8)
                {
                    // Lerp covers a fixed share of the remaining gap each frame (about 8% at 60
                    // fps with speed 5), so it slows near the goal and needs the 8-unit snap below
                    // to finish.
                    cxTempPos = Vector2.Lerp(cxTempPos, cxCenterTargetB, Time.deltaTime * circleSpeed);
                }
                else if (journeyLength <= 8)
                {
                    // On arrival the switch ends and GameController learns the reticle has caught
                    // the target; if that enemy is already firing and no damage is in progress,
                    // damage starts at once.
                    cxTempPos = cxCenterTargetB;
                    changingTarget = false;
                    gc.isIndicatorCatch = true;
                    if (obj.GetComponent<enemyController>().isFiring)
                    {
                        if (!gc.isHurtingPlayer)
                        {
                            gc.attTimeLS = gc.attWaitTimeL;
                            gc.DamageToPlayer();
                        }
                        gc.targetEnemyIsFiring = true;
                    }
                    Debug.Log("indicator Catch");
                    // The attack timer gets the long wait when the target is firing, otherwise the
                    // short one.
                    if (gc.targetEnemyIsFiring)
                        gc.attTimeLS = gc.attWaitTimeL;
                    else
                        gc.attTimeLS = gc.attWaitTimeS;
                }

                sprSize = (int)(GUIRectWithObject(obj) * srpSizefactor);
                ir.sizeDelta = new Vector2(sprSize, sprSize);
                ir.anchoredPosition = cxTempPos;

            }
        }
        else if (mission == 3 && !bossIsDead)
        {
            FollowBoss(objBoss, bipBoss);
        }
        else
        {
            // Reached when no enemy is available outside mission 3, or the boss is dead.
            guiDraw = false;
            indicator.SetActive(false);
        }

        // The ring refreshes whichever branch ran, mission 3 included.
        if (drawCircleAtt)
        {
            UpdateCircleAtt();
        }
    }

    /// <summary>
    /// The size comes from the boss root, the position from its Bip, with a fixed factor of 5; the
    /// parameters hide the fields of the same names.
    /// </summary>
    public void FollowBoss(GameObject obj, GameObject bipBoss)
    {
        sprSize = (int)(GUIRectWithObject(obj) * 5f);
        ir.sizeDelta = new Vector2(sprSize, sprSize);
        Obj2CanVas(bipBoss);
    }

    /// <summary>
    /// Stores the current head's canvas position as the glide's start. Called before
    /// changeIndicatorTarget, the glide starts at the old target; called after, it starts at the
    /// new head.
    /// </summary>
    public void SaveCurrentIndicatorPos()
    {
        if (mission != 3)
        {
            bip = obj.GetComponentInChildren<enemyController>().eHead;
        }
        cxTempPos = GetObj2Canvas(bip);
    }

    public void changeIndicatorTarget(GameObject objTemp)
    {
        // position1 is reset only for the first target of a phase.
        if (firstTargetOfPhase0)
        {
            position1 = new Rect(0, 0, sprSize, sprSize);
        }
        //trigger to change target
        obj = objTemp;
        // Outside mission 3 the new enemy's head and visual field are copied and glide mode
        // starts. In mission 3 the reticle is hidden here, and the boss branch in Update ignores
        // these flags.
        if (mission != 3)
        {
            vis = objTemp.GetComponent<enemyController>().vis;
            this.eHead = objTemp.GetComponent<enemyController>().eHead;
            bip = objTemp.GetComponent<enemyController>().eHead;
            stopIndicator = false;
            changingTarget = true;
            guiDraw = true;
            indicator.SetActive(true);

        }
        else
        {
            guiDraw = false;
            indicator.SetActive(false);
            changingTarget = false;
            stopIndicator = true;
        }

    }

    /// <summary>
    /// True when n2 lies past n1 toward eCoor, excluding n1 and including eCoor, in either
    /// direction: Between(213, 500, 1707) is true, Between(213, 213, 1707) is false.
    /// </summary>
    public static bool Between(float n1, float n2, float eCoor)
    {
        if (n1 < n2 && n2 <= eCoor || n1 > n2 && n2 >= eCoor)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The point must be in front of the camera and inside the screen less the lx and ly margins on
    /// every side; on 1920x1080 that is x in (213, 1707] and y in (120, 960].
    /// </summary>
    public bool EnemyInRangeXY(GameObject obj)
    {
        if (obj == null)
        {
            return false;
        }
        rscreenPosTemp = wCamera.WorldToScreenPoint(obj.transform.position);
        if (rscreenPosTemp.z > 0)
        {
            if (Between(lx, rscreenPosTemp.x, sWidth - lx))
            {
                if (Between(ly, rscreenPosTemp.y, sHeight - ly))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool EnemyInRangeX(GameObject obj)
    {
        if (obj == null)
        {
            return false;
        }
        rscreenPosTemp = wCamera.WorldToScreenPoint(obj.transform.position);
        if (rscreenPosTemp.z > 0)
        {
            if (Between(lx, rscreenPosTemp.x, sWidth - lx))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The z &gt; 0 test rejects points behind the camera, which WorldToScreenPoint would otherwise
    /// mirror onto the screen; the result is also kept in onscreen.
    /// </summary>
    public bool EnemyOnscreen(GameObject eHead)
    {
        if (eHead == null)
        {
            return false;
        }
        bScreenPosTemp = wCamera.WorldToScreenPoint(eHead.transform.position);
        if (bScreenPosTemp.z > 0 && bScreenPosTemp.x > 0 && bScreenPosTemp.x < sWidth && bScreenPosTemp.y > 0 && bScreenPosTemp.y < sHeight)
        {
            onscreen = true;
            return true;
        }
        onscreen = false;
        return false;
    }
    public float lx, ly;

    public bool isVisible = false;
    public bool onscreen = false;

    /// <summary>
    /// The rays start from the eHead field and the vis list set for the current target; the
    /// argument is only checked for null. In mission 3 the result is always true.
    /// </summary>
    public bool EnemyVisible(GameObject enemy)
    {
        if (mission != 3)
        {
            if (enemy == null)
            {
                return false;
            }
            if (eHead.GetComponent<eHead>().Ray2Player())
            {
                isVisible = true;
                return true;
            }
            foreach (GameObject visObj in vis)
            {
                if (visObj.GetComponent<Gun>().Ray2Player())
                {
                    isVisible = true;
                    return true;
                }
            }
            isVisible = false;
            return false;
        }
        else
        {
            isVisible = true;
            return true;
        }
    }

    public GameObject bip;
    public GameObject bipBoss;
    public Vector2 anchorI, sizeI;
    public Vector2 ViewportPosition;
    public float startValue = 0;
    public float endValue;
    public GameObject uib;
    public UIButton ub;
    /// <summary>
    /// Set in Awake; enemyController reads it to register itself as the indicator's target.
    /// </summary>
    public static CircleIndicator cc;
    public float eDis;
    public float currentFOV;
    public float canvasSizeX, canvasSizeY;
    private float timeColor;
    public GameObject playerCam;
    public GameController gc;

    public float circleSpeed = 5f;

    /// <summary>
    /// Alpha rises from blue to red as the ring fills.
    /// </summary>
    public Color colorBlue = new Color(0f, 0f, 1f, .3f);
    public Color colorOrange = new Color(1f, 0.9f, 0.1f, .5f);
    public Color colorRed = new Color(1f, 0f, 0f, .7f);
    public int lFactor = 9;
}
