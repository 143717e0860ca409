/*
 * Calls the controller's rule methods directly on a loaded 1-01 and checks the values and saved
 * progress. Before each call the inputs are set on public fields of GameController.gc and the
 * player's PlayerDamageNew, so one loaded level serves many cases in turn. Smaller checks cover
 * ObjectPool, IniFile, PlayerCam's single instance, bullet slots and CircleIndicator.Between.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    static void Unlock(string level, int star)
    {
        GameController gc = GameController.gc;
        // currentlvl and star are set first as the inputs of the unlock.
        gc.currentlvl = level;
        gc.star = star;
        gc.UnlockLevel();
    }

    [Fact]
    public void UnlockLevelOpensTheNextAndSkipsAhead()
    {
        Game.Start("1-01");
        // 4-01 with one star opens 5-01 but not 4-02; 4-02 opens only after 3-01 has a star and
        // 4-01 earns three.
        Unlock("4-01", 1);
        Assert.Equal("1", Game.Ini("5-01", "unlocked"));
        Assert.Null(Game.Ini("4-02", "unlocked"));

        IniFile.IniWriteValue("3-01", "star", "1");
        Unlock("4-01", 3);
        Assert.Equal("1", Game.Ini("4-02", "unlocked"));

        // From 1-01, one star opens 1-02, and two stars also open 2-01.
        Unlock("1-01", 1);
        Assert.Equal("1", Game.Ini("1-02", "unlocked"));
        Assert.Null(Game.Ini("2-01", "unlocked"));
        Unlock("1-01", 2);
        Assert.Equal("1", Game.Ini("2-01", "unlocked"));

        string before = File.ReadAllText(IniFile.path);
        // 6-10 unlocks nothing, so the file stays the same byte for byte.
        Unlock("6-10", 3);
        Assert.Equal(before, File.ReadAllText(IniFile.path));

        IniFile.IniWriteValue("5-14", "star", "3");
        // 5-15 with three stars, and 5-14 at three, opens 6-10.
        Unlock("5-15", 3);
        Assert.Equal("1", Game.Ini("6-10", "unlocked"));
    }

    static int Stars(int mission, int heart, float accuracy, int hKill, int hurt, int headshots)
    {
        // Sets every input of CountStar, including the player's hearts, then returns the star
        // count it wrote.
        GameController gc = GameController.gc;
        gc.mission = mission;
        RigidController.rc.GetComponent<PlayerDamageNew>().heart = heart;
        gc.accuracy = accuracy;
        gc.hKill = hKill;
        gc.iHurted = hurt;
        gc.iHShots = headshots;
        gc.CountStar();
        return gc.star;
    }

    [Fact]
    public void CountStarPerMission()
    {
        Game.Start("1-01");
        Assert.Equal(3, Stars(1, 5, 70, 0, 7, 10));   // 3 - 2 + 1 + 1
        Assert.Equal(2, Stars(1, 5, 70, 0, 9, 0));    // floor 1 before the bonus
        Assert.Equal(3, Stars(1, 5, 70, 0, 0, 0));    // capped
        Assert.Equal(3, Stars(2, 2, 70, 5, 0, 0));    // 2 + 1
        Assert.Equal(1, Stars(2, 1, 20, 4, 0, 0));    // 1 - 1, floored
        Assert.Equal(3, Stars(2, 2, 50, 3, 0, 0));    // 2 + 1 for few hostage kills
        Assert.Equal(2, Stars(3, 3, 50, 0, 0, 0));
        Assert.Equal(1, Stars(3, 2, 50, 0, 0, 0));
        Assert.Equal(1, Stars(3, 1, 20, 0, 0, 0));    // 1 - 1, floored
        Assert.Equal(3, Stars(3, 5, 70, 0, 0, 0));    // 3 + 1, capped
    }

    [Fact]
    public void ResultWithNoHitsHasZeroAccuracy()
    {
        Game.Start("1-01");
        GameController gc = GameController.gc;
        // With no shots, Result sets accuracy to 0, overwriting the preset 50.
        gc.iShots = gc.iHits = 0;
        gc.accuracy = 50;
        gc.Result();
        Assert.Equal(0f, gc.accuracy);
    }

    [Fact]
    public void SaveIniKeepsTheBestStars()
    {
        Game.Start("1-01");
        GameController gc = GameController.gc;
        gc.star = 2;
        // SaveINI keeps the higher of the saved and new stars, and writes qualified back to 1 even
        // after a lower result.
        gc.SaveINI();
        Assert.Equal("2", Game.Ini("1-01", "star"));
        IniFile.IniWriteValue("1-01", "qualified", "0");
        gc.star = 1;
        gc.SaveINI();
        Assert.Equal("2", Game.Ini("1-01", "star"));
        Assert.Equal("1", Game.Ini("1-01", "qualified"));
        gc.star = 3;
        gc.SaveINI();
        Assert.Equal("3", Game.Ini("1-01", "star"));
    }

    [Fact]
    public void EnemyDisappearPicksTheNextTargetOrChangesPhase()
    {
        Game.Start("1-01");
        Game.Do("wait 4");
        GameController gc = GameController.gc;
        CircleIndicator cc = CircleIndicator.cc;
        GameObject a = Game.Obj("EnemySpawns/Enemy0A"), b = Game.Obj("EnemySpawns/Enemy0B");
        gc.EnemyDisappear(Game.Obj("EnemySpawns/Enemy0C"));   // not a target
        // Removing a spawn that is not a target leaves the list as it was.
        Assert.Equal(new[] { a, b }, gc.listTargetEnemySpawn);

        // Removing the current target moves targeting and the ring to the next one, with
        // changingTarget set; removing the last one empties the list, and the phase advances
        // within 0.6 seconds.
        gc.EnemyDisappear(a);
        Assert.Same(b, gc.currentTargetEnemySpawn);
        Assert.Same(b.GetComponentInChildren<enemyController>().gameObject, cc.obj);
        Assert.True(cc.enemyAvailable && cc.changingTarget);

        gc.EnemyDisappear(b);
        Assert.Empty(gc.listTargetEnemySpawn);
        Assert.False(cc.enemyAvailable);
        Game.Do("wait 0.6");
        Assert.Equal(1, gc.activePhaseID);

        Assert.True(Game.Until(() => gc.listTargetEnemySpawn.Count == 2, 5));
        GameObject current = gc.currentTargetEnemySpawn;
        // Removing a target other than the current one keeps the current one and does not end the
        // phase.
        gc.EnemyDisappear(Game.Obj("EnemySpawns/Enemy1B"));
        Assert.Same(current, gc.currentTargetEnemySpawn);
        Assert.Single(gc.listTargetEnemySpawn);
        Game.Do("wait 1");
        Assert.Equal(1, gc.activePhaseID);
    }

    [Fact]
    public void ObjectPoolCyclesVariantsAndGrows()
    {
        Game.Start("1-01");
        ObjectPool pool = ObjectPool.SharedInstance;
        // The Dirt objects alternate the two enemy variants, two of each; this level pools no
        // meteors.
        Assert.Equal(new[] { "EnemyA(Clone)", "EnemyB(Clone)", "EnemyA(Clone)", "EnemyB(Clone)" },
            pool.pooledObjects.Where(o => o.tag == "Dirt").Select(o => o.name));
        Assert.Equal(2, pool.pooledObjects.Count(o => o.tag == "Items"));
        Assert.DoesNotContain(pool.pooledObjects, o => o.tag == "Meteor");   // mission 3 only

        int count = pool.pooledObjects.Count;
        // With all four Dirt objects active, the next request grows the pool by one inactive Dirt.
        // Once shouldExpand is off and all are active, or the tag is unknown, it returns null.
        for (int i = 0; i < 4; i++) pool.GetPooledObject("Dirt").SetActive(true);
        Assert.Equal(count, pool.pooledObjects.Count);
        GameObject grown = pool.GetPooledObject("Dirt");
        Assert.Equal(count + 1, pool.pooledObjects.Count);
        Assert.False(grown.activeSelf);
        Assert.Equal("Dirt", grown.tag);
        grown.SetActive(true);
        pool.itemsToPool[0].shouldExpand = false;
        Assert.Null(pool.GetPooledObject("Dirt"));
        Assert.Null(pool.GetPooledObject("None"));
    }

    [Fact]
    public void IniFileReadsAnAbsentKeyAsNull()
    {
        Game.Fresh();
        // A missing key and a missing section both read as null.
        Assert.Null(IniFile.IniReadValue("1-01", "star"));
        IniFile.IniWriteValue("1-01", "star", "2");
        Assert.Equal("2", IniFile.IniReadValue("1-01", "star"));
        Assert.Null(IniFile.IniReadValue("1-01", "order"));
        Assert.Null(IniFile.IniReadValue("1-02", "star"));
    }

    [Fact]
    public void ASecondPlayerCamIsDropped()
    {
        Game.Start("1-01");
        PlayerCam first = PlayerCam.playerCam;
        GameObject cam = new GameObject("Cam2");
        cam.AddComponent<Camera>();
        cam.AddComponent<PlayerCam>();
        Game.Do("wait 0.1");
        // The first PlayerCam must still test true and remain the static instance after the second
        // one's first frame.
        Assert.True(first);
        Assert.Same(first, PlayerCam.playerCam);
    }

    [Fact]
    public void ConstructBulletsShowsTheSlotsOfALargerMagazine()
    {
        Game.Start("1-01");
        UIButton ub = UIButton.uib;
        ub.bulletsCount = 4;
        // Four bullets hide the fifth slot; six show the sixth slot and its background.
        ub.ConstructBullets();
        Assert.False(ub.listBul[4].activeSelf);
        ub.bulletsCount = 6;
        ub.ConstructBullets();
        Assert.True(ub.listBul[5].activeSelf && ub.listBulBG[5].activeSelf);
    }

    [Fact]
    public void CircleIndicatorBetween()
    {
        // The middle value must lie strictly past the first and at most at the last, in either
        // direction: (1, 3, 3) passes and (1, 1, 3) fails.
        Assert.True(CircleIndicator.Between(1, 2, 3));
        Assert.True(CircleIndicator.Between(3, 2, 1));
        Assert.True(CircleIndicator.Between(1, 3, 3));
        Assert.False(CircleIndicator.Between(1, 1, 3));
        Assert.False(CircleIndicator.Between(1, 4, 3));
        Assert.False(CircleIndicator.Between(3, 4, 1));
    }
}
