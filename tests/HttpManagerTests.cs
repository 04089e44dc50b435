/*
 * Saves a player who is past the tutorial and has extra rubies, uploads the member, deletes the
 * local user file and restarts. The boot is expected to restore that file from the server with the
 * uploaded ruby count.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class HttpManagerTests
{
    /// <summary>A player past the tutorial with 7 rubies more than the defaults, saved.</summary>
    static void SaveAfterTheTutorial()
    {
        PlayerPrefs.SetInt("Tutorial", (int)Tutorial.Name.DAY_2_END);
        DataManager.Instance.clientData.userInfo.AddRuby(7);
        DataManager.Instance.clientData.AllSave();
    }

    [Fact]
    public void UploadedSaveIsRestoredFromTheServerWhenAFileIsMissing()
    {
        using var game = TestGame.Boot();
        SaveAfterTheTutorial();
        HttpManager.Instance.UploadMember();
        // UploadMember only starts the upload, and isUpload turns true in a later frame.
        Assert.False(HttpManager.Instance.isUpload);
        Assert.True(game.RunUntil(() => HttpManager.Instance.isUpload));
        File.Delete(DataManager.Instance.PathSetting("UserInfo.json"));

        game.Restart();
        Assert.True(HttpManager.Instance.CheckFile);
        Assert.True(File.Exists(DataManager.Instance.PathSetting("UserInfo.json")));
        // The 10 default rubies plus the 7 added before saving.
        Assert.Equal(17, DataManager.Instance.clientData.userInfo.Ruby);
    }
}
