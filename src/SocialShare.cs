/*
 * When a button reports a push, removes tap effects and captures the screen. It then shows a
 * spinner and waits until the image exists with a nonzero size under persistentDataPath. Finally
 * it shares a random message together with that image. The wait is a coroutine that checks once
 * per frame and keeps looping while the file is missing or empty.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class SocialShare : MonoBehaviour
{
    private readonly string NEW_LINE_STRING = "\n";

    //シェア時の本文に仕様するテキスト
    private string[] shareword = {
        "ステージまで突破！！",
        "無限に続くクエスト！君は何ステージまでいける？",
        "このクエスト…終わりがないだとぉ！？",
        "どこまでも続く未開の地を突き進め！"
    };
    private readonly string TITLE = "無限にRPGどこまでもクエスト！";
    private readonly string URL_ANDROID = "Android : https://quest-app.example/android";
    private readonly string URL_IOS = "IOS : https://quest-app.example/ios";
    private readonly string HASHTAG = "#どこクエ";

    // バナーボタン処理
    public void OnShare(BaseButton button)
    {
        if (button.Push) OnShare();
    }

    //バナーをタップした際の処理
    private void OnShare()
    {
        StartCoroutine(Share());
    }

    // スクショを撮影してからシェアー
    private IEnumerator Share()
    {
        // Tap effects are cleared first so they do not appear in the capture.
        Singleton<TapEeffectParent>.Instance.ChildDelete();
        // スクリーンショット撮影
        // The previous share's image is removed first, so the wait below sees only the new one.
        File.Delete(Application.persistentDataPath + "/image.png");
        Application.CaptureScreenshot("image.png");

        // ローディングダイアログ
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();

        // カメラロールに保存される迄スリープ
        long filesize = 0;
        // A size of 0 also covers a file that exists but has not yet been filled.
        while (filesize == 0)
        {
            // ファイル保存されるまで待機
            yield return null;

            // ファイルが存在しているかどうか
            FileInfo fi = new FileInfo(Application.persistentDataPath + "/image.png");
            if (fi.Exists)
            {
                filesize = fi.Length;
            }
        }

        Handheld.StopActivityIndicator();

        // ツイートする文言生成
        string text = string.Empty;
        // Only phrase 0 gets the best stage in front, so MaxStage 25 gives "25ステージまで突破！！". The
        // title, a blank line, both store lines and the hashtag follow.
        int rnd = Random.Range(0,shareword.Length);
        if(rnd == 0)
            text +=  Singleton<DataManager>.Instance.clientData.userInfo.MaxStage.ToString();//ポイント数
        text += shareword[rnd] + NEW_LINE_STRING;
        text += TITLE + NEW_LINE_STRING;
        text += NEW_LINE_STRING;
        text += URL_IOS + NEW_LINE_STRING;
        text += URL_ANDROID + NEW_LINE_STRING;
        text += HASHTAG;
        // 指定した文言＋スクリーンショット画像をつけてシェアー
        SocialConnector.Share(text, null, Application.persistentDataPath + "/image.png");
    }
}
