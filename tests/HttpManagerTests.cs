using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HttpManagerTests
{
    /// <summary>A player past the tutorial with 7 rubies more than the defaults, saved.</summary>
    static void SaveAfterTheTutorial()
    {
        PlayerPrefs.SetInt("Tutorial", 4);
        DataManager.Instance.clientData.userInfo.AddRuby(7);
        DataManager.Instance.clientData.AllSave();
    }

    [Fact]
    public void BootSignsInTheSameMemberThenLoadAllReadsTheSavesAndSetsCheckFile()
    {
        using var game = TestGame.Boot();
        Assert.Equal("1", HttpManager.Instance.LoadAuthTMemberIdData());
        Assert.Contains(PlayerPrefs.GetString("TMemberUuid"), File.ReadAllText(Path.Combine(game.Folder, "server", "accounts.json")));
        SaveAfterTheTutorial();

        game.Restart();
        Assert.True(HttpManager.Instance.CheckFile);
        Assert.Equal("1", HttpManager.Instance.LoadAuthTMemberIdData());
        Assert.Equal(17, DataManager.Instance.clientData.userInfo.Ruby);
    }

    [Fact]
    public void UploadedSaveIsRestoredFromTheServerWhenAFileIsMissing()
    {
        using var game = TestGame.Boot();
        SaveAfterTheTutorial();
        HttpManager.Instance.UploadMember();
        Assert.False(HttpManager.Instance.isUpload);
        Assert.True(game.RunUntil(() => HttpManager.Instance.isUpload));
        File.Delete(DataManager.Instance.PathSetting("UserInfo.json"));

        game.Restart();
        Assert.True(HttpManager.Instance.CheckFile);
        Assert.True(File.Exists(DataManager.Instance.PathSetting("UserInfo.json")));
        Assert.Equal(17, DataManager.Instance.clientData.userInfo.Ruby);
    }

    [Fact]
    public void PresentOnTheServerGrantsRubiesOnceAndShowsThePopup()
    {
        using var game = TestGame.Boot();
        File.WriteAllText(Path.Combine(game.Folder, "server", "presents", "1.json"), "[{\"item_type\":1,\"item_num\":5,\"state\":0}]");
        var user = DataManager.Instance.clientData.userInfo;

        HttpManager.Instance.GetPresent();
        Assert.True(game.RunUntil(() => user.Ruby == 15));
        Assert.Contains("5個", HttpManager.Instance.noahPresent.transform.Find("reward").GetComponent<Text>().text);
        HttpManager.Instance.GetPresent();
        game.Do("wait 1");
        Assert.Equal(15, user.Ruby);
    }

    [Fact]
    public void PurchaseWWWHandsBackTheServers409ForAReusedReceipt()
    {
        using var game = TestGame.Boot();
        string url = HttpManager.Instance.HostUrl + "/app/payment/googleplay";
        string json = "{\"product_id\":\"dungeon_coin_1\",\"transaction_id\":\"t1\",\"receipt\":\"r\"}";
        string[] status = new string[2];
        HttpManager.Instance.StartCoroutine(HttpManager.Instance.purchaseWWW(url, json, www => status[0] = www.responseHeaders["X-HTTP-STATUS"]));
        Assert.True(game.RunUntil(() => status[0] != null));
        HttpManager.Instance.StartCoroutine(HttpManager.Instance.purchaseWWW(url, json, www => status[1] = www.responseHeaders["X-HTTP-STATUS"]));
        Assert.True(game.RunUntil(() => status[1] != null));
        Assert.StartsWith("HTTP/1.1 200", status[0]);
        Assert.StartsWith("HTTP/1.1 409", status[1]);
    }
}
