/*
 * Covers the town menus for a player logged in past the tutorials: character level-up, equipment
 * refining and changing, the profile and rename, settings, help pages, support mail and sharing,
 * the two town tutorials and the debug panel. Town saves the prepared data before the login, so
 * the scene reads it from disk. Tap replays a button's press, release, click and exit as separate
 * host commands. Most tests check both the in-memory ClientData and the saved files through
 * TestGame.Saved, so a change that skips saving fails them.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Town: party windows, profile, settings, help, mail, share, tutorials and the debug panel.</summary>
public class TownPartyTests
{
    /// <summary>Logs in as a player who finished the tutorials (and bought the hero's first weapon there).</summary>
    static TestGame Town(Action<ClientData> prepare = null)
    {
        var game = TestGame.Boot();
        var data = DataManager.Instance.clientData;
        // Every player set up by Town owns item 61, and prepare may buy more before the save.
        data.equips.SetIsBuy(61);
        prepare?.Invoke(data);
        // The tutorial step is marked finished after prepare and before the save.
        PlayerPrefs.SetInt("Tutorial", (int)Tutorial.Name.DAY_2_END);
        data.AllSave();
        game.Do("Title.Login");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Town"));
        // Gives the town half a second of frames before the first tap.
        game.Do("wait 0.5");
        return game;
    }

    /// <summary>A tap on a town button ("Button", or the stage button "Sortie"): pressed, released, its click event sent, pointer gone.</summary>
    static void Tap(TestGame game, string button, string onClick)
    {
        game.Do(button + ".ButtonDown");
        game.Do(button + ".ButtonUp");
        // With a null onClick only the press, release and exit are sent.
        if (onClick != null) game.Do(onClick + " " + button);
        game.Do(button + ".ButtonExit");
    }

    static Image Img(string name) { return GameObject.Find(name).GetComponent<Image>(); }

    [Fact]
    public void CharacterLevelUpSpendsGoldSavesAndDisablesWhatTheGoldCannotPay()
    {
        using var game = Town();
        var data = DataManager.Instance.clientData;
        Tap(game, "Button", "TownSystemManager.ActivePartyWindow");
        Tap(game, "Button", "PartyWindowManager.ShowCharPowerUpWindow");
        var sword = data.statuses.getSwordStatus();
        // The cost of ten levels is read before the level-up, so the gold can be checked against
        // it afterwards.
        double gold = data.userInfo.Maney, cost = sword.LevelUpCost(10);

        game.Do("CharPowerUp.ActiveIcons SwordIcon");
        game.Do("CharPowerUp.PowerUp 10");

        // Ten levels on top of level 1.
        Assert.Equal(11, sword.leval);
        Assert.Equal(gold - cost, data.userInfo.Maney);
        Assert.Equal(11, TestGame.Saved<Status>("Status").getSwordStatus().leval);
        Assert.Equal(gold - cost, TestGame.Saved<UserInfo>("UserInfo").Maney);
        Assert.Contains("ManeyCount: " + data.userInfo.Maney, GameHost.Show());
        // After paying, the gold still covers ten more levels but not a hundred. Only the 100
        // button is greyed and stops taking taps.
        Assert.True(Img("UnitUpButton10").raycastTarget);
        Assert.False(Img("UnitUpButton100").raycastTarget);
        Assert.Equal(Color.gray, Img("UnitUpButton100").color);
        // A press on the disabled button changes nothing.
        game.Do("CharPowerUp.PowerUp 100");
        Assert.Equal(11, sword.leval);
    }

    [Fact]
    public void EquipmentRefineSpendsAStoneAndRaisesTheStatus()
    {
        using var game = Town(data => data.equips.SetIsBuy((int)EqIndex.SWORD_ARMOR));
        var data = DataManager.Instance.clientData;
        Tap(game, "Button", "TownSystemManager.ActivePartyWindow");
        Tap(game, "Button", "PartyWindowManager.ShowEquipLevelUpWindow");
        int stones = data.userInfo.Stone;
        // The rise before refining, to compare with the rise afterwards.
        double rise = data.equips.GetEquipsRise((int)EqIndex.SWORD_ARMOR);

        game.Do("EquipLevelUp.SelectCharactor Sword");
        game.Do("EquipLevelUp.SelectEquip Armor");
        game.Do("EquipLevelUp.LevelUp");

        Assert.Equal(stones - 1, data.userInfo.Stone);
        // One refine takes the newly bought armor to level 2.
        Assert.Equal(2, TestGame.Saved<EquipsData>("EquipsData").GetLevel((int)EqIndex.SWORD_ARMOR));
        Assert.True(data.equips.GetEquipsRise((int)EqIndex.SWORD_ARMOR) > rise);
        Tap(game, "Button", "PartyWindowManager.HideEquipLevelUpWindow");
        var sword = data.statuses.getSwordStatus();
        // Max HP is the base HP raised by the rise as a percentage and then floored. For example,
        // originHp 120 with a rise of 5 gives floor(126) = 126. It is checked after the window
        // closes.
        Assert.Equal(Math.Floor(sword.originHp * (1 + data.equips.GetEquipsRise((int)EqIndex.SWORD_ARMOR) / 100)), sword.MaxHp);
    }

    [Fact]
    public void RefineButtonIsGreyWithoutStones()
    {
        // Leaves exactly one stone.
        using var game = Town(data => data.userInfo.SubStone(data.userInfo.Stone - 1));
        Tap(game, "Button", "TownSystemManager.ActivePartyWindow");
        Tap(game, "Button", "PartyWindowManager.ShowEquipLevelUpWindow");
        Assert.True(Img("pushButton").raycastTarget);

        game.Do("EquipLevelUp.LevelUp");

        Assert.Equal(0, DataManager.Instance.clientData.userInfo.Stone);
        // Spending the last stone greys the refine button and stops it from taking taps.
        Assert.False(Img("pushButton").raycastTarget);
        Assert.Equal(Color.gray, Img("pushButton").color);
    }

    [Fact]
    public void EquipmentChangeForEachRowRecomputesAndSavesTheStatus()
    {
        // Buys the items whose rises are used by the checks below, and sets the hero's accessory
        // to 9 beforehand.
        using var game = Town(data => { data.equips.SetIsBuy(62); data.equips.SetIsBuy(22); data.equips.SetIsBuy(12); data.equips.SetIsBuy(10); data.statuses.getHeroStatus().equip.access = 9; });
        var data = DataManager.Instance.clientData;
        Tap(game, "Button", "TownSystemManager.ActivePartyWindow");
        Tap(game, "Button", "PartyWindowManager.ShowEquipChangeWindow");

        foreach (string row in new[] { "EquipChange.PushWepon", "EquipChange.PushArmor", "EquipChange.PushAccess" })
        {
            Tap(game, "Button", row);
            // Only the accessory row opens with isAccessAtk set. IsAccessChange toggles the list
            // before slot 1 is picked.
            if (row.EndsWith("Access"))
            {
                Assert.True(UnityEngine.Object.FindObjectOfType<TownSelectEquip>().isAccessAtk);
                game.Do("TownSelectEquip.IsAccessChange");
            }
            game.Do("TownSelectEquip.TargetInfo 1");
            Tap(game, "Button", "TownSelectEquip.EquipChange");
        }

        var hero = data.statuses.getHeroStatus();
        // Slot 1 is picked in each row, and after the toggle the accessory index comes out as 11.
        Assert.Equal((1, 1, 11), (hero.equip.wepon, hero.equip.armor, hero.equip.access));
        Assert.Equal(Math.Floor(hero.originPower * (1 + data.equips.GetEquipsRise(62) / 100)), hero.power);
        // Max HP adds the armor and accessory rises together (items 22 and 12) before flooring,
        // while power uses only the weapon's rise.
        Assert.Equal(Math.Floor(hero.originHp * (1 + (data.equips.GetEquipsRise(22) + data.equips.GetEquipsRise(12)) / 100)), hero.MaxHp);
        var saved = TestGame.Saved<Status>("Status").getHeroStatus();
        // The saved status must carry the same picks and the recomputed power and max HP.
        Assert.Equal((1, 1, 11, hero.power, hero.MaxHp), (saved.equip.wepon, saved.equip.armor, saved.equip.access, saved.power, saved.MaxHp));
    }

    [Fact]
    public void AnUnboughtSlotCannotBeEquipped()
    {
        using var game = Town();
        Tap(game, "Button", "TownSystemManager.ActivePartyWindow");
        Tap(game, "Button", "PartyWindowManager.ShowEquipChangeWindow");
        Tap(game, "Button", "EquipChange.PushWepon");
        game.Do("TownSelectEquip.TargetInfo 3");
        Tap(game, "Button", "TownSelectEquip.EquipChange");
        // Slot 3 has not been bought, so the weapon stays at 0.
        Assert.Equal(0, DataManager.Instance.clientData.statuses.getHeroStatus().equip.wepon);
    }

    [Fact]
    public void ProfileShowsSavedTotalsAndPlayDaysAndRenameReturnsToTown()
    {
        using var game = Town(data => { data.userInfo.MaxStage = 7; data.userInfo.TotalKillMonster = 42; });
        // Three days and one hour ago shows as 3 whole days.
        PlayerPrefs.SetString("PlayDays", DateTime.Now.AddDays(-3).AddHours(-1).ToString());
        Tap(game, "Button", "ShowMyData.Init");
        string shown = GameHost.Show();
        Assert.Contains("ReachingStage: 7", shown);
        Assert.Contains("TotalKill: 42", shown);
        Assert.Contains("PlayDays: 3", shown);

        Tap(game, "Button", "ShowMyData.NameChange");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "NameInput"));
        // Named as on a first play: each field gets its own name without the "Name" prefix.
        foreach (string field in new[] { "NameHero", "NameSword", "NameSpear", "NameWitch" }) game.Do("type " + field + " " + field.Substring(4));
        game.Do("NameInputCheck.SceneTownChange");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Town"));
        Assert.Equal("Spear", TestGame.Saved<Status>("Status").getSpearStatus().CharName);
    }

    [Fact]
    public void SettingsSaveVolumeStepsForTheNextStartRateTheAppAndGoBackToTitle()
    {
        using var game = Town();
        Tap(game, "Button", "TownMenu.Push");
        Tap(game, "Button", "TownMenu.PushBgm");
        Tap(game, "Button", "TownMenu.PushSe");
        Tap(game, "Button", "TownMenu.PushSe");
        // One BGM press and two SE presses leave the stored steps at 3 and 0.
        Assert.Equal((3, 0), (PlayerPrefs.GetInt("VolumeBGM"), PlayerPrefs.GetInt("VolumeSE")));

        // The store link is read from the console output that OpenURL produces while the tap runs.
        Assert.Contains("OpenURL: " + GameSettings.GooglePlayStoreUrl + "\n", TestGame.Printed(() => Tap(game, "Button", "TownSystemManager.GoStore")));

        game.Do("TownSystemManager.SceneTitleChange");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Title"));

        // After a restart AudioManager starts with the stored steps.
        game.Restart();
        Assert.Equal((3, 0), (AudioManager.Instance.GetBgmVolume(), AudioManager.Instance.GetSeVolume()));
    }

    [Fact]
    public void HelpPagesGoNextAndBackWithinNinePagesAndClose()
    {
        using var game = Town();
        Tap(game, "Button", "HelpMenu.Set");
        Transform help = GameObject.Find("HelpMenu").transform;
        // Nine next taps leave image9 showing, and one back tap shows image8 in its place.
        for (int i = 0; i < 9; i++) Tap(game, "Button", "HelpMenu.HelpNext");
        Assert.True(help.Find("image9").gameObject.activeSelf);
        Tap(game, "Button", "HelpMenu.HelpPrev");
        Assert.True(help.Find("image8").gameObject.activeSelf);
        Assert.False(help.Find("image9").gameObject.activeSelf);

        Tap(game, "Button", "HelpMenu.Return");
        // Return hides the whole help menu.
        Assert.False(help.gameObject.activeSelf);
    }

    [Fact]
    public void SupportMailCarriesTheMemberIdAndShareGetsTextAndScreenshot()
    {
        using var game = Town();
        string mail = TestGame.Printed(() => Tap(game, "Button", "SuportMail.SendMail"));
        Assert.Contains("OpenURL: mailto:", mail);
        // The id line is compared in its URL-escaped form, padding spaces included.
        Assert.Contains(Uri.EscapeDataString("ID        : " + PlayerPrefs.GetString("TMemberId")), mail);

        string shared = TestGame.Printed(() => { Tap(game, "Button", "SocialShare.OnShare"); game.Do("wait 1"); });
        Assert.Contains("#どこクエ", shared);
        // The capture group is the image path printed for the share, and that file must exist on
        // disk.
        Assert.True(File.Exists(Regex.Match(shared, @"\[Share\] url .* image (.*)").Groups[1].Value.Trim()));
    }

    [Fact]
    public void TownTutorialWaitsForTheWarpIconThenEndsOnSortie()
    {
        using var game = TestGame.Boot();
        game.Do("SceneLoader.SetLoadScene Town"); // as the name input does on a first play
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Town"));
        // Five taps, a tenth of a second apart, move the tutorial on to the text checked below.
        for (int i = 0; i < 5; i++) { game.Do("wait 0.1"); game.Do("click"); }
        Assert.Contains("とにかくTAPしてみて", GameHost.Show());

        game.Do("wait 0.1");
        Tap(game, "Button", "TownSystemManager.AcitveSortieWindow");
        for (int i = 0; i < 2; i++) { game.Do("wait 0.1"); game.Do("click"); }
        game.Do("wait 0.1");
        // The stage button is tapped under its own name, Sortie.
        Tap(game, "Sortie", "TownSystemManager.BattleStart");

        // Starting a battle from the town tutorial sets step 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Battle"));
    }

    [Fact]
    public void PartyTutorialEndsAtFourThenSavesAndUploads()
    {
        using var game = TestGame.Boot();
        game.Do("SceneLoader.SetLoadScene Town");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Town"));
        // Back from the first battle's result, whose tutorial leaves 3.
        PlayerPrefs.SetInt("Tutorial", 3);
        // With step 3 set, the reloaded Town runs the party tutorial.
        game.Do("SceneLoader.SetLoadScene Town");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Loading") && game.RunUntil(() => Engine.ActiveScene == "Town"));
        string uploaded = Path.Combine(game.Folder, "server", "members", PlayerPrefs.GetString("TMemberId"), "UserInfo");
        // The uploaded file is removed, so its return shows the upload made when the tutorial
        // ends.
        File.Delete(uploaded);
        // c: a tap anywhere; b: the highlighted button.
        foreach (char step in "cccbcbcbcccbccbccbbbcbbcbcbbccc")
        {
            // Each of the 31 steps waits 0.15 seconds first. A b step presses and releases the
            // button named Button without sending a click command.
            game.Do("wait 0.15");
            if (step == 'c') game.Do("click"); else Tap(game, "Button", null);
        }

        Assert.Equal((int)Tutorial.Name.DAY_2_END, PlayerPrefs.GetInt("Tutorial"));
        // The upload is asynchronous, so the test waits for the file to come back.
        Assert.True(game.RunUntil(() => File.Exists(uploaded)));
        // Assert.False on a GameObject uses Unity's bool conversion, so this passes when Find
        // returns null.
        Assert.False(GameObject.Find("TutorialCanvas"));
    }

    [Fact]
    public void DebugPanelChangesMaxStageClearsTheTutorialAndDeletesAllData()
    {
        using var game = Town();
        var data = DataManager.Instance.clientData;
        game.Do("DungeonDebug.StageMath 5");
        // StageMath saves the new MaxStage straight away.
        Assert.Equal(6, TestGame.Saved<UserInfo>("UserInfo").MaxStage);
        game.Do("DungeonDebug.StageMath -10");
        // Subtracting 10 stops at 1 instead of going below it.
        Assert.Equal(1, data.userInfo.MaxStage);
        Assert.Contains("stagetext: 現在の最大到達ステージ / 1", GameHost.Show());

        PlayerPrefs.SetInt("Tutorial", 0);
        // The expected gold is one hero level-up's cost less than now. TutorialClear then adds 500
        // to that.
        double gold = data.userInfo.Maney - data.statuses.getHeroStatus().LevelUpCost(1);
        game.Do("DungeonDebug.TutorialClear");
        Assert.Equal((int)Tutorial.Name.DAY_2_END, PlayerPrefs.GetInt("Tutorial"));
        // Clearing the tutorial also leaves MaxStage at 2 in the save.
        Assert.Equal((2, gold + 500), (TestGame.Saved<UserInfo>("UserInfo").MaxStage, TestGame.Saved<UserInfo>("UserInfo").Maney));

        game.Do("DungeonDebug.DateDelete");
        // Deleting all data asks the engine to quit, removes the local save and clears the
        // tutorial step and the member uuid.
        Assert.True(Engine.QuitRequested);
        Assert.False(File.Exists(DataManager.Instance.PathSetting("UserInfo.json")));
        Assert.Equal((-1, ""), (PlayerPrefs.GetInt("Tutorial", -1), PlayerPrefs.GetString("TMemberUuid")));
    }
}
