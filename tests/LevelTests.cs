/*
 * Plays level 1-01 through the same command lines that input becomes, then checks game objects,
 * screen text and saved progress. Each test loads the level fresh with Game.Start, lets game time
 * pass with "wait" commands or Game.Until, and shoots by tapping the screen point where the camera
 * sees an enemy part. State is read through the static instances GameController.gc,
 * RigidController.rc, CircleIndicator.cc and UIButton.uib, which each load replaces. The assembly
 * attribute in Game turns off parallel runs, so no two tests use these instances at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Game.Obj returns null once the spawn object is gone, so calling this after a spawn has been
    /// removed throws instead of returning null.
    /// </summary>
    static enemyController Enemy(string spawn)
    {
        return Game.Obj("EnemySpawns/" + spawn).GetComponentInChildren<enemyController>();
    }

    /// <summary>
    /// Head and Body are the child parts the shooting tests tap; a name that isn't found throws
    /// here.
    /// </summary>
    static GameObject Part(enemyController e, string name) { return e.transform.Find(name).gameObject; }

    static PlayerDamageNew Player() { return RigidController.rc.GetComponent<PlayerDamageNew>(); }

    /// <summary>
    /// Counts non-overlapping matches: splitting "x/Icon: fill y/Icon: fill" on "/Icon: fill" gives
    /// three pieces, so two matches.
    /// </summary>
    static int Count(string text) { return Game.Screen().Split(text).Length - 1; }

    /// <summary>
    /// A tap at x 640, y 710 on the 1280 by 720 screen that Game.Fresh sets; the tests treat it as
    /// a shot that hits nothing, raising iShots but not iHits or kills.
    /// </summary>
    const string Sky = "tap 640 710";

    [Fact]
    public void LevelStartWalksToTheFirstStopAndSpawns()
    {
        Game.Start("1-01");
        GameController gc = GameController.gc;
        Assert.Equal(4, gc.totalNumberOfPhases);
        Assert.Equal(2, Game.Obj("PhaseParent/Stop2").GetComponent<PhaseControl>().PhaseID);
        Assert.Equal(8f, Camera.main.transform.localEulerAngles.x, 1);

        Assert.True(Game.Until(() => RigidController.rc.transform.position.z > 3, 2));
        // With precision 0, xUnit rounds both values to whole degrees, so any yaw that rounds to
        // 21 passes.
        Assert.Equal(20.6f, RigidController.rc.transform.eulerAngles.y, 0);   // faces the stop point
        Game.Do("wait 4");
        Vector3 p = RigidController.rc.transform.position;
        Assert.Equal(new Vector3(3, 1, 8), p);   // on the ground: half the player's height above it
        Assert.Equal(0f, Camera.main.transform.localEulerAngles.x, 1);
        Assert.True(Game.Shows("text Canvas/HUD/Phase: 0"));
        foreach (string s in new[] { "Enemy0A", "Enemy0B", "Enemy0C" })
        {
            Assert.Contains("object EnemySpawns/" + s + "/Enemy", Game.Screen());
            // Each phase-0 enemy is one of the pool's objects, so spawning draws from ObjectPool.
            Assert.Contains(Enemy(s).gameObject, ObjectPool.SharedInstance.pooledObjects);
        }
    }

    [Fact]
    public void TargetedEnemyFiresWhileTheRingFills()
    {
        Game.Start("1-01");
        // Hit points dropping below the starting 50 mark the first enemy shot; by then Enemy0A is
        // firing, Enemy0B stands at its spot and one life is gone.
        Assert.True(Game.Until(() => Player().hitPoints < 50, 10));
        enemyController a = Enemy("Enemy0A"), b = Enemy("Enemy0B");
        Assert.True(a.isFiring);
        Assert.Equal(new Vector3(3, 0, 23), b.transform.position);
        Assert.True(Game.Shows("text Canvas/Health/Life: x 4"));
        Assert.DoesNotContain("Heart5", Game.Screen());

        CircleIndicator cc = CircleIndicator.cc;
        Game.Do("wait 0.2");
        // After 0.2 seconds the ring image is full and sits within 2 canvas units of Enemy0A's
        // head as GetObj2Canvas maps it.
        Assert.True(Game.Shows("image Canvas/Indicator: fill 1"));
        Assert.True(Vector2.Distance(cc.GetObj2Canvas(a.eHead), cc.ir.anchoredPosition) < 2);
        // The attack circle's fill is sampled before and after half a second to show it is still
        // rising.
        float fill = cc.iCr.fillAmount;
        Game.Do("wait 0.5");
        Assert.Contains("image Canvas/CircleAtt", Game.Screen());
        Assert.True(cc.iCr.fillAmount > fill);
    }

    [Fact]
    public void ShotsHitKillAndEndThePhase()
    {
        Game.Start("1-01");
        Game.Do("wait 4");
        GameController gc = GameController.gc;
        enemyController a = Enemy("Enemy0A"), b = Enemy("Enemy0B");
        // Traced counts: the head of A gives shots 1, hits 1, headshots 1, kills 1; the body of B
        // gives shots 2, hits 2 and leaves B at 5 hit points; Sky gives shots 3; a second body
        // shot gives shots 4, hits 3 and kills 2.
        Game.Tap(Part(a, "Head"));
        Assert.Equal(1, gc.eKill);
        Assert.Equal(1, gc.iHShots);
        Assert.Equal(new Vector2(90, 90), gc.pistol.GetComponent<WeaponScriptNEW>().chr.sizeDelta);
        Assert.True(Game.Shows("text Canvas/HeadShot: HEADSHOT!"));
        Assert.Same(Game.Obj("EnemySpawns/Enemy0B"), gc.currentTargetEnemySpawn);
        Assert.Same(b.gameObject, CircleIndicator.cc.obj);

        Game.Tap(Part(b, "Body"));
        Assert.Equal(5f, b.hitPoints);
        Game.Do(Sky);
        Game.Tap(Part(b, "Body"));
        Assert.Equal(2, gc.eKill);
        Assert.Equal(4, gc.iShots);
        Assert.Equal(3, gc.iHits);
        Assert.Equal(1, gc.iHShots);
        // One second after the last kill the phase moves to 1; after 1.5 more the killed enemy is
        // inactive and its spawn object no longer exists.
        Game.Do("wait 1");
        Assert.Equal(1, gc.activePhaseID);
        Assert.True(Game.Shows("text Canvas/HUD/Phase: 1"));
        Game.Do("wait 1.5");
        Assert.False(a.gameObject.activeSelf);
        Assert.Null(Game.Obj("EnemySpawns/Enemy0A"));
        Game.Do("wait 2");   // phase 1's Enemy1A, with no stop points, stands where it spawns
        Assert.Equal(new Vector3(24, 0, 15), Enemy("Enemy1A").transform.position);
    }

    [Fact]
    public void AnEnemyKilledWhileAimingNeverFires()
    {
        Game.Start("1-01");
        // At 3.5 seconds Enemy0A's animator reports aimNow = 1; a headshot then, and a further
        // second, must leave isFiring false, so death cancels the shot it was aiming.
        Game.Do("wait 3.5");
        enemyController a = Enemy("Enemy0A");
        Assert.Equal(1f, a.GetComponent<Animator>().GetFloat("aimNow"));
        Game.Tap(Part(a, "Head"));
        Game.Do("wait 1");
        Assert.False(a.isFiring);
    }

    [Fact]
    public void BulletsReloadAndRockets()
    {
        Game.Start("1-01");
        Game.Do("wait 4");
        GameController gc = GameController.gc;
        UIButton ub = UIButton.uib;
        Assert.Equal(6, Count("/Icon: fill"));
        Assert.DoesNotContain("BulletBG7", Game.Screen());
        Game.Do(Sky, Sky, Sky, Sky, Sky, Sky);
        Assert.Equal(0, Count("/Icon: fill"));
        // A seventh Sky tap on an empty magazine is not counted, so iShots stays at 6 and the
        // out-of-ammo text shows.
        Game.Do(Sky);
        Assert.Equal(6, gc.iShots);
        Assert.True(Game.Shows("text Canvas/HUD/OutOfAmmo: OUT OF AMMO"));

        // A tap right after Reload, and later right after SwitchWeapon, adds no shot: firing is
        // held off while either runs.
        Game.Do("call UIButton.Reload", Sky);
        Assert.Equal(6, gc.iShots);
        Game.Do("wait 1.5");
        Assert.Equal(6, Count("/Icon: fill"));
        Assert.Equal(6, ub.bulletsLeft);
        Assert.DoesNotContain("OUT OF AMMO", Game.Screen());

        WeaponManager wm = RigidController.rc.GetComponentInChildren<WeaponManager>(true);
        WeaponScriptNEW launcher = wm.weaponsInUse[1].GetComponent<WeaponScriptNEW>();
        Game.Do("call UIButton.SwitchWeapon", Sky);
        Assert.Equal(6, gc.iShots);
        Game.Do("wait 0.5");
        Assert.True(launcher.gameObject.activeSelf);
        Assert.False(wm.weaponsInUse[0].activeSelf);
        // The rocket kill leaves 2 projectiles, so the launcher starts with 3, and the pistol's 6
        // bullets are untouched; the explosion is a DetachChildrenAndDestroy object.
        Game.Tap(Part(Enemy("Enemy0A"), "Body"));
        Assert.Equal(1, gc.eKill);
        Assert.Equal(2, launcher.projectiles);
        Assert.Equal(6, ub.bulletsLeft);
        Assert.NotNull(Object.FindObjectOfType<DetachChildrenAndDestroy>());
        // Only two of the three Sky taps fire: rockets go from 2 to 0 and iShots from 7 to 9, and
        // the third tap, with no rockets left, adds nothing.
        Game.Do(Sky, Sky, Sky);
        Assert.Equal(0, launcher.projectiles);
        Assert.Equal(9, gc.iShots);
    }

    // Runs until the player has reached the next stop point and the camera is set.
    static void Settle()
    {
        // isSettingCam first turns true when the player arrives, then false once the camera is
        // set; each wait is capped at 5 seconds, so a stuck level fails instead of hanging.
        Assert.True(Game.Until(() => RigidController.rc.isSettingCam, 5));
        Assert.True(Game.Until(() => !RigidController.rc.isSettingCam, 5));
    }

    // The test panel's NextPhase, once the camera is set.
    static void NextPhase()
    {
        // The command is sent only once the camera is set and beingTest is false; Settle then
        // waits for the move it starts to finish.
        Assert.True(Game.Until(() => !RigidController.rc.isSettingCam && !RigidController.rc.beingTest, 5));
        Game.Do("call UIButton.NextPhase");
        Settle();
    }

    [Fact]
    public void HostageRunsAndCountsWhenShot()
    {
        Game.Start("1-01");
        NextPhase();
        NextPhase();
        GameController gc = GameController.gc;
        // Two NextPhase calls from phase 0 reach phase 2, which holds only hostages.
        Assert.Equal(2, gc.activePhaseID);
        Assert.True(gc.phaseHosOnly);
        hosController h = null;
        Assert.True(Game.Until(() => (h = Object.FindObjectOfType<hosController>()) != null, 2));
        Game.Do("wait 0.5");
        // Half a second after it appears, the hostage has run past x = 6.5; InRange is inclusive,
        // so randomYell may be 1 or 8.
        Assert.True(h.transform.position.x > 6.5f);
        Assert.InRange(gc.randomYell, 1, 8);
        Game.Tap(h.transform.Find("Body").gameObject);
        // A hostage kill is counted in hKill but does not end the phase; the phase still moves on
        // to 3 within three seconds.
        Assert.Equal(1, gc.hKill);
        Assert.Equal(2, gc.activePhaseID);
        Game.Do("wait 3");
        Assert.Equal(3, gc.activePhaseID);
        Assert.False(h.gameObject.activeSelf);
    }

    [Fact]
    public void ItemsGiveHealthAndRockets()
    {
        Game.Start("1-01");
        // Waiting for exactly 40 stops after the first 10-point hit from 50.
        Assert.True(Game.Until(() => Player().hitPoints == 40, 10));
        NextPhase();
        Assert.Equal(40f, Player().hitPoints);
        GameObject health = Game.Obj("ItemSpawns/Health/Item(Clone)"), rockets = Game.Obj("ItemSpawns/Rockets/Item(Clone)");
        Game.Tap(health);
        // The health item brings 40 back to 50 and is deactivated; the rocket item leaves the
        // launcher, which starts with 3, at 5.
        Assert.Equal(50f, Player().hitPoints);
        Assert.True(Game.Shows("text Canvas/ItemText: +ITEM"));
        Assert.False(health.activeSelf);
        Game.Tap(rockets);
        WeaponManager wm = RigidController.rc.GetComponentInChildren<WeaponManager>(true);
        Assert.Equal(5, wm.weaponsInUse[1].GetComponent<WeaponScriptNEW>().projectiles);
    }

    [Fact]
    public void LevelEndShowsResultsAndSavesProgress()
    {
        Game.Start("1-01");
        // BMoveToTestTarget takes the player to the last phase, 3, as TestPanelButtons checks.
        Game.Do("wait 1", "call RigidController.BMoveToTestTarget");
        Settle();
        Game.Do("wait 1");
        GameController gc = GameController.gc;
        Game.Tap(Part(Enemy("Enemy3A"), "Head"));
        Game.Tap(Part(Enemy("Enemy3B"), "Head"));
        Assert.True(Game.Until(() => Game.Shows("text Canvas/ScoreBoard/RetryProceed/Retry: RETRY"), 10));
        // Two shots and two hits give 100% accuracy; with two headshots and no hostage kills, the
        // result draws three stars.
        Assert.True(Game.Shows("text Canvas/ScoreBoard/Result: MISSION COMPLETE!"));
        Assert.True(Game.Shows("text Canvas/ScoreBoard/EnemyKills/Value: 2"));
        Assert.True(Game.Shows("text Canvas/ScoreBoard/HostageKills/Value: 0"));
        Assert.True(Game.Shows("text Canvas/ScoreBoard/Accuracy/Value: 100%"));
        Assert.True(Game.Shows("text Canvas/ScoreBoard/Headshots/Value: 2"));
        Assert.Equal(3, Count("image Canvas/ScoreBoard/Star"));
        Assert.DoesNotContain("Canvas/HUD", Game.Screen());
        Assert.Equal(0f, Time.timeScale);
        // Three stars unlock both the next level 1-02 and 2-01, the pattern RuleTests checks for
        // two or more stars.
        Assert.Equal("3", Game.Ini("1-01", "star"));
        Assert.Equal("1", Game.Ini("1-01", "qualified"));
        Assert.Equal("1", Game.Ini("1-02", "unlocked"));
        Assert.Equal("1", Game.Ini("2-01", "unlocked"));

        Game.Do("call UIButton.RetryB");
        Assert.Equal("1-01", SceneManager.GetActiveScene().name);
        Assert.NotSame(gc, GameController.gc);
        Assert.Equal(1f, Time.timeScale);
        Game.Do("call UIButton.ProceedB");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GameOverWhenHealthRunsOut()
    {
        Game.Start("1-01");
        GameController gc = GameController.gc;
        // Without any shooting, enemy fire takes every life within 40 seconds.
        Assert.True(Game.Until(() => gc.playerIsDead, 40));
        Assert.Equal(0, Player().heart);
        Assert.True(Game.Until(() => Game.Shows("text Canvas/ScoreBoard/RetryProceed/Retry: RETRY"), 10));
        Assert.True(Game.Shows("text Canvas/ScoreBoard/Result: MISSION FAILED!"));
        Assert.Equal(0, gc.star);
        Assert.DoesNotContain("ScoreBoard/Star", Game.Screen());
        // A failed level writes no qualified key, so the read returns null rather than "0".
        Assert.Null(Game.Ini("1-01", "qualified"));
    }

    [Fact]
    public void PauseMenuButtons()
    {
        Game.Start("1-01");
        Game.Do("wait 1", "call UIButton.Menu");
        // Opening the menu pauses game time and hides the HUD; Mute toggles both the volume and
        // its label, and Resume undoes the pause.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Game.Shows("text Canvas/PauseMenu/Resume: RESUME"));
        Assert.DoesNotContain("Canvas/HUD", Game.Screen());
        Game.Do("call UIButton.Mute");
        Assert.True(Game.Shows("text Canvas/PauseMenu/Mute: UNMUTE"));
        Assert.Equal(0f, AudioListener.volume);
        Game.Do("call UIButton.Mute");
        Assert.True(Game.Shows("text Canvas/PauseMenu/Mute: MUTE"));
        Assert.Equal(1f, AudioListener.volume);
        Game.Do("call UIButton.Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("PauseMenu", Game.Screen());
        Assert.True(Game.Shows("text Canvas/HUD/MenuButton/Label: MENU"));

        // The level menu replaces the pause menu; LoadLevel 5 opens world 5's sub-levels, where
        // Level15 is labelled 5-15, and LoadLevelSub 15 loads that scene with time running.
        Game.Do("call UIButton.Menu", "call UIButton.OpenSubLevelMenu");
        Assert.True(Game.Shows("text Canvas/LevelMenu/World5: WORLD 5"));
        Assert.DoesNotContain("PauseMenu", Game.Screen());
        Game.Do("call UIButton.LoadLevel 5");
        Assert.True(Game.Shows("text Canvas/SubLevelMenu/World5/Level15: 5-15"));
        Assert.DoesNotContain("Canvas/LevelMenu", Game.Screen());
        Game.Do("call UIButton.LoadLevelSub 15");
        Assert.Equal("5-15", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Game.Do("call UIButton.LoadLevel3");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Game.Do("call UIButton.QuitToMenu");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TestPanelButtons()
    {
        Game.Start("1-01");
        Assert.True(Game.Shows("text Canvas/TestPanel/NEXTPHASE: NEXT PHASE"));
        NextPhase();
        RigidController rc = RigidController.rc;
        Assert.Equal(1, GameController.gc.activePhaseID);
        // After one NextPhase the player is at x 10, z 18, facing yaw 90; precision 1 compares to
        // one decimal place.
        Assert.Equal(10f, rc.transform.position.x, 1);
        Assert.Equal(18f, rc.transform.position.z, 1);
        Assert.Equal(90f, rc.transform.eulerAngles.y, 1);
        Game.Do("call RigidController.DisplayPlayerStatus");
        Assert.Equal(90f, rc.dfty, 1);

        Game.Do("call RigidController.BMoveToTestTarget");
        Settle();
        Assert.Equal(3, GameController.gc.activePhaseID);
        Assert.Equal(40f, rc.transform.position.z, 1);

        Game.Do("call UIButton.Invincible");
        Assert.Equal(100f, Player().hitPoints);
        Assert.True(Game.Shows("text Canvas/Health/Life: x 10"));
        Assert.Equal(500, RigidController.rc.GetComponentInChildren<WeaponManager>(true).weaponsInUse[1].GetComponent<WeaponScriptNEW>().projectiles);

        Game.Do("call RigidController.SetFov");
        Assert.Equal(58f, Camera.main.fieldOfView);
        MouseLook[] looks = rc.GetComponentsInChildren<MouseLook>(true);
        Assert.Equal(3, looks.Length);
        // The first tap after mouse look is enabled gives the starting pointer point; moving 100
        // pixels right turns the player 50 degrees, half a degree per pixel, and Mathf.Repeat
        // wraps the expected yaw into 0 to 360.
        Game.Do("call RigidController.ToggleMouseLook", "tap 600 360");
        Assert.All(looks, m => Assert.True(m.enabled));
        float yaw = rc.transform.eulerAngles.y;
        Game.Do("tap 700 360");   // the pointer moves right: the look turns right
        Assert.Equal(Mathf.Repeat(yaw + 50, 360), rc.transform.eulerAngles.y, 1);
        Game.Do("call RigidController.ToggleMouseLook");
        Assert.All(looks, m => Assert.False(m.enabled));
    }
}
