using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ClientDataTests
{
    [Theory]
    [InlineData(12345, "12345")]
    [InlineData(123450000, "1億2345万")]
    [InlineData(2.5e17, "2.500*10^17")]
    public void DungeonStringFormatsEachRange(double value, string expected)
    {
        Assert.Equal(expected, new ClientData().doubleToDungeonString(value));
    }

    [Fact]
    public void JapanManeyDropsZeroGroupsAndStopsAtTheLastUnit()
    {
        var data = new ClientData();
        Assert.Equal("1兆5万", data.JapanManey(1000000050000));
        Assert.Equal("", data.JapanManey(0));
    }

    [Fact]
    public void SaveThenLoadRoundTripsUserInfoThroughMsgPack()
    {
        using var game = TestGame.Boot();
        var data = DataManager.Instance.clientData;
        data.userInfo.AddRuby(7);
        int ruby = data.userInfo.Ruby;
        data.Save(data.userInfo);

        byte[] raw = File.ReadAllBytes(DataManager.Instance.PathSetting("UserInfo.json"));
        Assert.Contains("\"ruby\": " + ruby, new MsgPack.ObjectPacker().Unpack<string>(raw));

        UserInfo loaded = null;
        data.Load("UserInfo", ref loaded);
        Assert.Equal(ruby, loaded.Ruby);
    }
}
