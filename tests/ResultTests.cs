/*
 * Drives the Result scene from a hand-over that fills battleInfo and the temporary drop list as a
 * finished run does. Each test then checks the rows shown, the chests, the saved totals and where
 * the final tap leads. HandOver takes a snapshot of the user before the scene starts, and
 * PlayToEnd taps through to the end prompt. Each test compares the saved UserInfo against that
 * snapshot. A clear, a wipe and the result tutorial are each covered.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests
{
    /// <summary>Hands over a run the way BattleManager.ChangeScene does (chests by TreasureAdd, gold halved on a wipe) and goes to Result.</summary>
    static UserInfo HandOver(TestGame game, int tutorial, bool allDead)
    {
        PlayerPrefs.SetInt("Tutorial", tutorial);
        var data = DataManager.Instance.clientData;
        var info = data.battleInfo;
        info.SelectStage = 1;
        info.NumStage = 5;
        info.EnemyKill = 30;
        info.AllDead = allDead;
        for (int i = 0; i < 2; i++) DataManager.Instance.TemporaryInfo.getItemsData.DropSet(5);
        info.NumTreasure = 2;
        // On a wipe the gold is halved and rounded up, so 1001 / 2 = 500.5 becomes 501.
        info.BattleManey = Math.Ceiling(allDead ? 1001 / 2.0 : 1001);
        // A JSON round trip makes a separate copy, so later changes to userInfo leave the snapshot
        // as it was.
        var before = JsonUtility.FromJson<UserInfo>(JsonUtility.ToJson(data.userInfo));
        SceneLoader.Instance.SetLoadScene("Result");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Result"));
        Engine.Frame();
        // The rows appear one after another, so only the first one is up when this returns.
        Assert.True(game.RunUntil(() => GameObject.Find("ResultRow0") != null));
        Assert.Null(GameObject.Find("ResultRow1"));
        return before;
    }

    /// <summary>Runs the screen to the tap prompt, taps, and waits for the end prompt.</summary>
    static void PlayToEnd(TestGame game)
    {
        Assert.True(game.RunUntil(() => GameObject.Find("ShowTap") != null, 20));
        game.Do("click");
        Assert.True(game.RunUntil(() => GameObject.Find("TapEnd") != null, 5));
    }

    /// <summary>
    /// Counts the chest clones of one kind among the children of Treasures.
    /// </summary>
    static int Chests(string kind) { return GameObject.Find("Treasures").transform.Cast<Transform>().Count(t => t.name == kind + "(Clone)"); }

    [Fact]
    public void ClearAddsGoldAndRolledChestsSavesTotalsThenTapGoesToTown()
    {
        using var game = TestGame.Boot();
        var before = HandOver(game, (int)Tutorial.Name.DAY_2_END, false);
        PlayToEnd(game);

        Assert.Equal(new[] { true, true, false, true, true }, Enumerable.Range(0, 5).Select(i => GameObject.Find("ResultRow" + i) != null));
        int gold = Chests("Maney");
        Assert.Equal(2, gold + Chests("Potion") + Chests("Ruby") + Chests("Stone"));
        var saved = TestGame.Saved<UserInfo>("UserInfo");
        // Each gold chest adds ceil(50 × 1.1^5) = ceil(80.5255) = 81 on top of the base 1001. The
        // last argument compares to six decimal places.
        Assert.Equal(before.Maney + 1001 + gold * Math.Ceiling(50 * Math.Pow(1.1, 5)), saved.Maney, 6);
        Assert.Equal(before.Potion + Chests("Potion"), saved.Potion);
        Assert.Equal(before.Ruby + Chests("Ruby"), saved.Ruby);
        Assert.Equal(before.Stone + Chests("Stone"), saved.Stone);
        // SelectStage 1 plus NumStage 5.
        Assert.Equal(6, saved.MaxStage);
        Assert.Equal(before.TotalClearStage + 5, saved.TotalClearStage);
        Assert.Equal(before.TotalKillMonster + 30, saved.TotalKillMonster);
        Assert.Equal(before.TotalTreasure + 2, saved.TotalTreasure);
        Assert.True(DataManager.Instance.isShowInterstisal);

        game.Do("click");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Town"));
    }

    [Fact]
    public void WipeForfeitsChestsAndAddsHalfTheGold()
    {
        using var game = TestGame.Boot();
        var before = HandOver(game, (int)Tutorial.Name.DAY_2_END, true);
        PlayToEnd(game);

        Assert.NotNull(GameObject.Find("ResultRow2"));
        Assert.DoesNotContain(GameObject.Find("Treasures").transform.Cast<Transform>(), t => t.name.EndsWith("(Clone)"));
        var saved = TestGame.Saved<UserInfo>("UserInfo");
        Assert.Equal(before.Maney + 501, saved.Maney);
        Assert.Equal(before.Potion + before.Ruby + before.Stone, saved.Potion + saved.Ruby + saved.Stone);
        // One less than on a clear, and TotalClearStage below gains only four of the five stages.
        Assert.Equal(5, saved.MaxStage);
        Assert.Equal(before.TotalClearStage + 4, saved.TotalClearStage);
        Assert.Equal(before.TotalTreasure, saved.TotalTreasure);
        Assert.False(DataManager.Instance.isShowInterstisal);
    }

    [Fact]
    public void ResultTutorialSetsStepThreeAndHoldsTheFinalTap()
    {
        using var game = TestGame.Boot();
        HandOver(game, 2, false);
        PlayToEnd(game);

        // The tutorial holds the first tap after the end prompt, so the scene stays and the step
        // is unchanged.
        game.Do("click");
        Assert.Equal("Result", Engine.ActiveScene);
        Assert.Equal(2, PlayerPrefs.GetInt("Tutorial"));
        game.Do("wait 0.2");
        game.Do("click");
        game.Do("wait 0.2");
        game.Do("click");
        Assert.Equal(3, PlayerPrefs.GetInt("Tutorial"));
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Town"));
    }
}
