/*
 * Drives the Menu scene against the progress file. Tests seed values with IniFile.IniWriteValue
 * and reload the menu with "load Menu" so it reads them. They tap fixed points of the 1280 by 720
 * screen where world pictures sit, such as 391, 454 for world 1.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static bool Interactable(int sub)
    {
        // A locked sub-level's button is not interactable, so a press on it runs nothing.
        return Game.Obj("MenuCanvas/Panel1/Content/SubLevel" + sub).GetComponent<Button>().interactable;
    }

    [Fact]
    public void FirstStartWritesDefaultProgress()
    {
        Game.Start();
        Assert.True(File.Exists(IniFile.path));
        // Each level's order is its index in Scenes.Levels; only the first starts unlocked, and
        // all start new with no stars.
        for (int i = 0; i < Scenes.Levels.Length; i++)
        {
            string lvl = Scenes.Levels[i];
            Assert.Equal(i.ToString(), Game.Ini(lvl, "order"));
            Assert.Equal("0", Game.Ini(lvl, "star"));
            Assert.Equal("0", Game.Ini(lvl, "qualified"));
            Assert.Equal(i == 0 ? "1" : "0", Game.Ini(lvl, "unlocked"));
            Assert.Equal("1", Game.Ini(lvl, "isNew"));
        }
    }

    [Fact]
    public void UnlockAllThenResetProgress()
    {
        Game.Start();
        IniFile.IniWriteValue("5-03", "star", "2");
        // UnlockAll unlocks every level, clears isNew and resets stars, so the seeded 2 for 5-03
        // becomes 0; ResetIni then restores the first-start values.
        Game.Do("call MenuUI.UnlockAll", "tap 889 266");   // world 6
        foreach (string lvl in Scenes.Levels)
        {
            Assert.Equal("1", Game.Ini(lvl, "unlocked"));
            Assert.Equal("0", Game.Ini(lvl, "isNew"));
        }
        Assert.Equal("0", Game.Ini("5-03", "star"));
        Assert.True(Interactable(10));

        Game.Do("call MenuUI.ResetIni");
        Assert.Equal("1", Game.Ini("1-01", "unlocked"));
        Assert.Equal("0", Game.Ini("6-10", "unlocked"));
        Assert.Equal("1", Game.Ini("6-10", "isNew"));
    }

    [Fact]
    public void WorldPictureOpensItsSubLevels()
    {
        Game.Start();
        IniFile.IniWriteValue("1-01", "star", "2");
        Game.Do("load Menu", "tap 391 454");   // world 1
        Assert.True(Game.Shows("text MenuCanvas/Panel1/Content/SubLevel1/Label: 1-01"));
        Assert.True(Game.Shows("text MenuCanvas/Panel1/Content/SubLevel2/Label: 1-02"));
        // World 1 holds two sub-levels; 1-01 draws two stars, and the locked 1-02 draws no Front
        // part at all.
        Assert.DoesNotContain("SubLevel3", Game.Screen());
        Assert.True(Game.Shows("image MenuCanvas/Panel1/Content/SubLevel1/Front/Star2: fill 1"));
        Assert.DoesNotContain("SubLevel1/Front/Star3", Game.Screen());
        Assert.DoesNotContain("SubLevel2/Front", Game.Screen());
        Assert.True(Interactable(1));
        Assert.False(Interactable(2));
        Assert.True(Game.Shows("button MenuCanvas/Panel1/Content/SubLevel2: not interactable"));

        Game.Do("press MenuCanvas/Panel1/Content/SubLevel2", "wait 1");   // locked
        Assert.DoesNotContain("Panel2", Game.Screen());
        // While the panel is open the world picture sits at the screen centre; tapping it moves
        // the picture back to 391, 454 and closes the panel.
        Assert.True(Game.Shows("object World1: 640 360"));
        Game.Do("tap 640 360", "wait 1");
        Assert.True(Game.Shows("object World1: 391 454"));
        Assert.DoesNotContain("Panel1", Game.Screen());
    }

    [Fact]
    public void SubLevelPanelRotatesInAndBack()
    {
        Game.Start();
        IniFile.IniWriteValue("1-01", "star", "1");
        Game.Do("load Menu", "tap 391 454", "wait 1", "press MenuCanvas/Panel1/Content/SubLevel1");
        Assert.True(Game.Shows("text MenuCanvas/Panel2/Title: 1-01"));
        // The doubled backslash makes the expected text hold a backslash and an n, not a line
        // break, since Game.Shows splits lines on real breaks.
        Assert.True(Game.Shows("text MenuCanvas/Panel2/Mission: Clear each position of enemies.\\nDon't shoot the hostages."));
        Assert.True(Game.Shows("image MenuCanvas/Panel2/Star1: fill 1"));
        Assert.DoesNotContain("Panel2/Star2", Game.Screen());
        Assert.DoesNotContain("Panel1", Game.Screen());

        // A selection and a tap during the panel's rotation change nothing; once it ends, a centre
        // tap returns to the list.
        Game.Do("call MenuUI.SelectSubLevel 2", "tap 640 360");   // during the rotation
        Assert.True(Game.Shows("text MenuCanvas/Panel2/Title: 1-01"));
        Assert.DoesNotContain("Panel1", Game.Screen());

        Game.Do("wait 1", "tap 640 360");
        Assert.True(Game.Shows("text MenuCanvas/Panel1/Content/SubLevel1/Label: 1-01"));
        Assert.DoesNotContain("Panel2", Game.Screen());
    }

    [Fact]
    public void PlayLoadsTheChosenLevelOnce()
    {
        Game.Start();
        Game.Do("tap 391 454", "wait 1", "call MenuUI.SelectSubLevel 1", "wait 1");
        MenuUI menu = MenuUI.mui;
        Game.Do("call MenuUI.LoadScene");
        Assert.Equal("1-01", SceneManager.GetActiveScene().name);
        Assert.Equal("0", Game.Ini("1-01", "isNew"));
        GameController first = GameController.gc;
        // The menu object fetched before the load still answers; its second LoadScene leaves the
        // same GameController, so no second load takes place.
        menu.LoadScene();   // a second press of the same button
        Assert.Same(first, GameController.gc);
    }

    [Fact]
    public void CorruptProgressIsReset()
    {
        Game.Start();
        File.WriteAllText(IniFile.path, "[1-01]\nstar=3\n[1-02]\nunlocked=1\n");
        // Loading the menu over a file with missing keys rewrites the defaults and drops the
        // seeded star and unlock; 6-10 gets order 31, its index in Scenes.Levels.
        Game.Do("load Menu");
        Assert.Equal("0", Game.Ini("1-01", "order"));
        Assert.Equal("0", Game.Ini("1-01", "star"));
        Assert.Equal("0", Game.Ini("1-02", "unlocked"));
        Assert.Equal("31", Game.Ini("6-10", "order"));
    }
}
