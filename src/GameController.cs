/*
 * Runs one level of a shooting game as a per-scene singleton reachable through GameController.gc.
 * Awake reads mission, level and sub-level from GSet, indexes level names by progression order,
 * and numbers the PhaseControl children of playerStopParent as phases. Start collects UI
 * references from UIButton, sets attack timing per mission and, outside mission 2, begins phase 0.
 * EnemyDisappear tracks the target enemy spawns and calls ChangePhase when the last one goes;
 * after the final phase, EndScene scores the run, saves stars, unlocks levels and plays the score
 * board, which pauses time. Between those steps, Update applies timed damage from the current
 * target while isHurtingPlayer is set.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Firebase.Analytics;
//What this class do:
//1. Keep track of target char position(mutual reference with player)
//2. Enable circle indicator UI using circleIndicator methods



[RequireComponent(typeof(AudioSource))]
public class GameController : MonoBehaviour {
    [Header ("Drag Here")]
    public int level;
    public int sLevel;
    /// <summary>
    /// Shared loop counter: Awake resets it to 0 before building dcLvlOrder and again before
    /// numbering phases.
    /// </summary>
    public int i;
    /// <summary>
    /// Index of the current scene in listLevelOrder, filled by UnlockLevel.
    /// </summary>
    public int curOrder;
    public GameObject BossSet, reloadButton, switchButton, meteorToLocate, testTarget;
    /// <summary>
    /// Selects the per-mission branches. Mission 2 hides cars, doubles indicator speed and starts
    /// at phase -1. Mission 3 keeps the boss canvas and aims the indicator at the boss.
    /// </summary>
    public int mission ;
    public GameObject eCarParent;
    public GameObject enemy, hos, player, playerCar, explode; //The char that need to track;
    public GameObject playerStopParent, playerCam,firstTargetEnemySpawn;
    public GameObject pistol, rpg; //to get those weapon.
    public float lookHeight = 3f;
    public List<GameObject> listHostageSpawn, listTargetEnemySpawn, listNotTargettedEnemySpawn;
    public GameObject currentTargetEnemySpawn, curTargetEnemy, curTargetHos, curTargetHosSpawn;
    public int itemLength, randomYell,heart;
    public int healthItemAmount = 20, projectileItemAmount = 2;
    public int iDamage = 10;
    public GameObject rootGObject, muzzle;
    /// <summary>
    /// Set by the first instance's Awake; any later instance destroys its own GameObject.
    /// </summary>
    public static GameController gc;
    public bool isIndicatorCatch = false;
    /// <summary>
    /// activePhaseID is the dcPhase key of the phase being played and is shown in ub.phaseID.
    /// </summary>
    public int phaseID, activePhaseID;
    /// <summary>
    /// Phase number to stop-point object; CoChangePhase removes each finished phase.
    /// </summary>
    public Dictionary<int, GameObject> dcPhase;
    /// <summary>
    /// Reverse lookup from level name to its index in listLevelOrder, e.g. "1-02" maps to 1.
    /// </summary>
    public Dictionary<string, int> dcLvlOrder;
    public List<GameObject> arrPStopPoint;
    public GameObject currentPhase;
    public Quaternion rotationTarget;
    public bool targetEnemyIsFiring = false;
    public int totalNumberOfPhases;
    /// <summary>
    /// Hits dealt by the current target; each one adds extraAttTime to the next gap. EnemyDisappear
    /// resets it.
    /// </summary>
    public int numberOfDamageTime = 0;
    public bool isWaitingForNextDam;
    /// <summary>
    /// Base gap between enemy hits in the nextDamTime formula.
    /// </summary>
    public float attTimeLS;
    public float attWaitTimeL = 1.5f, attWaitTimeS = 0.8f;
    public float aimToAttackTime = 0.5f; //aimingperiodTime.
    public bool isHurtingPlayer; //check if enemy is hurting player(enemy pose only)
    public float extraAttTime = 0.5f;
    public float waitTimeBetweenAttack = 2.5f;
    public int eKill, hKill;
    public float accuracy;
    public bool damagePlayerNow = false, playerIsDead;
    public CircleIndicator cc;
    /// <summary>
    /// nextDamTime is the absolute Time.time at which Update applies the next hit.
    /// </summary>
    public float nextDamTime, lastAttTime, startDamTime;
    /// <summary>
    /// iShots and iHits give accuracy; iHurted and iHShots adjust stars outside missions 2 and 3.
    /// </summary>
    public int iShots, iHits, iHurted, star, iHShots;
    public string[] scenes;
    public string currentlvl;


    [Header("AUdio")]
    public Stuffs stu;
    public GameObject stuffs;
    [Header("UI")]
    public GameObject hi;
    public GameObject scoreBoard, menu, subLevelMenu, testP, menuButton, canvasBoss, cancelbutton, bulBars, reBars, swBars, uib;
    public UIButton ub;
    public UnityEngine.UI.UIBulletBar rb;
    public bool phaseHosOnly = false, isUsingUnityEditor = false;

    public bool isSwitchingWeapon = false;
    public bool isReloading = false;
    public float startReloadTime;
    public float reloadTime;
    public GameObject gset;
    public GSet gs;
    public static string txtpath, inipath;
    public string lvlname;
    public string nametemp;

    /// <summary>
    /// Progression order of scene names, not numeric order: "4-02" follows "5-01". UnlockLevel
    /// walks this list.
    /// </summary>
    public List<string> listLevelOrder = new List<string> {
    "1-01",
    "1-02",
    "2-01",
    "3-01",
    "4-01",
    "5-01",
    "4-02",
    "5-02",
    "4-03",
    "5-03",
    "6-01",
    "5-04",
    "5-05",
    "6-02",
    "5-06",
    "6-03",
    "5-07",
    "6-04",
    "5-08",
    "6-05",
    "5-09",
    "6-06",
    "5-10",
    "6-07",
    "5-11",
    "5-12",
    "6-08",
    "5-13",
    "6-09",
    "5-14",
    "5-15",
    "6-10"
};

    void Awake(){

        // Reassigning here replaces any serialized inspector value, so the order always comes from
        // this code.
        listLevelOrder = new List<string> {
    "1-01",
    "1-02",
    "2-01",
    "3-01",
    "4-01",
    "5-01",
    "4-02",
    "5-02",
    "4-03",
    "5-03",
    "6-01",
    "5-04",
    "5-05",
    "6-02",
    "5-06",
    "6-03",
    "5-07",
    "6-04",
    "5-08",
    "6-05",
    "5-09",
    "6-06",
    "5-10",
    "6-07",
    "5-11",
    "5-12",
    "6-08",
    "5-13",
    "6-09",
    "5-14",
    "5-15",
    "6-10"
};
        txtpath = IniFile.txtpath;
        dcLvlOrder = new Dictionary<string, int>();
        i = 0;
        // Dictionary.Add throws on a repeated key, so every name in the list must be unique.
        while (i < listLevelOrder.Count){
            dcLvlOrder.Add(listLevelOrder[i], i);
            i++;
        }
        healthItemAmount = 20;
    
        // Reads the static GSet.gset, so that object must exist before this Awake runs.
        mission = GSet.gset.mission;
        level = GSet.gset.level;
        sLevel = GSet.gset.sLevel;
        cc = CircleIndicator.cc;

        if (mission == 2) {
            cc.circleSpeed *= 2;
           
            DeactivateCars();
        }


        // A duplicate controller removes itself, but the rest of this Awake still runs on it.
        if (gc == null)
            gc = this;
        else if (gc != this)
            Destroy(gameObject);

        stuffs = Stuffs.stu.gameObject;
        stu = Stuffs.stu;
        
        // One muzzle flash is created here and reused by every InsMuzzle call.
        muzzle = Instantiate(stu.muzzleFlash, transform.position, Quaternion.identity);
        muzzle.SetActive(false);
        dcPhase = new Dictionary<int, GameObject>();
        arrPStopPoint = new List<GameObject>();


        i = 0;

        // Only children carrying PhaseControl are counted, numbered from 0 in sibling order. That
        // keeps PhaseID, the arrPStopPoint index and the dcPhase key equal.
        foreach (Transform child in playerStopParent.transform){
            if (child.gameObject.GetComponent<PhaseControl>() != null){

                child.gameObject.GetComponent<PhaseControl>().PhaseID = i;

                arrPStopPoint.Add(child.gameObject);

                dcPhase.Add(i, child.gameObject);

                i++;
            }
        }
        totalNumberOfPhases = arrPStopPoint.Count;

        // Phase 0 becomes currentPhase; Start reads its position, so at least one phase child must
        // exist.
        dcPhase.TryGetValue(0, out currentPhase);
        // Second hiding pass over the direct children of eCarParent, which also covers children
        // without CarAIControl.
        if (mission == 2) {
            foreach (Transform item in eCarParent.transform) {
                item.gameObject.SetActive(false);
            }
        }

        FirebaseAnalytics.LogEvent("Play_Event","Level",level);
        AdsManager.RequestInterstitial(0.5f);
    }

    /// <summary>
    /// Stopping the running timer first lets a rapid second shot restart the full 0.2 s.
    /// Reparenting makes the flash follow the firing point.
    /// </summary>
    public void InsMuzzle(Transform parent){
        StopCoroutine("DisableMuzzle");
        muzzle.transform.position = parent.transform.position;
        muzzle.transform.SetParent(parent);
        muzzle.SetActive(true);
        StartCoroutine("DisableMuzzle");
    }

    IEnumerator DisableMuzzle(){
        yield return new WaitForSeconds(0.2f);
        muzzle.SetActive(false);
    }

    /// <summary>
    /// Polls the async load every 0.01 s and instantiates the asset once it is done.
    /// </summary>
    IEnumerator LoadSceneObject(){
        ResourceRequest request = Resources.LoadAsync("SimplyOffice 1");
        while (!request.isDone){
            yield return new WaitForSeconds(0.01f);
        }
        Instantiate(request.asset as GameObject);
    }
/// <summary>
/// Deactivates every object under eCarParent, at any depth, that has a CarAIControl.
/// </summary>
private void DeactivateCars(){

    var arr = eCarParent.GetComponentsInChildren<UnityStandardAssets.Vehicles.Car.CarAIControl>();

    foreach (var ch in arr)
    {
        ch.gameObject.SetActive(false);
        Debug.Log("setinactive" + ch.gameObject);
    }
}





    /// <summary>
    /// Refreshes UI references from UIButton. This is a subset of Start's: no reBars, swBars or rb.
    /// </summary>
    public void SetStart(){
        ub = UIButton.uib;
        reloadButton = ub.reloadButton;
        switchButton = ub.switchButton;
        scoreBoard = ub.scoreBoard;
        menuButton = ub.menuButton;
        menu = ub.menu;
        subLevelMenu= ub.subLevelMenu;
        if(ub.testP != null)
        testP = ub.testP;
        canvasBoss = ub.canvasBoss;
        bulBars = ub.bulBars;
        cancelbutton = ub.cancelbutton;
    }
    /// <summary>
    /// Runs after all Awake calls, so static instances such as RigidController.rc and UIButton.uib
    /// are already available.
    /// </summary>
    void Start()
    {
        player = RigidController.rc.gameObject;
        gset = GSet.gset.gameObject;
        gs = GSet.gset;

        currentlvl = SceneManager.GetActiveScene().name;
        ub = UIButton.uib;
        reloadButton = ub.reloadButton;
        switchButton = ub.switchButton;
        scoreBoard = ub.scoreBoard;
        menuButton = ub.menuButton;
        menu = ub.menu;
        subLevelMenu = ub.subLevelMenu;
        if(ub.testP != null)
        testP = ub.testP;
        canvasBoss = ub.canvasBoss;
        bulBars = ub.bulBars;
        reBars = ub.reBars;
        swBars = ub.swBars;
        rb = reBars.GetComponent<UnityEngine.UI.UIBulletBar>();
        cancelbutton = ub.cancelbutton;

        
        if(mission != 3)
        canvasBoss.SetActive(false);

        // Only missions 1 and 2 override the timing; mission 2 aims longer and waits longer
        // between shots. Other missions keep the field defaults.
        if (mission == 1){
            aimToAttackTime = 0.5f;
            waitTimeBetweenAttack = 1.5f;
            attWaitTimeL = 1.8f;
            attWaitTimeS = 0.9f;
        }

        if (mission == 2){
            aimToAttackTime = 1.3f;
            waitTimeBetweenAttack = 2.5f;
            attWaitTimeL = 2f;
            attWaitTimeS = 1.3f;
        }

        lastAttTime = 0;

        testTarget = playerStopParent.GetComponent<PhaseParent>().testTarget;

        listNotTargettedEnemySpawn = new List<GameObject>();
        listTargetEnemySpawn = new List<GameObject>();
        if (playerCam == null) {
            playerCam = PlayerCam.playerCam.gameObject;
        }
        eKill = hKill = 0;
        scoreBoard.SetActive(false);
        menu.SetActive(false);
        subLevelMenu.SetActive(false);

        stuffs = Stuffs.stu.gameObject;
        stu = Stuffs.stu;
        itemLength = stu.itemSets.Length;
        rootGObject = StabilizeKickback.rootGObject.gameObject;

        // Mission 2 displays -1 and starts no phase here; the others start at 0, which StartPhase0
        // activates.
        if (mission == 2){
            activePhaseID = -1;
            ub.phaseID.text = activePhaseID.ToString();
        }

        else {
            activePhaseID = 0;
            ub.phaseID.text = activePhaseID.ToString();
        }
            
        // The player moves toward phase 0's stop point first.
        RigidController.rc.stopTarget = currentPhase.transform.position;

        player.GetComponent<PlayerDamageNew>().enemyGunSound = stu.enemyGunSound;

        RigidController.rc.testTarget = testTarget;

        if (mission != 2) {
            StartCoroutine("StartPhase0");
        }

        if(mission == 2){
            rotationTarget = arrPStopPoint[0].GetComponent<PhaseControl>().rotationTarget;
        }

       
        // pistol is taken from weapon slot 0 only when not set in the inspector. rpg is always
        // slot 1, so weaponsInUse needs at least two entries.
        if(pistol == null)
        pistol = player.GetComponentInChildren<WeaponManager>().weaponsInUse[0];
        rpg = player.GetComponentInChildren<WeaponManager>().weaponsInUse[1];
        rpg.GetComponent<WeaponScriptNEW>().SetStart();

        // Marks this scene as played in its ini section, named after the scene.
        IniFile.IniWriteValue(currentlvl,"isNew","0");
        // Called last because it needs pistol, rpg and cc to be set.
        SetScreenSize();
    }

    /// <summary>
    /// Sets health and max health to 100 and gives 500 projectiles.
    /// </summary>
    public void Invincible(){
        player.GetComponent<PlayerDamageNew>().hitPoints = player.GetComponent<PlayerDamageNew>().maxHitPoints = 100;
        player.GetComponent<PlayerDamageNew>().SetH();
        rpg.GetComponent<WeaponScriptNEW>().projectiles = 500;
    }

    /// <summary>
    /// Item 0 heals, capped at 50 (40 + 20 gives 60, clamped to 50). Item 1 adds projectiles. Item
    /// 2 becomes 0 or 1 at random, since the integer Range excludes its max. Any other ID does
    /// nothing.
    /// </summary>
    public void ExecuteItem(int itemID){
        if (itemID == 2){
            itemID = UnityEngine.Random.Range(0, 2);
        }
        if (itemID == 0) {//health
            player.GetComponent<PlayerDamageNew>().hitPoints += healthItemAmount;
            if (player.GetComponent<PlayerDamageNew>().hitPoints >50) {
                player.GetComponent<PlayerDamageNew>().hitPoints = 50;
            }
            player.GetComponent<PlayerDamageNew>().SetH(); 
        }
        if (itemID == 1){
            Debug.Log("add projectile");
            player.GetComponentInChildren<WeaponManager>().AddProjectile(projectileItemAmount);
        }

    }
    /// <summary>
    /// Waits 0.3 s and then, in mission 3, points the indicator at the boss. Outside mission 2 it
    /// activates the first stop point and lets the player move.
    /// </summary>
    public IEnumerator StartPhase0(){
        yield return new WaitForSeconds(0.3f);
        
        Debug.Log("startphase0");
        if(mission == 3)
        IndicatorTarget();
        if (mission != 2) {
            arrPStopPoint[0].GetComponent<PhaseControl>().player = RigidController.rc.gameObject;
            arrPStopPoint[0].GetComponent<PhaseControl>().ActivePhase();
            rotationTarget = arrPStopPoint[0].GetComponent<PhaseControl>().rotationTarget;

           

            RigidController.rc.stopNow = false;
        }

    }

    public void GetCurrentPhase(){
        dcPhase.TryGetValue(activePhaseID, out currentPhase);
        Debug.Log("CurrentPhase" + currentPhase.GetComponent<PhaseControl>().PhaseID);
    }

    /// <summary>
    /// Outside mission 2 it waits 0.5 s and marks no enemy available. It then disables and removes
    /// the finished phase and either activates the next one or ends the scene. With 3 phases and
    /// activePhaseID 2, the test 2 &lt; 2 fails, so EndScene runs.
    /// </summary>
    IEnumerator CoChangePhase(){
        if (mission != 2){ 
        yield return new WaitForSeconds(0.5f);
        cc.enemyAvailable = false;
        }
        dcPhase.TryGetValue(activePhaseID, out currentPhase);
        currentPhase.GetComponent<PhaseControl>().DisablePhase();
        dcPhase.Remove(activePhaseID);

        if (activePhaseID < totalNumberOfPhases - 1){
            activePhaseID++;
            ub.phaseID.text = activePhaseID.ToString();
            dcPhase.TryGetValue(activePhaseID, out currentPhase);
            rotationTarget = currentPhase.GetComponent<PhaseControl>().rotationTarget;
            currentPhase.GetComponent<PhaseControl>().ActivePhase();
        }
        else {
            EndScene();
        }
    }

    /// <summary>
    /// Wrapper so callers that are not coroutines can start the phase change.
    /// </summary>
    public void ChangePhase(){
        StartCoroutine(CoChangePhase());
    }

    public void QuitToMenu(){
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Builds the scene name from level and sub-level, e.g. 5 and "03" give "5-03". It does nothing
    /// when that scene is not in the build. timeScale is restored because ScoreVisible leaves it at
    /// 0.
    /// </summary>
    public void LoadLevelSub(int iselLevel,string sublvl){
        Time.timeScale = 1;
        lvlname = iselLevel.ToString() + "-" + sublvl;

        if (Application.CanStreamedLevelBeLoaded(lvlname)){
            SceneManager.LoadScene(lvlname);
        }
        else{
            return;
        }
    }

    /// <summary>
    /// Takes a 1-based number: i = 1 loads build index 0.
    /// </summary>
    public void LoadLevel(int i){
        Time.timeScale = 1;
        SceneManager.LoadScene(i - 1);
    }

    /// <summary>
    /// Computes accuracy, forces 0 stars and waits 4 s. In mission 3, while the player is alive, it
    /// waits a further 3.5 s before the score board.
    /// </summary>
    public IEnumerator GameOver(){
        Result();
        Debug.Log("gameOver");
        star = 0;
        yield return new WaitForSeconds(4f);
        if (mission != 3 || playerIsDead){
            StartCoroutine(ScoreVisible());
        }

        else{
            StartCoroutine(WaitForExplosion());
        }
    }

    /// <summary>
    /// Reverses Menu and unpauses time.
    /// </summary>
    public void Resume(){
        ub.DeactivateAllSubLevel();
        ub.hc.SetActive(true);
        ub.hi.SetActive(true);
        menu.SetActive(false);
        subLevelMenu.SetActive(false);
        ub.levelMainMenu.SetActive(false);
        reloadButton.SetActive(true);
        menuButton.SetActive(true);
        Time.timeScale = 1;
    }

    public void Menu(){
        ub.hc.SetActive(false);
        ub.hi.SetActive(false);
        scoreBoard.SetActive(false);
        reloadButton.SetActive(false);
        menuButton.SetActive(false);
        menu.SetActive(true);
    }

    /// <summary>
    /// Percentage of shots that hit: 7 hits of 10 shots gives 70.
    /// </summary>
    public void Result(){
        ub.hc.SetActive(false);
        ub.hi.SetActive(false);
        if (iHits == 0){
            accuracy = 0;
        }
        else {
            accuracy = iHits * 100f / iShots;
        }
        Debug.Log("+accuracy" + accuracy);
    }

    /// <summary>
    /// Mission 2: heart 3 gives 2, accuracy 65 gives 3, hKill 2 gives 4, then the cap makes 3.
    /// Default: iHurted 7 gives 3 - 2 = 1, accuracy 70 gives 2, iHShots 12 adds 1 for 3. Missions 2
    /// and 3 floor at 1 after penalties; the default floors before its bonuses.
    /// </summary>
    public void CountStar(){
        heart = player.GetComponent<PlayerDamageNew>().heart;
        if (mission == 2) {
            star = 3;
            if (heart < 4) {
                star = 2;
            }
            if (heart <= 1) {
                star = 1;
            }
            if (accuracy > 60) {
                star += 1;
            }
            if (accuracy < 30) {
                star -= 1;
            }
            if (hKill < 4) {
                star += 1;
            }
            if (star<1) {
                star = 1;
            }


        }
        else if (mission == 3) {
            star = 3;
            if (heart < 4) {
                star = 2;
            }
            if (heart <= 2) {
                star = 1;
            }
            if (accuracy > 60) {
                star += 1;
            }
            if (accuracy < 30) {
                star -= 1;
            }
            if (star < 1) {
                star = 1;
            }
        }
        else { 
            star = 3;
            star -= iHurted/3;
            if (star < 1) {
                star = 1;
            }
            if (accuracy > 60) {
                star += 1;
            }
            star += (iHShots/10);

        }
        // Cap shared by all missions, so bonuses never show more than three stars.
        if (star >= 3) {
            star =3;
        }
    }

    /// <summary>
    /// Reloads the current scene by name and unpauses.
    /// </summary>
    public void Retry(){
        Time.timeScale = 1;
        SceneManager.LoadScene(currentlvl);
    }

    public void Proceed(){
        SceneManager.LoadScene(0); 
    }

    /// <summary>
    /// Order matters: Result sets accuracy for CountStar, and CountStar sets star before SaveINI
    /// and UnlockLevel read it.
    /// </summary>
    public void EndScene(){
        Result();
        CountStar();
        SaveINI();
        UnlockLevel();
        StartCoroutine(ScoreVisible());
    }

    /// <summary>
    /// Keeps the best star count; a missing or unparsable stored value counts as 0. qualified is
    /// written on every call.
    /// </summary>
    public void SaveINI(){
        int storedStar = 0;
        string ss = IniFile.IniReadValue(currentlvl, "star");
        int.TryParse(ss,out storedStar);
                if (star > storedStar)
            {
                IniFile.IniWriteValue(currentlvl, "star", star.ToString());
            }
                IniFile.IniWriteValue(currentlvl, "qualified", "1");
    }

    /// <summary>
    /// Always unlocks the next level in listLevelOrder. It may also unlock the one after, unless
    /// that is already unlocked. At index 0 this needs more than one star; elsewhere this star plus
    /// the previous level's stored star must reach 4. Example: at "5-01" (index 5) with 3 stars and
    /// 1 stored for "4-01", 3 + 1 = 4 unlocks "5-02".
    /// </summary>
    public void UnlockLevel(){
        // A scene name not in the dictionary leaves curOrder at 0.
        dcLvlOrder.TryGetValue(currentlvl, out curOrder);
        // The last level has no successor.
        if (curOrder == listLevelOrder.Count - 1)
            return;
        IniFile.IniWriteValue(listLevelOrder[curOrder + 1], "unlocked", "1");
        Debug.Log("next lvl" + listLevelOrder[curOrder + 1]);
        // At the second-to-last level, no level sits two ahead.
        if (curOrder != listLevelOrder.Count - 2)
        {
             int previousStar = 0; int unlocked;
        string ss = IniFile.IniReadValue(listLevelOrder[curOrder + 2],"unlocked");
        int.TryParse(ss, out unlocked);           
            if (unlocked > 0)
                return;
        if (curOrder == 0){
            if (star > 1)
            {
               
                IniFile.IniWriteValue(listLevelOrder[curOrder+2], "unlocked", "1");
            }
        }
         
            else
            {   
                ss = IniFile.IniReadValue(listLevelOrder[curOrder-1], "star");
                int.TryParse(ss, out previousStar);
                if (star + previousStar >= 4)
                {
                    IniFile.IniWriteValue(listLevelOrder[curOrder+2], "unlocked", "1");
                }
               
            }
        }
       
    }

    public void GetLvlAndSub(){
    }

    /// <summary>
    /// After 4 s it loads the next build index, or at the last scene shows the menu without its
    /// cancel button.
    /// </summary>
    public IEnumerator ChangeLevel(){
        yield return new WaitForSeconds(4);
        if (SceneManager.GetActiveScene().buildIndex < SceneManager.sceneCountInBuildSettings - 1)
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        else{
            scoreBoard.SetActive(false);
            menu.SetActive(true);
            cancelbutton.SetActive(false);
        }
    }

    /// <summary>
    /// Both enemy lists are merged; null entries and spawns without an enemyController are skipped.
    /// Hostages are hidden after.
    /// </summary>
    public void HideAll(){
        List<GameObject> getitemTarget = listTargetEnemySpawn.Concat(listNotTargettedEnemySpawn).ToList();
        foreach (GameObject item in getitemTarget){
            if (item != null && item.GetComponentInChildren<enemyController>() != null){
                item.GetComponentInChildren<enemyController>().Hide();
            }
        }

        getitemTarget = listHostageSpawn;
        foreach (GameObject item in getitemTarget){
            if (item != null && item.GetComponentInChildren<hosController>() != null)
            {
                item.GetComponentInChildren<hosController>().Hide();
            }
        }
    }

    /// <summary>
    /// Hides every enemyController anywhere under the given car.
    /// </summary>
    public void HideAllInCar(GameObject listCar){

        var arr = listCar.GetComponentsInChildren<enemyController>();
        foreach (var ch in arr){
            ch.Hide();
        }

    }

   public  void SetFirstIndicatorTarget(){
        if (currentTargetEnemySpawn!=null) {
        cc.changeIndicatorTarget(currentTargetEnemySpawn.GetComponentInChildren<enemyController>().gameObject);
        }
   }
    /// <summary>
    /// Only target spawns are handled. When the current target leaves, its attack state is cleared
    /// and the indicator stopped. The next target is the first remaining entry. If none remain, the
    /// phase changes, except in mission 2. A non-current target is just removed.
    /// </summary>
    public void EnemyDisappear(GameObject eSpawn){
        if (listTargetEnemySpawn.Contains(eSpawn)){
            if (eSpawn == currentTargetEnemySpawn){
                isHurtingPlayer = false;
                cc.DisableCircleSlider();
                isWaitingForNextDam = false;
                numberOfDamageTime = 0;
                targetEnemyIsFiring = false;
                isIndicatorCatch = false;
                cc.SaveCurrentIndicatorPos();
                cc.stopIndicator = true;
                if (listTargetEnemySpawn.Count > 1){
                    listTargetEnemySpawn.Remove(eSpawn);
                    currentTargetEnemySpawn = listTargetEnemySpawn[0];
                    if (currentTargetEnemySpawn.GetComponentInChildren<enemyController>() != null){
                        cc.enemyAvailable = true;
                    }
                    else{
                        cc.enemyAvailable = false;
                        Debug.Log("kKK eget null");
                    }
                    IndicatorTarget();
                }
                else{
                    listTargetEnemySpawn.Remove(eSpawn);
                    cc.enemyAvailable = false;
                    cc.stopIndicator = true;
                    if(mission != 2)
                        ChangePhase();
                }
            }
            else{
                listTargetEnemySpawn.Remove(eSpawn);
            }
        }
    }

    /// <summary>
    /// Outside mission 3 the indicator moves only when the spawn still has an enemy and
    /// cc.enemyAvailable is set. Mission 3 refetches cc and always aims at its boss.
    /// </summary>
    public void IndicatorTarget(){
        if(mission != 3){
        if (currentTargetEnemySpawn.GetComponentInChildren<enemyController>() != null && cc.enemyAvailable)
        {
        curTargetEnemy = currentTargetEnemySpawn.GetComponentInChildren<enemyController>().gameObject;
        cc.changeIndicatorTarget(curTargetEnemy);
        }
        }
        else {
        cc = CircleIndicator.cc;
        curTargetEnemy = cc.objBoss;
        cc.changeIndicatorTarget(curTargetEnemy);
        }

    }



    public void OpenSubLevelMenu(){
        ub.menu.SetActive(false);
        ub.levelMainMenu.SetActive(true);
    }

    /// <summary>
    /// Pushes screen size to both weapons, their manager and the indicator. Crosshair side is
    /// Screen.height / 8 in integer division, so 1080 gives 135. lx and ly are screen width and
    /// height divided by lFactor.
    /// </summary>
    public void SetScreenSize(){
        cc.canvasSizeX = cc.rtCanvas.sizeDelta.x;
        cc.canvasSizeY = cc.rtCanvas.sizeDelta.y;
        rpg.GetComponent<WeaponScriptNEW>().sWidth = pistol.GetComponent<WeaponScriptNEW>().sWidth = pistol.GetComponentInParent<WeaponManager>().sWidth = cc.sWidth = Screen.width;
        rpg.GetComponent<WeaponScriptNEW>().sHeight = pistol.GetComponent<WeaponScriptNEW>().sHeight = pistol.GetComponentInParent<WeaponManager>().sHeight = cc.sHeight = Screen.height;
        pistol.GetComponent<WeaponScriptNEW>().height = rpg.GetComponent<WeaponScriptNEW>().width = rpg.GetComponent<WeaponScriptNEW>().height = pistol.GetComponent<WeaponScriptNEW>().width = Screen.height / 8;
        Vector2 sizeRT = new Vector2(Screen.height / 8, Screen.height / 8);
        rpg.GetComponent<WeaponScriptNEW>().chr.sizeDelta = sizeRT;
        pistol.GetComponent<WeaponScriptNEW>().chr.sizeDelta = sizeRT;
        pistol.GetComponent<WeaponScriptNEW>().SetScreenSize();
        rpg.GetComponent<WeaponScriptNEW>().SetScreenSize();
        pistol.GetComponent<WeaponScriptNEW>().cc.lx = cc.sWidth / cc.lFactor;
        cc.ly = cc.sHeight / cc.lFactor;
        player.GetComponent<PlayerDamageNew>().SetUI();
    }

    // Update is called once per frame
    void Update(){
        // ScoreVisible sets timeScale to 0, which stops all damage once the result shows.
        if (Time.timeScale == 0)
            return;

        if (!isHurtingPlayer) {
            cc.ReSetCircleSlider();
        }

        // On each hit: flash at the firing enemy, damage the player and schedule a longer gap.
        // With attTimeLS 1 and extraAttTime 0.5, the gap after hit 1 is 1.5 s and after hit 2 is 2
        // s.
        if (isHurtingPlayer && Time.time >= nextDamTime){
            cc.DisableCircleSlider();
            InsMuzzle(cc.obj.GetComponent<enemyController>().firePos.transform);
            player.GetComponent<PlayerDamageNew>().PlayerDamage(iDamage);
            numberOfDamageTime++;
            lastAttTime = Time.time;
            nextDamTime = lastAttTime + attTimeLS + numberOfDamageTime * extraAttTime;
            startDamTime = Time.time;
            cc.SetCircleSlider();
        }
    }

    /// <summary>
    /// Starts an attack; the first hit lands attTimeLS + numberOfDamageTime * extraAttTime seconds
    /// later.
    /// </summary>
    public void DamageToPlayer(){
        isHurtingPlayer = true;
        lastAttTime = Time.time;
        nextDamTime = lastAttTime + attTimeLS + numberOfDamageTime * extraAttTime;
        startDamTime = Time.time;
        cc.SetCircleSlider();
    }

    /// <summary>
    /// Disables the active phase without removing it from dcPhase or advancing.
    /// </summary>
    public void testRemoveActiveEnemy(){
        GameObject curPhase;
        dcPhase.TryGetValue(activePhaseID, out curPhase);
        curPhase.GetComponent<PhaseControl>().DisablePhase();
    }

    public void Explode(Vector3 pos){
        AudioSource.PlayClipAtPoint(stu.acMeteorExp, pos);
        Instantiate(explode, pos, Quaternion.identity);
    }

    /// <summary>
    /// Range(1, 9) yields 1 to 8, and values 1 to 3 play a yell: 3 chances in 8.
    /// </summary>
    public void HostageYell(){
        randomYell = UnityEngine.Random.Range(1, 9);
        if (randomYell < 4)
            AudioSource.PlayClipAtPoint(stu.acHost[UnityEngine.Random.Range(0, stu.acHost.Length)], playerCam.transform.position);
    }

    public void HostagePain(){
        AudioSource.PlayClipAtPoint(stu.acHostPain[UnityEngine.Random.Range(0, stu.acHostPain.Length)], playerCam.transform.position);
    }
     public void EnemyPain(){
        AudioSource.PlayClipAtPoint(stu.acEnemytPain[UnityEngine.Random.Range(0, stu.acEnemytPain.Length)], playerCam.transform.position);
    }
    /// <summary>
    /// Counts the boss as a kill, flags the indicator, plays the death sound, then ends the scene
    /// after 3 s.
    /// </summary>
    public IEnumerator BossDead(){
        eKill++;

        cc.bossIsDead = true;
        AudioSource.PlayClipAtPoint(stu.bossDead, playerCam.transform.position);
        yield return new WaitForSeconds(3f);
        EndScene();
    }

    /// <summary>
    /// Hides all three stars, then shows starCount of them; it returns with all hidden when the
    /// star field is 0.
    /// </summary>
    public void SetStarAppear(int starCount, float timeDelay){
        for (int i = 0; i < 3; i++){
            ub.starlist[i].SetActive(false);
        }
        if (star == 0)
            return;
        for (int i = 0; i < starCount; i++){
            ub.starlist[i].SetActive(true);
            ub.starlist[i].GetComponent<Animator>().SetTrigger("act");
            Waits(timeDelay);
        }
    }
    /// <summary>
    /// Triggers "act" on the Animator parents of the four result texts in a fixed order.
    /// </summary>
    public void SetTextAppear(float timeDelay){
        
        ub.txtEnemyKills.gameObject.GetComponentInParent<Animator>().SetTrigger("act");
        Waits(timeDelay);
        ub.txtHosKills.gameObject.GetComponentInParent<Animator>().SetTrigger("act");
        Waits(timeDelay);
        ub.txtAccuracy.gameObject.GetComponentInParent<Animator>().SetTrigger("act");
        Waits(timeDelay);
        ub.txtHShotCount.gameObject.GetComponentInParent<Animator>().SetTrigger("act");
        Waits(timeDelay);

    }
    public IEnumerator Waits(float sec)
    {
        yield return new WaitForSeconds(sec);
    }
    /// <summary>
    /// Animator parents of the result texts, cached by SetObject.
    /// </summary>
    GameObject enemyKillsRow,hosKillsRow,accuracyRow,hShotCountRow;

    /// <summary>
    /// Hides the buttons, rows and stars so ScoreVisible can reveal them in sequence.
    /// </summary>
    public void SetObject(){
        ub.goRetryProceed.SetActive(false);
        enemyKillsRow = ub.txtEnemyKills.gameObject.GetComponentInParent<Animator>().gameObject;
        enemyKillsRow.SetActive(false);
        hosKillsRow =ub.txtHosKills.gameObject.GetComponentInParent<Animator>().gameObject;
        hosKillsRow.SetActive(false);
        accuracyRow = ub.txtAccuracy.gameObject.GetComponentInParent<Animator>().gameObject;
        accuracyRow.SetActive(false);
        hShotCountRow = ub.txtHShotCount.gameObject.GetComponentInParent<Animator>().gameObject;
        hShotCountRow.SetActive(false);
        for (int i = 0; i < 3; i++){
            ub.starlist[i].SetActive(false);
        }
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so timeScale stays nonzero until the last line pauses the
    /// game. Rows appear 1 s apart, with the head-shot row skipped in mission 2, then stars 0.8 s
    /// apart. The escaped % prints the value as is: 66.666 shows as "66.67%".
    /// </summary>
    public IEnumerator ScoreVisible()
    {
        ub.hc.SetActive(false);
        ub.hi.SetActive(false);
        if (playerIsDead) {
        ub.txtResult.text = "MISSION FAILED!";
        }
        else { 
        ub.txtResult.text = "MISSION COMPLETE!";
        }
        ub.txtEnemyKills.text = eKill.ToString();
        ub.txtHosKills.text = hKill.ToString();
        ub.txtAccuracy.text = accuracy.ToString("0.##\\%");
        ub.txtHShotCount.text = iHShots.ToString();
        scoreBoard.SetActive(true);
        ub.txtResult.gameObject.SetActive(true);
        SetObject();
        
        enemyKillsRow.SetActive(true);
        enemyKillsRow.GetComponent<Animator>().SetTrigger("act");
        yield return new WaitForSeconds(1f);
        hosKillsRow.SetActive(true);
        hosKillsRow.GetComponent<Animator>().SetTrigger("act");
        yield return new WaitForSeconds(1f);
        accuracyRow.SetActive(true);
        accuracyRow.GetComponent<Animator>().SetTrigger("act");
        yield return new WaitForSeconds(1f);
        if (mission != 2) {
            hShotCountRow.SetActive(true);
            hShotCountRow.GetComponent<Animator>().SetTrigger("act");
            yield return new WaitForSeconds(1f);
        }
        if (star > 0) {
            for (int i = 0; i < star; i++) {
                ub.starlist[i].SetActive(true);
                ub.starlist[i].GetComponent<Animator>().SetTrigger("act");
                yield return new WaitForSeconds(0.8f);
            }
        }
        ub.goRetryProceed.SetActive(true);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Gives the explosion 3.5 s to play before the score board.
    /// </summary>
    public IEnumerator WaitForExplosion()
    {
        yield return new WaitForSeconds(3.5f);
        StartCoroutine(ScoreVisible());

    }



}
