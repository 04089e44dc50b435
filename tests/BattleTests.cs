using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The Battle scene as the host builds it, from the state Town hands over (a chosen stage).</summary>
public class BattleTests
{
    static BattleManager Manager { get { return Object.FindObjectOfType<BattleManager>(); } }
    static BaseCharactor Char(string name) { return GameObject.Find("Char_" + name).GetComponent<BaseCharactor>(); }
    static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o); }

    /// <summary>A player past the tutorial who chose a stage in Town (2x speed saved, as the toggle leaves it).</summary>
    static TestGame ToBattle(int stage, int tutorial = (int)Tutorial.Name.DAY_2_END, int ruby = 10, int potions = 3)
    {
        var game = TestGame.Boot();
        PlayerPrefs.SetInt("Tutorial", tutorial);
        PlayerPrefs.SetString("BattleSpeed", "True");
        DataManager.Instance.clientData.userInfo.SubRuby(DataManager.Instance.clientData.userInfo.Ruby - ruby);
        DataManager.Instance.clientData.userInfo.Potion = potions;
        DataManager.Instance.clientData.battleInfo.SelectStage = stage;
        SceneLoader.Instance.SetLoadScene("Battle");
        Assert.True(Started(game));
        return game;
    }

    static bool Started(TestGame game) { return game.RunUntil(() => Manager != null && Manager.StageCountText.text != "", 20f); }
    static void Press(TestGame game, string button) { game.Do(button + ".ButtonPush"); game.Do(button + ".ButtonRelease"); }
    static void Tap(TestGame game, string button, string target) { game.Do(button + ".ButtonDown"); game.Do(target + " " + button); }
    static bool Cleared(TestGame game) { return game.RunUntil(() => Manager.mode == BattleManager.BattleMode.SELECT, 60f); }

    [Fact]
    public void StageIsFoughtWaveByWaveToTheBossThenGoesOnToTheNextStage()
    {
        using var game = ToBattle(2);
        Assert.True(game.RunUntil(() => Object.FindObjectsOfType<TempMonster>().Length == 3, 20f));
        // Two hits in one frame on the first monster: it dies once.
        game.Do("wait 1");
        var was = (DataManager.Instance.clientData.battleInfo.EnemyKill, Manager.countEnemy);
        Manager.PlayerToEnemyAttack(1e9);
        Manager.PlayerToEnemyAttack(1e9);
        Assert.Equal((was.EnemyKill + 1, was.countEnemy - 1), (DataManager.Instance.clientData.battleInfo.EnemyKill, Manager.countEnemy));
        Assert.True(game.RunUntil(() => Manager.wavecount == 5 && Manager.countEnemy == 1, 60f));
        Assert.Single(Object.FindObjectsOfType<TempMonster>());
        Assert.True(Cleared(game));
        string shown = game.Do("show");
        Assert.Contains("StageCountText: STAGE 2", shown);
        Assert.Contains("WaveCountText: 05/05", shown);
        Assert.Equal(13, DataManager.Instance.clientData.battleInfo.EnemyKill);

        game.Do("BattleManager.SetClearSelect");
        Assert.True(game.RunUntil(() => Manager.mode == BattleManager.BattleMode.Battle, 10f));
        Assert.Contains("StageCountText: STAGE 3", game.Do("show"));
        DataManager.Instance.TemporaryLoad();
        Assert.Equal(3, DataManager.Instance.TemporaryInfo.stage.Index);
        Assert.Equal(0, DataManager.Instance.TemporaryInfo.stage.Wave);
    }

    [Fact]
    public void DroppedCoinsLandAndArePickedUpMidStageAndReturnHandsTheRunToResult()
    {
        using var game = ToBattle(2);
        // A coin lands on the ground and flies to the gold icon before the boss wave; the wave-end save holds it.
        Assert.True(game.RunUntil(() => Manager.maney > 0, 30f));
        Assert.True(Manager.wavecount < 5);
        Assert.NotEqual("0", Manager.ManeyText.text);
        Assert.True(game.RunUntil(() => DataManager.Instance.TemporaryInfo.getItemsData.Maney > 0, 30f));
        Assert.True(Cleared(game));
        Assert.True(game.RunUntil(() => Object.FindObjectsOfType<dropManey>().Length == 0, 10f));
        double picked = Manager.maney;
        game.Do("BattleManager.ChangeScene");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Result", 20f));
        var info = DataManager.Instance.clientData.battleInfo;
        // 12 monsters worth at least 11 gold each and the boss worth 110 at stage 2, all picked up as coins.
        Assert.Equal(System.Math.Ceiling(picked), info.BattleManey);
        Assert.True(info.BattleManey >= 12 * 11 + 110, info.BattleManey.ToString());
        Assert.Equal(13, info.EnemyKill);
        Assert.Equal(2, info.NumStage);
        Assert.False(DataManager.Instance.TemporaryInfo.Exists);
    }

    [Fact]
    public void TappingTheTreasureFairyGivesAChest()
    {
        using var game = ToBattle(2);
        Random.InitState(1);
        Assert.True(game.RunUntil(() => Object.FindObjectOfType<BoxCarry>() != null, 60f));
        Vector3 at = Object.FindObjectOfType<BoxCarry>().transform.position;
        game.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", at.x, at.y));
        Assert.Equal(1, Manager.treasureCount);
        Assert.Contains("TreasureText: 01", game.Do("show"));
        Assert.Equal(1, DataManager.Instance.TemporaryInfo.getItemsData.Treasure);
        Assert.True(Cleared(game));
        game.Do("BattleManager.ChangeScene");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Result", 20f));
        Assert.Equal(1, DataManager.Instance.clientData.battleInfo.NumTreasure);
    }

    [Fact]
    public void SkillsSpendManaPauseForTheCutInAndBuffOrDamage()
    {
        using var game = ToBattle(9);
        game.Do("wait 1");
        Press(game, "HeroSkill1");
        Assert.False(Manager.isAtkBuff1 || Manager.isSkillActive);

        Assert.True(game.RunUntil(() => Char("hero").MP >= 30 && Manager.countEnemy > 0, 60f));
        float mp = Char("hero").MP;
        Press(game, "HeroSkill1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Manager.isAtkBuff1 && Manager.buffUI1.gameObject.activeSelf);
        Assert.InRange(Char("hero").MP, mp - 30, mp - 29);
        game.Do("CutIn_hero.CutInEnd");
        game.Do("Char_hero.SkillActiveReset");
        Assert.Equal(2f, Time.timeScale);
        // Two shots under the buff: each bullet keeps the buffed power.
        game.Do("Char_witch.MagicAttack");
        game.Do("Char_witch.MagicAttack");
        game.Do("wait 0.1");
        double buffed = Field<BattleStatus>(Char("witch"), "status").Power * (1 + Manager.atkBuffPower1);
        var shots = Object.FindObjectsOfType<Magic>().Where(m => m.name == "magic(Clone)").ToArray();
        Assert.Equal(2, shots.Length);
        Assert.All(shots, m => Assert.Equal(buffed, m.power, 6));

        var monster = Manager.Enemy.First(m => m != null);
        double before = Field<double>(monster, "hp");
        Press(game, "SwordSkill1");
        game.Do("CutIn_sword.CutInEnd");
        game.Do("Char_sword.SkillAttack1");
        Assert.True(monster == null || Field<double>(monster, "hp") < before);
        game.Do("wait 1");
        Assert.InRange(Manager.atkbuffTime1, 2f, 3.5f);
        game.Do("wait 2");
        Assert.False(Manager.isAtkBuff1 || Manager.buffUI1.gameObject.activeSelf);
    }

    [Fact]
    public void APotionHealsAndWithNoneLeftTheHealButtonStaysOff()
    {
        using var game = ToBattle(15, potions: 1);
        var spear = Char("spear");
        double max = Field<BattleStatus>(spear, "status").MaxHp;
        Assert.True(game.RunUntil(() => spear.HP < max, 60f));
        Press(game, "SpearHeal");
        string shown = game.Do("show");
        Assert.Contains("CharRecovar1(Clone): ", shown);
        Assert.Contains("HealPotionText: 0", shown);
        Assert.True(game.RunUntil(() => spear.HP < max, 60f));
        Assert.False(GameObject.Find("SpearHeal").GetComponent<UnityEngine.UI.Button>().interactable);
        Press(game, "SpearHeal");
        Assert.Single(Object.FindObjectsOfType<DamageText>(), t => t.name == "CharRecovar1(Clone)");
        Assert.Equal(0, Manager.GetNumPotion());
    }

    [Fact]
    public void SpeedToggleSetsTimeScaleAndIsRemembered()
    {
        using var game = ToBattle(2);
        Assert.True(game.RunUntil(() => Manager.mode == BattleManager.BattleMode.Battle, 10f));
        Assert.Equal(2f, Time.timeScale);
        game.Do("SpeedUp.Push");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("False", PlayerPrefs.GetString("BattleSpeed"));
        game.Do("SpeedUp.Push");
        Assert.Equal(2f, Time.timeScale);
        Assert.Equal("True", PlayerPrefs.GetString("BattleSpeed"));
    }

    [Fact]
    public void PauseStopsTimeAndGivingUpHalvesTheGold()
    {
        using var game = ToBattle(2);
        Assert.True(game.RunUntil(() => DataManager.Instance.clientData.battleInfo.EnemyKill >= 3, 60f));
        game.Do("BattleMenuButton.ButtonDown");
        game.Do("BattleMenuButton.ButtonUp");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Object.FindObjectOfType<SystemManager>());
        game.Do("BattleMenuButton.PanelDown");
        Assert.Equal(2f, Time.timeScale);
        Assert.Null(Object.FindObjectOfType<SystemManager>());

        game.Do("BattleMenuButton.ButtonDown");
        game.Do("BattleMenuButton.ButtonUp");
        game.Do("SystemManager.ShowGiveUpMenu");
        Tap(game, "GiveUpYesButton", "SystemManager.GiveUpYes");
        Assert.True(game.RunUntil(() => GameObject.Find("GiveExit") != null, 10f));
        double gold = Object.FindObjectsOfType<dropManey>().Sum(d => d.maney) + Manager.maney;
        game.Do("BattleManager.ChangeScene");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Result", 20f));
        Assert.True(DataManager.Instance.clientData.battleInfo.AllDead);
        Assert.InRange(DataManager.Instance.clientData.battleInfo.BattleManey, gold / 2, gold / 2 + 1);
    }

    static TestGame Wiped(int ruby)
    {
        var game = ToBattle(60, ruby: ruby);
        Assert.True(game.RunUntil(() => Object.FindObjectOfType<Continue>()?.GetJudge().activeSelf == true, 60f));
        Assert.Equal(0f, Time.timeScale);
        return game;
    }

    [Fact]
    public void WipedPartyContinuesForFiveRubies()
    {
        using var game = Wiped(10);
        Tap(game, "JudgeYesButton", "Continue.JudgePushYes");
        Assert.Equal(5, DataManager.Instance.clientData.userInfo.Ruby);
        Assert.True(new[] { "hero", "sword", "spear", "witch" }.All(c => Char(c).IsAlive()));
        game.Do("Continue.Settings");
        Assert.Equal(2f, Time.timeScale);
        Assert.Equal(BattleManager.BattleMode.Battle, Manager.mode);
    }

    [Fact]
    public void TooFewRubiesOpensTheRubyWindowWhoseStoreAnswersUnpaid()
    {
        UnityEngine.Purchasing.StandardPurchasingModule.Paid = false;
        using var game = Wiped(4);
        Tap(game, "JudgeYesButton", "Continue.JudgePushYes");
        Assert.False(Char("witch").IsAlive());
        Tap(game, "BuyRubyYesButton", "Continue.BuyRubyPushYes");
        Assert.Contains("ルビー5個パック", game.Do("show"));
        Tap(game, "RubyBuyButton", "Continue.isRubyBuy");
        game.Do("wait 1");
        Assert.Equal(4, DataManager.Instance.clientData.userInfo.Ruby);
        Assert.NotNull(GameObject.Find("ShopRubyWindow"));
    }

    [Fact]
    public void WipedPartyGivesUpToTheResult()
    {
        using var game = Wiped(10);
        Tap(game, "JudgeNoButton", "Continue.JudgePushNo");
        Tap(game, "ContinueGiveUpYesButton", "Continue.GiveUpPushYes");
        Assert.Equal(BattleManager.BattleMode.FAILED, Manager.mode);
        game.Do("wait 2");
        game.Do("BattleManager.ChangeScene");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Result", 20f));
        Assert.True(DataManager.Instance.clientData.battleInfo.AllDead);
        Assert.Equal(10, DataManager.Instance.clientData.userInfo.Ruby);
    }

    [Fact]
    public void FirstBattleShowsTheComicAndTheTutorialThenMarksItDone()
    {
        using var game = ToBattle(1, tutorial: 1);
        Assert.NotNull(Object.FindObjectOfType<ComicManager>());
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("初めて村の外に", game.Do("show"));
        for (int i = 0; i < 30 && Manager.mode == BattleManager.BattleMode.START; i++) { game.Do("wait 0.5"); game.Do("click"); }
        Assert.Null(Object.FindObjectOfType<ComicManager>());
        Assert.True(Cleared(game));
        Assert.True(game.RunUntil(() => PlayerPrefs.GetInt("Tutorial") == 2, 5f));
        Assert.Contains("ステージクリア", game.Do("show"));
        Assert.False(File.Exists(Application.temporaryCachePath + "Temporary.json"));
    }

    [Fact]
    public void SuspendedBattleResumesAtTheSavedStageAndWave()
    {
        using var game = ToBattle(2);
        Assert.True(game.RunUntil(() => Manager.wavecount == 2 && !Manager.isEncount, 60f));
        game.Restart();
        game.Do("Title.Login");
        Assert.True(Started(game));
        string shown = game.Do("show");
        Assert.Contains("StageCountText: STAGE 2", shown);
        Assert.Contains("WaveCountText: 02/05", shown);
    }
}
