using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// Finds the spawn object under "EnemySpawns/", takes the first enemyController among its
    /// children, and returns that controller's child named "Body", which is the object the test
    /// taps.
    /// </summary>
    static GameObject Body(string spawn)
    {
        return Game.Obj("EnemySpawns/" + spawn).GetComponentInChildren<enemyController>().transform.Find("Body").gameObject;
    }

    static GameObject Debris()
    {
        // Takes the last RotateBullet in the array the engine returns; if there are none, indexing
        // the empty array throws.
        RotateBullet[] all = UnityEngine.Object.FindObjectsOfType<RotateBullet>();
        return all[all.Length - 1].gameObject;
    }

    [Fact]
    public void ExplosionDebrisAndBossStopPoints()
    {
        Game.Start("1-01");
        Game.Do("wait 4", "call UIButton.SwitchWeapon", "wait 0.5");
        Game.Tap(Body("Enemy0A"));
        Game.Do("wait 0.1");
        // After the explosion no DetachChildrenAndDestroy may remain, and the debris must be
        // unparented with a nonzero Y rotation.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<DetachChildrenAndDestroy>());
        GameObject first = Debris();
        Assert.Null(first.transform.parent);
        Assert.NotEqual(0f, first.transform.eulerAngles.y);

        // The 14.5 second and 0.6 second waits bracket the moment the debris turns off: it is
        // still active at 14.5 seconds and inactive by 15.1 seconds.
        Game.Do("call DestroyAfter.Activate", "call UIButton.Invincible", "wait 14.5");
        Assert.True(first.activeSelf);
        Game.Do("wait 0.6");
        Assert.False(first.activeSelf);
        Assert.False(first.GetComponent<VisibleActive>().isinvisble);

        Game.Tap(Body("Enemy0B"));   // the phase ends and the player turns away
        Game.Do("wait 0.1");
        GameObject second = Debris();
        Assert.True(second.activeSelf);
        Game.Do("wait 4");
        Assert.False(second.activeSelf);
        // Unlike the first piece, this one turns off within 4 seconds with isinvisble set.
        Assert.True(second.GetComponent<VisibleActive>().isinvisble);

        Game.Do("load 3-01");
        Assert.Equal(new[] { new Vector3(-7, 5, 30), new Vector3(-5, 7, 32) }, Game.Obj("Lset").GetComponent<LRParent>().listStopPoint);
    }

    static object Interstitial()
    {
        // GetField returns null if the field is renamed or stops being private static, and
        // GetValue would then throw.
        return typeof(AdsManager).GetField("interstitial", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    [Fact]
    public void AdsAndAnalyticsAroundALevel()
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output goes into log so the analytics lines can be counted; the finally block
        // restores it even when an assert fails.
        Console.SetOut(log);
        try
        {
            Game.Start("2-01");
            object first = Interstitial();
            Assert.NotNull(first);
            Game.Do("call UIButton.RetryB");
            Assert.Equal("2-01", SceneManager.GetActiveScene().name);
            Assert.NotSame(first, Interstitial());
            Game.Do("call UIButton.ProceedB");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }
        finally
        {
            Console.SetOut(console);
        }
        // Split returns one more piece than there are matches, so 3 means the event was written
        // exactly twice.
        Assert.Equal(3, log.ToString().Split("FirebaseAnalytics event Play_Event (Level = 2)").Length);
    }
}
