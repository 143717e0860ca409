/*
 * Plays the boss level 3-01 and the car chase 2-01 to the end. The boss test follows the boss
 * between fixed stop points, shoots its meteors and model, and checks its death and the saved
 * result. The chase test samples state every 0.1 seconds while the player's car drives itself
 * forward, shooting only chosen targets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class MissionTests
{
    static PlayerDamageNew Player() { return RigidController.rc.GetComponent<PlayerDamageNew>(); }

    static FireballController Meteor()
    {
        // Returns the first fireball not yet triggered, or null when none is left.
        foreach (FireballController f in Object.FindObjectsOfType<FireballController>())
            if (!f.alreadyTriggered) return f;
        return null;
    }

    [Fact]
    public void BossFight()
    {
        Game.Start("3-01");
        GameController gc = GameController.gc;
        BossControl boss = Object.FindObjectOfType<BossControl>();
        GameObject model = boss.transform.Find("Model").gameObject;
        Assert.True(Game.Shows("image Canvas/BossCanvas/BossHealth: fill 1"));
        Assert.True(Game.Until(() => boss.stopNow, 5));
        CircleIndicator cc = CircleIndicator.cc;   // the ring follows the boss
        Assert.True(Vector2.Distance(cc.GetObj2Canvas(boss.GetComponentInChildren<Bip>().gameObject), cc.ir.anchoredPosition) < 5);
        // Each stop is one of two fixed points, and the second stop mirrors the first across x =
        // 0.
        Assert.Contains(boss.transform.position, new[] { new Vector3(-7, 5, 30), new Vector3(-5, 7, 32) });
        Assert.True(Game.Until(() => boss.stopNow && boss.transform.position.x > 0, 5));
        Assert.Contains(boss.transform.position, new[] { new Vector3(7, 5, 30), new Vector3(5, 7, 32) });
        // DeltaAngle maps a z angle such as 350 to -10, so the tilt must be nonzero and within 15
        // degrees either way.
        float tilt = Mathf.DeltaAngle(0, boss.transform.localEulerAngles.z);
        Assert.True(tilt != 0 && Mathf.Abs(tilt) <= 15);

        boss.FireL();
        Assert.Contains(Object.FindObjectsOfType<FireballController>(), f => f.transform.position == boss.Lhand.transform.position);
        FireballController meteor = null;
        Assert.True(Game.Until(() => (meteor = Meteor()) != null, 5));
        // A tapped meteor is deactivated before it reaches the player, whose hit points stay at
        // 50; an untapped one later does damage.
        Game.Tap(meteor.gameObject);
        Assert.False(meteor.gameObject.activeSelf);
        Assert.Equal(50f, Player().hitPoints);
        Assert.True(Game.Until(() => Player().hitPoints < 50, 10));
        boss.FireR();   // a pooled meteor again: a new point in front of the camera
        FireballController again = boss.tempgo.GetComponent<FireballController>();
        // The reused pooled fireball gets a fresh target: the world point of screen point xPos,
        // yPos at its zDepth, through PlayerCam.wCamera.
        Assert.Equal(PlayerCam.wCamera.ScreenToWorldPoint(new Vector3(FireballController.xPos, FireballController.yPos, again.zDepth)), again.targetP);

        // One pistol hit takes 5% of the boss's health; after the weapon switch two rocket hits
        // empty the bar, giving 3 hits and one kill.
        Game.Tap(model);
        Assert.True(Game.Shows("image Canvas/BossCanvas/BossHealth: fill 0.95"));
        Game.Do("call UIButton.SwitchWeapon", "wait 0.5");
        Game.Tap(model);
        Game.Tap(model);
        Assert.True(Game.Shows("image Canvas/BossCanvas/BossHealth: fill 0"));
        Assert.Equal(1, gc.eKill);
        Assert.Equal(3, gc.iHits);
        Game.Do("wait 0.5");
        // Once dead, the boss rises above y = 10 and is then deactivated, leaving a RotateBullet
        // object of scale 12 at desObject.
        Assert.True(boss.transform.position.y > 10);
        Game.Do("wait 1");
        Assert.False(boss.gameObject.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<RotateBullet>(), d => d.transform.lossyScale.x == 12 && d.transform.position == boss.desObject.transform.position);
        Assert.True(Game.Until(() => Game.Shows("text Canvas/ScoreBoard/Result: MISSION COMPLETE!"), 5));
        Assert.Equal("1", Game.Ini("3-01", "qualified"));
    }

    [Fact]
    public void CarChaseToTheEndPoint()
    {
        Game.Start("2-01");
        GameController gc = GameController.gc;
        Transform car = Game.Obj("PlayerCar").transform;
        List<GameObject> joined = car.GetComponent<CarAIControl>().lstEnemyCar;
        Transform carA = gc.eCarParent.transform.Find("CarA"), carB = gc.eCarParent.transform.Find("CarB");
        Assert.False(carA.gameObject.activeSelf);
        Assert.True(Game.Shows("text Canvas/HUD/Phase: -1"));

        var phaseAt = new Dictionary<int, float>();
        bool carAJoined = false, carBArmed = false, carBHidden = false;
        float yaw = 0;
        // The loop ends at 40 seconds or when the score board shows. It records the car's z at the
        // first sample of each phase and latches, with |=, whether CarA ever joined the car's
        // enemy list and whether CarB ever carried two enemies.
        for (float time = 0; time < 40 && !gc.scoreBoard.activeSelf; time += 0.1f)
        {
            if (!phaseAt.ContainsKey(gc.activePhaseID)) phaseAt[gc.activePhaseID] = car.position.z;
            carAJoined |= joined.Contains(carA.gameObject);
            carBArmed |= carB.GetComponentsInChildren<enemyController>().Length == 2;
            if (gc.activePhaseID == 2 && !carBHidden) carBHidden = carB.GetComponentsInChildren<enemyController>().Length == 0;
            yaw = Mathf.Max(yaw, Mathf.DeltaAngle(0, Camera.main.transform.eulerAngles.y));
            enemyController t = gc.currentTargetEnemySpawn ? gc.currentTargetEnemySpawn.GetComponentInChildren<enemyController>() : null;
            // A target is shot only when it is alive, on screen and not riding CarB, and only
            // after the player is hurt, so CarB's two enemies must leave by themselves.
            if (t != null && t.hitPoints > 0 && Player().hitPoints < 50 && t.GetComponentInParent<CarID>().transform != carB && CircleIndicator.cc.EnemyOnscreen(t.eHead))
                Game.Tap(t.eHead);
            Game.Do("wait 0.1");
        }

        // The three phase changes come 80 units apart along z.
        Assert.InRange(phaseAt[0], 7.5f, 10);   // the car's front meets the stop trigger
        Assert.InRange(phaseAt[1], 87.5f, 90);
        Assert.InRange(phaseAt[2], 167.5f, 170);
        Assert.True(carA.position.z > 60);
        Assert.True(carAJoined);
        // CarA joins the list and later leaves it; the camera turns more than 5 degrees during the
        // chase.
        Assert.DoesNotContain(carA.gameObject, joined);
        Assert.True(yaw > 5);
        Assert.True(Player().hitPoints < 50);
        Assert.True(carBArmed && carBHidden);
        Assert.Empty(gc.eCarParent.GetComponentsInChildren<enemyController>());
        Assert.Equal(2, gc.eKill);
        Assert.True(Object.FindObjectOfType<EndPoints>().alreadyTriggered);
        Assert.True(Game.Shows("text Canvas/ScoreBoard/Result: MISSION COMPLETE!"));
    }
}
