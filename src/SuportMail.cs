/*
 * Opens the mail app with a support message. The message carries the device model, OS, app
 * version, system language and stored player ID. The ID falls back to a placeholder when it has
 * never been set.
 */
using UnityEngine;

public class SuportMail : MonoBehaviour {

    private string MAIL_ADRESS = "support@quest-support.example";
    private string NEW_LINE_STRING = "\n";
    private string CAUTION_STATEMENT = "---------以下の内容は削除しないでください---------";
    private string ApplicationVersion;
    // メールのボタン用処理
    public void SendMail(BaseButton button)
    {
        if (button.Push)
        {
            //　件名
            string subject = "どこまでもクエスト";
            // 本文内容
            string body = string.Empty;
            // デバイス情報の取得
            var deviceModel = SystemInfo.deviceModel;
            //アプリケーションバージョンの取得
            var applicationVersion = PluginManager.GetBundleVersion();
            // プレイヤーIDの取得
            var playerID = PlayerPrefs.GetString("TMemberId", "未登録");
            // デバイスログの追加
            body += NEW_LINE_STRING + NEW_LINE_STRING + CAUTION_STATEMENT + NEW_LINE_STRING;
            // The body opens with two blank lines and a divider, so the player types above the
            // device details.
            body += "Device    : " + deviceModel + NEW_LINE_STRING;
            body += "OS        : " + SystemInfo.operatingSystem + NEW_LINE_STRING;
            body += "Ver       : " + applicationVersion + NEW_LINE_STRING;
            body += "Language  : " + Application.systemLanguage.ToString() + NEW_LINE_STRING;
            body += "ID        : " + playerID + NEW_LINE_STRING;
            // エスケープ
            body = System.Uri.EscapeDataString(body);
            // Both parts are percent-encoded: newlines become %0A and spaces %20, keeping the
            // mailto URL in one piece.
            subject = System.Uri.EscapeDataString(subject);
            Application.OpenURL("mailto:" + MAIL_ADRESS + "?subject=" + subject + "&body=" + body);
        }
    }
}
