/*
 * Covers the start of the game: the boot with its default data, a login tried before the data is
 * ready, a new player's opening and name input, the upload made on a scene change, and the wipe of
 * tampered saves. InScene allows 20 seconds because these paths go through the Loading scene.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Boot, log in, scene change, opening, name input, tamper flag (log in to Town: the Town tests; to a
/// suspended battle: BattleTests; the saves: ClientDataTests and HttpManagerTests).</summary>
public class StartTests
{
    static bool InScene(TestGame game, string scene) { return game.RunUntil(() => Engine.ActiveScene == scene, 20f); }

    [Fact]
    public void BootSignsInLoadsTheDefaultsAndShowsTheBanner()
    {
        using var game = TestGame.Boot();
        Assert.NotEqual("", PlayerPrefs.GetString("TMemberId"));
        // The fallback of -1 shows that the key was written, not just left unset.
        Assert.Equal(0, PlayerPrefs.GetInt("Tutorial", -1));
        Assert.Equal(10, DataManager.Instance.clientData.userInfo.Ruby);
        Assert.Equal(5, DataManager.Instance.masterData.initStageData.MAXWAVE);
        Assert.True(game.RunUntil(() => Object.FindObjectOfType<Title>().mBanner));
    }

    [Fact]
    public void LoginBeforeTheDataIsReadyOnlyShowsTheShortLoader()
    {
        using var game = TestGame.Boot();
        // Makes the login see data that is not ready.
        HttpManager.Instance.CheckFile = false;
        game.Do("Title.Login");
        Assert.NotNull(Object.FindObjectOfType<ShortLoad>());
        game.Do("wait 2");
        Assert.Null(Object.FindObjectOfType<ShortLoad>());
        Assert.Equal("Title", Engine.ActiveScene);
    }

    [Fact]
    public void NewPlayerGoesThroughOpeningAndNameInputToTown()
    {
        using var game = TestGame.Boot();
        game.Do("Title.Login");
        Assert.True(InScene(game, "Opeaning"));
        // Taps at most six times and stops as soon as the opening scene has been left.
        for (int i = 0; i < 6 && Engine.ActiveScene == "Opeaning"; i++) { game.Do("click"); game.Do("wait 1.5"); }
        Assert.True(InScene(game, "NameInput"));

        // Substring(4) drops the "Name" prefix, so each character is named after its field, such
        // as "Spear".
        foreach (var name in new[] { "NameHero", "NameSword", "NameSpear", "NameWitch" }) game.Do("type " + name + " " + name.Substring(4));
        game.Do("NameInputCheck.SceneTownChange");
        Assert.True(InScene(game, "Town"));
        // A fresh ClientData reads the status from disk, not from memory.
        var saved = new ClientData();
        saved.Load("Status", ref saved.statuses);
        Assert.Equal("Spear", saved.statuses.getSpearStatus().CharName);
    }

    [Fact]
    public void SceneChangeUploadsTheMemberBeforeTheTargetLoads()
    {
        using var game = TestGame.Boot();
        DataManager.Instance.clientData.AllSave();
        SceneLoader.Instance.SetLoadScene("NameInput");
        Assert.True(InScene(game, "Loading"));
        Assert.True(InScene(game, "NameInput"));
        Assert.True(File.Exists(Path.Combine(game.Folder, "server", "members", PlayerPrefs.GetString("TMemberId"), "UserInfo")));
    }

    [Fact]
    public void TamperedValueWipesTheSavesOnTheNextSceneChange()
    {
        using var game = TestGame.Boot();
        var user = DataManager.Instance.clientData.userInfo;
        DataManager.Instance.clientData.AllSave();
        // Asking for one ruby more than the player owns leaves the count at 10.
        user.SubRuby(user.Ruby + 1);
        Assert.Equal(10, user.Ruby);
        Assert.True(DataManager.Instance.DataBreakCheck());

        SceneLoader.Instance.SetLoadScene("Town");
        // The saves are deleted inside SetLoadScene itself, before any frame runs, and the loader
        // then ends on Title instead of Town.
        Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "UserData")));
        Assert.True(InScene(game, "Loading"));
        Assert.True(InScene(game, "Title"));
    }
}
