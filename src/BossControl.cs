/*
 * Moves the boss between stop points taken alternately from the left and right sets, pausing at
 * each, while separately tilting it about its local z axis to random angles. Update drives both
 * loops, and WaitForMove and WaitForRotate restart them after each arrival. Taunt, Attack2 and
 * EndHit build Animator trigger names from the current and next state. ApplyDamage lowers
 * hitPoints and the boss health bar; at zero, Dead stops the wandering and Update glides the boss
 * toward desTarget until DestroyBoss spawns an explosion and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;


public class BossControl : MonoBehaviour
{
    public GameObject explosion;
    public GameObject desObject;
    public GameObject tempgo;
    public Vector3 desTarget, v1;
    public float minDistanceAngle = 4;
    public float maxRotateTime = 1.5f;
    public float minRotateTime = 0.8f;
    public float maxMoveTime = 2f;
    public float timeToMoveDestroy = 1.1f;
    public float minMoveTime = 1.5f;
    public float maxWaitTime = 0.2f;
    public float minWaitTime = 0.3f;
    public float minDistance = 0.001f;
    public float toVel = 25;
    public float maxVel = 150;
    public float maxForce = 400;
    /// <summary>
    /// Number of Taunt calls before an attack is picked; Start sets numberofTaunt one below it, so
    /// the very first Taunt call already picks an attack.
    /// </summary>
    public int tauntTimeToAtt;
    public GameObject Lset;
    public GameObject Rset;
    public float hitPoints, beginhitpoints;
    public float destroyTime, maxAngle, minAngle, destroymovespeed;
    public GameObject Lhand;
    public GameObject Rhand;
    public GameObject meteor;
    public Slider healthBar;
    public bool isMovingToDestroy;
    public int numberofTaunt;

    public Vector3 dist;
    public Vector3 stopTarget;

    public bool isTesting;
    public bool stopNow;
    public float randomAngle;
    public float randomRotateTime;
    public float randomWaitTimeToRotate;
    public float randomWaitTimeToMove;
    public float moveTime;
    public bool rotateNow;
    public bool waitingForRotate;
    public bool waitingForMove;
    public bool isLSet;

    public List<Vector3> listRStop, listLStop;

    public int countR, countL;
    public float step;

    /// <summary>
    /// s0 holds the current state name and s1 the next; each trigger is their concatenation, e.g.
    /// s0 "T1" and s1 "L0" fire "T1L0".
    /// </summary>
    public string s0, s1, zz;
    public Animator anim;
    public Animation a1;
    public bool isAttackL = false;
    public bool isAttack0 = false;

    public string[] arrAttL;
    public string[] arrAttR;
    public string[] arrTaunt;
    public List<string> arrTauntTemp;
    public string sz;

    public int layerid;
    public UIButton ub;
    private void Awake()
    {
    }

    public void DestroyBoss()
    {
        GameObject tempgo = Instantiate(explosion, desObject.transform.position, Quaternion.identity);
        tempgo.transform.localScale = new Vector3(12, 12, 12);
        isMovingToDestroy = false;
        this.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        ub = UIButton.uib;
        desTarget = desObject.transform.position;
        stopNow = true;
        rotateNow = false;
        // These are references to LRParent's own lists, which its Awake fills before any Start
        // runs for objects loaded with the scene.
        listLStop = Lset.GetComponent<LRParent>().listStopPoint;
        listRStop = Rset.GetComponent<LRParent>().listStopPoint;
        countR = listRStop.Count;
        countL = listLStop.Count;
        // With isLSet false this first pick comes from the left set and flips isLSet, so the next
        // pick comes from the right.
        ChooseNextTarget();
        stopNow = false;
        rotateNow = true;
        anim = this.transform.GetComponentInChildren<Animator>();
        arrAttL = new string[] { "L0", "L1" };
        arrAttR = new string[] { "R0", "R1" };
        arrTaunt = new string[] { "T0", "T1", "T2" };
        s0 = "T1";
        numberofTaunt = tauntTimeToAtt - 1;
        beginhitpoints = hitPoints;
        ub.bossHBar.fillAmount = 1;
    }
    public string RandomArray(string[] arrayA)
    {
        return arrayA[UnityEngine.Random.Range(0, arrayA.Length)];
    }

    public void FireR()
    {
        tempgo = ObjectPool.SharedInstance.GetPooledObject("Meteor");
        tempgo.transform.position = Rhand.transform.position;
        tempgo.SetActive(true);
        tempgo.GetComponent<FireballController>().Activate();
    }
    public void FireL()
    {
        tempgo = ObjectPool.SharedInstance.GetPooledObject("Meteor");
        tempgo.transform.position = Lhand.transform.position;
        tempgo.SetActive(true);
        tempgo.GetComponent<FireballController>().Activate();
    }

    public void Attack2()
    {
        AttackSwitch();
    }
    public void Taunt()
    {
        numberofTaunt++;
        if (numberofTaunt < tauntTimeToAtt)
        {
            // Copying the list and removing the current state means a taunt never follows itself,
            // e.g. s0 "T1" leaves "T0" and "T2"; after an attack s0 is not in the list, so all
            // three stay.
            arrTauntTemp = arrTaunt.ToList<string>();
            arrTauntTemp.Remove(s0);
            s1 = arrTauntTemp[UnityEngine.Random.Range(0, arrTauntTemp.Count)];
        }
        else
        {
            isAttack0 = true;
            // The int overload excludes the upper bound, so this is 0 or 1, giving right and left
            // attacks even odds.
            int rand = Random.Range(0, 2);
            if (rand == 0)
            {
                s1 = RandomArray(arrAttR);
                isAttackL = false;
            }
            else
            {
                s1 = RandomArray(arrAttL);
                isAttackL = true;
            }
        }
        sz = s0 + s1;
        s0 = s1;
        anim.SetTrigger(sz);
    }
    /// <summary>
    /// Moves from an attack to any of the three taunts and zeroes numberofTaunt, so with
    /// tauntTimeToAtt 3 the next attack comes on the third following Taunt call.
    /// </summary>
    public void AttackSwitch()
    {
        s1 = RandomArray(arrTaunt);
        sz = s0 + s1;
        s0 = s1;
        anim.SetTrigger(sz);
        numberofTaunt = 0;

    }

    public void ApplyDamage(float damage)
    {
        // Ignores hits once dead, so Dead runs only once.
        if (hitPoints <= 0) return;
        GameController.gc.EnemyPain();
        hitPoints -= damage;
        if (hitPoints > 0)
        {
            // The fill is the fraction left, e.g. 100 starting points after 30 damage gives 0.7.
            ub.bossHBar.fillAmount = hitPoints / beginhitpoints;
        }
        else
        {
            ub.bossHBar.fillAmount = 0;
            Dead();
        }
    }

    public void EndHit()
    {
        // Resets s0 together with the played state so the next trigger name starts with "T1",
        // matching what the Animator now shows.
        s0 = "T1";
        layerid = anim.GetLayerIndex("Taunt");
        zz = "Taunt." + s0;
        anim.Play(zz);
        Debug.Log("gethit " + zz);
    }

    public void MoveToDestroy()
    {
    }
    void Dead()
    {
        GameController.gc.StartCoroutine("BossDead");
        anim.Play("Dead");
        // The string-based StopCoroutine cancels a pending WaitForMove, which would otherwise
        // clear stopNow and resume wandering during the death glide.
        StopCoroutine("WaitForMove");
        stopNow = true;
        v1 = desObject.transform.position - transform.position;
        // The 0.2 s margin ends the glide early: 11 units at timeToMoveDestroy 1.1 gives speed 10,
        // so the boss covers about 9 units before DestroyBoss.
        destroyTime = Time.time + timeToMoveDestroy - .2f;
        destroymovespeed = v1.magnitude / timeToMoveDestroy;


        isMovingToDestroy = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale == 0) return;

        if (isMovingToDestroy)
        {
            this.transform.position = Vector3.MoveTowards(transform.position, desTarget, destroymovespeed * UnityEngine.Time.deltaTime);
            if (Time.time > destroyTime && isMovingToDestroy)
            {
                isMovingToDestroy = false;
                DestroyBoss();
            }
        }
        if (!stopNow)
        {
            // Speed is the trip length over moveTime, so each trip lasts about moveTime: 6 units
            // in 2 s moves at 3 units per second.
            this.transform.position = Vector3.MoveTowards(transform.position, stopTarget, (step / moveTime) * Time.deltaTime);

            dist = stopTarget - transform.position;
            if (dist.magnitude < minDistance)
            {
                this.transform.position = stopTarget;
                stopNow = true;
                // The flag keeps a second WaitForMove from starting while one is still pending.
                if (!waitingForMove)
                {
                    StartCoroutine("WaitForMove");
                }
            }
        }
        if (rotateNow)
        {
            Rotate();
        }
    }

    public void Rotate()
    {
        float z = this.transform.localEulerAngles.z;
        // localEulerAngles.z comes back in 0..360, so values above 180 become negative before
        // being compared with randomAngle, e.g. 350 becomes -10.
        if (z > 180)
        {
            z -= 360;
        }

        if (Mathf.Abs(randomAngle - z) < minDistanceAngle)
        {
            this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, randomAngle);
            rotateNow = false;
            if (!waitingForRotate)
            {
                StartCoroutine("WaitForRotate");
            }
        }
        else
        {
            // Lerping a fixed fraction of the remaining gap each frame slows the turn as it
            // closes, e.g. about 2% per frame at 60 fps with randomRotateTime 1.2; the snap above
            // finishes it.
            this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x,
                this.transform.localEulerAngles.y, Mathf.Lerp(z, randomAngle, Time.deltaTime * randomRotateTime));
        }
    }

    public void RotateBoss()
    {
        waitingForRotate = false;
        randomAngle = Random.Range(minAngle, maxAngle);
        randomRotateTime = Random.Range(minRotateTime, maxRotateTime);
        this.rotateNow = true;
    }
    IEnumerator WaitForRotate()
    {
        waitingForRotate = true;
        randomWaitTimeToRotate = Random.Range(minWaitTime, maxWaitTime);
        yield return new WaitForSeconds(randomWaitTimeToRotate);
        RotateBoss();
    }
    IEnumerator WaitForMove()
    {
        waitingForMove = true;
        randomWaitTimeToMove = Random.Range(minWaitTime, maxWaitTime);
        yield return new WaitForSeconds(randomWaitTimeToMove);
        waitingForMove = false;
        ChooseNextTarget();
        stopNow = false;
    }


    /// <summary>
    /// Flips isLSet on every call, so stop points alternate between the sets; an empty list makes
    /// the index lookup throw.
    /// </summary>
    public void ChooseNextTarget()
    {
        if (isLSet)
        {
            stopTarget = listRStop[Random.Range(0, countR)];
            isLSet = !isLSet;
        }
        else
        {
            stopTarget = listLStop[Random.Range(0, countL)];
            isLSet = !isLSet;
        }
        // step is measured from the current position, which fixes the speed Update uses for the
        // whole trip.
        step = Vector3.Distance(this.transform.position, stopTarget);
        moveTime = Random.Range(minMoveTime, maxMoveTime);
    }
}
