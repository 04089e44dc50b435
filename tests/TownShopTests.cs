/*
 * Covers stage select and the shops for a logged-in player past the tutorial: dialing a stage,
 * equipment and item purchases, ruby purchases through the store, the rewarded video, interstitial
 * timing and the offerwall with its server gifts. Town saves the setup and restarts before logging
 * in, so the scene starts from saved data. It also leaves the town's Button pressed, and many
 * commands below name that button as the one tapped. Purchases are checked against both the
 * in-memory user and the saved UserInfo. Store and ad calls are checked through the text they
 * print.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Town: stage select, equipment and item shops, ruby purchase, ads, NoahPass.</summary>
public class TownShopTests
{
    /// <summary>A player past the tutorial (saved with this MaxStage) logged in to Town, a town button held down.</summary>
    static TestGame Town(int maxStage = 1, Action prepare = null)
    {
        var game = TestGame.Boot();
        PlayerPrefs.SetInt("Tutorial", (int)Tutorial.Name.DAY_2_END);
        prepare?.Invoke();
        DataManager.Instance.clientData.userInfo.MaxStage = maxStage;
        DataManager.Instance.clientData.AllSave();
        // The restart makes the login read the saved MaxStage and the other data from disk.
        game.Restart();
        game.Do("Title.Login");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Town", 20f));
        game.Do("Button.ButtonDown");
        return game;
    }

    static UserInfo User { get { return DataManager.Instance.clientData.userInfo; } }
    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    /// <summary>
    /// The shop's own NaviText, which is separate from the town's NaviText read through Text.
    /// </summary>
    static string ShopNavi() { return Object.FindObjectOfType<TownShop>().transform.Find("NaviText").GetComponent<Text>().text; }

    [Fact]
    public void StageSelectDialsConfirmsCancelsClosesAndStartsTheBattle()
    {
        using var game = Town(123456);
        game.Do("TownSystemManager.AcitveSortieWindow Button");
        // The dial starts at the saved MaxStage.
        Assert.Equal("123456", Text("SortieText"));
        game.Do("TownSystemManager.NonAcitveSortieWindow Button");
        Assert.Null(GameObject.Find("StageSelectWin"));
        // Closing the window clears isWindow, so the town takes taps again.
        Assert.False(Object.FindObjectOfType<TownSystemManager>().isWindow);

        game.Do("TownSystemManager.AcitveSortieWindow Button");
        game.Do("OneCol.Sub");
        game.Do("FourCol.Sub");
        // OneCol.Sub takes 1 from the units and FourCol.Sub takes 1 from the fourth digit from the
        // right: 123456 → 123455 → 122455.
        Assert.Equal("122455", Text("SortieText"));
        // Sortie is pressed before SelectSortie, as in a real tap.
        game.Do("Sortie.ButtonDown");
        game.Do("TownSystemManager.SelectSortie Sortie");
        Assert.Equal("準備はいい？", Text("NaviText"));
        // Cancelling the confirmation returns to the stage window instead of closing it.
        game.Do("TownSystemManager.CancelSortie Button");
        Assert.NotNull(GameObject.Find("StageSelectWin"));
        game.Do("TownSystemManager.SelectSortie Sortie");
        game.Do("TownSystemManager.BattleStart Button");
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Loading"));
        Assert.True(game.RunUntil(() => Engine.ActiveScene == "Battle", 20f));
        // The battle starts on the dialed stage.
        Assert.Equal(122455, DataManager.Instance.clientData.battleInfo.SelectStage);
    }

    [Fact]
    public void StageAboveMaxStageGreysTheSortieButton()
    {
        using var game = Town();
        game.Do("TownSystemManager.AcitveSortieWindow Button");
        var sortie = GameObject.Find("Sortie").GetComponent<BaseButton>();
        game.Do("OneCol.Add");
        // Stage 2 is above MaxStage 1, so the button's image turns grey.
        Assert.Equal(Color.gray, sortie.transform.Find("tex").GetComponent<Image>().color);
        game.Do("Sortie.ButtonDown");
        game.Do("TownSystemManager.SelectSortie Sortie");
        // A press on the greyed button does not register, and selecting leaves the town navi text
        // on the line checked below.
        Assert.False(sortie.Push);
        Assert.Equal("ステージを選んでね♪", Text("NaviText"));
        game.Do("OneCol.Sub");
        game.Do("Sortie.ButtonDown");
        // Back at a reachable stage, the press registers again.
        Assert.True(sortie.Push);
    }

    [Fact]
    public void EquipmentShopSellsThePickedItemAndMarksItSold()
    {
        using var game = Town();
        game.Do("TownSystemManager.ActiceShopWindow Button");
        game.Do("TownShop.ActiveIcon 1");
        game.Do("shopArmor.ChangeRight");
        Assert.Contains("value1: 商品が / 選択されていません", game.Do("show"));
        // With no item picked, the buy button refuses the tap, as the host reports.
        Assert.Contains("cannot be tapped now", game.Do("TownShop.ItemsBuy Button"));
        game.Do("shopArmor.TargeSet 1");
        Assert.Equal((int)EqIndex.SWORD_ARMOR, Object.FindObjectOfType<TownShop>().CheckTarget);
        game.Do("TownShop.ItemsBuy Button");

        // The armor costs 100 of the starting 1000 gold.
        Assert.Equal(900, User.Maney);
        Assert.Equal(900, TestGame.Saved<UserInfo>("UserInfo").Maney);
        Assert.True(TestGame.Saved<EquipsData>("EquipsData").GetIsBuy((int)EqIndex.SWORD_ARMOR));
        // The sold mark on shop item 1 shows that it has been bought.
        Assert.True(GameObject.Find("shopArmor").transform.Find("1").Find("Sold").gameObject.activeSelf);
        game.Do("TownShop.CheckReturn Button");
        game.Do("wait 0.5");
        // Half a second after CheckReturn the shop is gone and isWindow is cleared.
        Assert.Null(Object.FindObjectOfType<TownShop>());
        Assert.False(Object.FindObjectOfType<TownSystemManager>().isWindow);
    }

    [Fact]
    public void ShopsTakeNothingForSoldOutItemsOrWhatThePlayerCannotPay()
    {
        using var game = Town(123456);
        game.Do("TownSystemManager.ActiceShopWindow Button");
        game.Do("shopWepon.TargeSet 10");
        game.Do("TownShop.ItemsBuy Button");
        // Weapon 10 costs more than the 1000 gold, so the shop shows its shortage text and nothing
        // is charged or marked bought (equips index 70).
        Assert.Equal("お代が足りて\nいないようですね…", ShopNavi());
        Assert.Equal(1000, User.Maney);
        Assert.False(DataManager.Instance.clientData.equips.GetIsBuy(70));

        game.Do("shopWepon.TargeSet 1");
        game.Do("TownShop.ItemsBuy Button");
        game.Do("shopWepon.TargeSet 1");
        game.Do("TownShop.ItemsBuy Button");
        // The second buy of weapon 1 is refused as sold out, so only one charge of 100 is made.
        Assert.Equal("売り切れです\n申し訳ございません", ShopNavi());
        Assert.Equal(900, User.Maney);

        game.Do("TownShop.ActiveIcon 4");
        game.Do("shopItem.SetItemInfo 9");
        game.Do("TownShop.ItemsBuy Button");
        // Item 9 costs more than the 10 rubies the player has, and neither rubies nor gold change.
        Assert.Equal("お代が足りて\nいないようですね…", ShopNavi());
        Assert.Equal(10, User.Ruby);
        Assert.Equal(900, User.Maney);
    }

    [Fact]
    public void ItemShopTradesRubiesForStonesPotionsAndGold()
    {
        using var game = Town();
        game.Do("TownSystemManager.ActiceShopWindow Button");
        game.Do("TownShop.ActiveIcon 4");
        foreach (int item in new[] { 1, 3, 7 })
        {
            game.Do("shopItem.SetItemInfo " + item);
            game.Do("TownShop.ItemsBuy Button");
        }
        // Items 1, 3 and 7 together spend 9 of the 10 rubies and raise gold from 1000 to 1111. The
        // same totals must be in the save.
        Assert.Equal((4, 4, 1111d, 1), (User.Stone, User.Potion, User.Maney, User.Ruby));
        var saved = TestGame.Saved<UserInfo>("UserInfo");
        Assert.Equal((4, 4, 1111d, 1), (saved.Stone, saved.Potion, saved.Maney, saved.Ruby));
    }

    [Fact]
    public void RubyPurchaseTheStoreDeclinesGrantsNothing()
    {
        // Set before Town, so the store declines from the start.
        StandardPurchasingModule.Paid = false;
        using var game = Town();
        game.Do("TownSystemManager.ActiceShopWindow Button");
        game.Do("TownShop.ActiveIcon 3");
        game.Do("shopRuby.SetRubyInfo 0");
        // The purchase request is read from the printed output.
        string printed = TestGame.Printed(() => game.Do("TownShop.ItemsBuy Button"));
        Assert.Contains("[IAP] purchase", printed);
        Assert.True(game.RunUntil(() => Object.FindObjectOfType<ShortLoad>() == null));
        // RubyBuyFinish closes the purchase on the shop's side. With the store declining, rubies
        // stay at 10 in memory and in the save.
        game.Do("TownShop.RubyBuyFinish");
        game.Do("wait 1");
        Assert.Equal(10, User.Ruby);
        Assert.Equal(10, TestGame.Saved<UserInfo>("UserInfo").Ruby);
    }

    [Fact]
    public void PaidPurchaseGrantsThePackOnceSavesUploadsAndAReusedReceiptGrantsNothing()
    {
        using var game = Town();
        game.Do("TownSystemManager.ActiceShopWindow Button");
        game.Do("TownShop.ActiveIcon 3");
        game.Do("shopRuby.SetRubyInfo 2");
        // Set after the shop is open. The finally block puts it back, so other tests see a
        // declining store.
        StandardPurchasingModule.Paid = true;
        try
        {
            game.Do("TownShop.ItemsBuy Button");
            // A second tap while the first purchase is under way must not grant a second pack: 10
            // rubies plus the one pack make 50.
            game.Do("TownShop.ItemsBuy Button");
            Assert.True(game.RunUntil(() => User.Ruby == 50 && HttpManager.Instance.isUpload));
            game.Do("wait 1");
            Assert.Equal(50, User.Ruby);
            Assert.Equal(50, TestGame.Saved<UserInfo>("UserInfo").Ruby);
            // The local save and the server's copy for member 1 must match byte for byte after the
            // upload.
            Assert.Equal(File.ReadAllBytes(DataManager.Instance.PathSetting("UserInfo.json")),
                File.ReadAllBytes(Path.Combine(game.Folder, "server", "members", "1", "UserInfo")));

            // The store hands the same receipt again: the server answers 409.
            var store = (IStoreController)typeof(IAPManager).GetField("m_Controller", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(IAPManager.Instance);
            // Builds a purchase event for the product at index 2 through its non-public
            // constructor, so the same receipt reaches ProcessPurchase again.
            var again = (PurchaseEventArgs)Activator.CreateInstance(typeof(PurchaseEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { store.products.all[2] }, null);
            IAPManager.Instance.ProcessPurchase(again);
            // The short loader appears at once and closes when the server's answer has been
            // handled.
            Assert.NotNull(Object.FindObjectOfType<ShortLoad>());
            Assert.True(game.RunUntil(() => Object.FindObjectOfType<ShortLoad>() == null));
            Assert.Equal(50, User.Ruby);

            // A new transaction whose receipt is missing: the server answers 403.
            typeof(Product).GetProperty("transactionID").SetValue(again.purchasedProduct, "GPA.new");
            // Reflection gives the same product a fresh transaction id and an empty receipt.
            typeof(Product).GetProperty("receipt").SetValue(again.purchasedProduct, "");
            string answered = TestGame.Printed(() => { IAPManager.Instance.ProcessPurchase(again); game.RunUntil(() => Object.FindObjectOfType<ShortLoad>() == null); });
            Assert.Contains("statusCode : 403", answered);
            // Neither refusal grants any rubies.
            Assert.Equal(50, User.Ruby);
        }
        finally { StandardPurchasingModule.Paid = false; }
    }

    [Fact]
    public void RewardedVideoGrantsARewardShowsTheChestAndRestartsTheCooldown()
    {
        // The last ad was six minutes ago, so the video is available once the town starts.
        using var game = Town(prepare: () => PlayerPrefs.SetString("AdvTime", DateTime.Now.AddMinutes(-6).ToString()));
        var icon = GameObject.Find("PlayButton").transform.Find("tex").GetComponent<Image>();
        Assert.True(game.RunUntil(() => icon.raycastTarget));
        // A failed ad load leaves the button tappable.
        AdstirVideoReward.OnFailToLoad(5);
        game.Do("wait 1");
        Assert.True(icon.raycastTarget);
        var before = (User.Maney, User.Potion, User.Ruby, User.Stone);

        game.Do("MovieAdv.Push");
        // Playing the video pauses the game by setting timeScale to 0 while the chest shows.
        Assert.True(game.RunUntil(() => Time.timeScale == 0f));
        var chest = Object.FindObjectOfType<AdvReward>().GetComponent<CanvasGroup>();
        Assert.Equal(1f, chest.alpha);
        // Assert.Single over the four checks means exactly one reward is granted: 630 gold, 3
        // potions, 2 rubies or 1 stone.
        Assert.Single(new[] { User.Maney == before.Maney + 630, User.Potion == before.Potion + 3, User.Ruby == before.Ruby + 2, User.Stone == before.Stone + 1 }, gained => gained);
        var saved = TestGame.Saved<UserInfo>("UserInfo");
        Assert.Equal((User.Maney, User.Potion, User.Ruby, User.Stone), (saved.Maney, saved.Potion, saved.Ruby, saved.Stone));

        game.Do("click");
        // A tap right away does not close the chest. One second later a tap restores timeScale 1
        // and hides the chest.
        Assert.Equal(0f, Time.timeScale);
        game.Do("wait 1");
        game.Do("click");
        Assert.Equal((1f, 0f), (Time.timeScale, chest.alpha));
        // The cooldown restarts with 04:59 as its first shown value, and the button no longer
        // takes taps.
        Assert.True(game.RunUntil(() => Text("TimeText") == "04:59"));
        Assert.False(icon.raycastTarget);
    }

    [Fact]
    public void InterstitialShowsAtTheCountsOnlyAfterTheTutorial()
    {
        using var game = Town();
        // Each trip restarts the game and logs in to Town while the printed output is captured.
        string tripFromTitle() => TestGame.Printed(() =>
        {
            game.Restart();
            game.Do("Title.Login");
            game.RunUntil(() => Engine.ActiveScene == "Town", 20f);
            game.Do("wait 0.5");
        });
        Assert.DoesNotContain("interstitial shown", tripFromTitle());
        // The first login shows no interstitial, and the second shows one.
        Assert.Contains("[Adstir] interstitial shown", tripFromTitle());

        // At tutorial step 3, opening and closing the stage window three times shows no
        // interstitial.
        PlayerPrefs.SetInt("Tutorial", 3);
        Assert.DoesNotContain("interstitial shown", TestGame.Printed(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                game.Do("TownSystemManager.AcitveSortieWindow Button");
                game.Do("TownSystemManager.NonAcitveSortieWindow Button");
            }
            game.Do("wait 0.5");
        }));

        PlayerPrefs.SetInt("Tutorial", (int)Tutorial.Name.DAY_2_END);
        // The ad counter is set to its threshold and the load is marked as coming from a result,
        // and with both set the Town load shows the interstitial.
        DataManager.Instance.AdstirCount = DataManager.Instance.masterData.initAdvData.InterstitialCount;
        SceneLoader.Instance.isResultToTown = true;
        Assert.Contains("[Adstir] interstitial shown", TestGame.Printed(() =>
        {
            SceneLoader.Instance.SetLoadScene("Town");
            game.RunUntil(() => Engine.ActiveScene == "Loading");
            game.RunUntil(() => Engine.ActiveScene == "Town", 20f);
            game.Do("wait 0.5");
        }));
    }

    [Fact]
    public void NoahPassOfferwallOpensForAMemberAndAGiftReachesThePlayer()
    {
        using var game = Town();
        game.Do("TownSystemManager.ActiceShopWindow Button");
        game.Do("TownShop.ActiveIcon 3");
        Assert.NotNull(GameObject.Find("noahIcon"));
        game.Do("shopRuby.SetRubyInfo 5");
        // With member id 1 the offerwall opens and prints the id.
        Assert.Contains("[Noah] Offer 1", TestGame.Printed(() => game.Do("TownShop.ItemsBuy Button")));
        // With an empty member id the offerwall does not open.
        PlayerPrefs.SetString("TMemberId", "");
        Assert.DoesNotContain("[Noah] Offer", TestGame.Printed(() => game.Do("TownShop.ItemsBuy Button")));
        PlayerPrefs.SetString("TMemberId", "1");
        game.Do("TownShop.CheckReturn Button");

        // A present file for member 1 holds one gift of type 1 with five items and state 0.
        File.WriteAllText(Path.Combine(game.Folder, "server", "presents", "1.json"), "[{\"item_type\":1,\"item_num\":5,\"state\":0}]");
        // Polled for up to 40 seconds: 10 rubies plus the gift's 5.
        Assert.True(game.RunUntil(() => User.Ruby == 15, 40f));
        Assert.Equal(15, TestGame.Saved<UserInfo>("UserInfo").Ruby);
        var popup = HttpManager.Instance.noahPresent;
        // The popup's reward text shows the count of 5.
        Assert.Contains("5個", popup.transform.Find("reward").GetComponent<Text>().text);
        game.Do("click");
        // A tap hides the popup.
        Assert.False(popup.gameObject.activeSelf);
    }
}
