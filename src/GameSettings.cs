using UnityEngine;

public static class GameSettings
{
	public static readonly bool isDebug
	#if DEBUG||DEVELOP||UAT
		= true;
		#else
		= false;
	#endif
	
    // バージョン情報
    public static readonly int IOS_GAME_VERSION = 1;       // 本番がビルドバージョン 1
    public static readonly int ANDROID_GAME_VERSION = 1;   // 本番はビルドバージョン 1
    public static readonly string AppStoreUrl = "https://itunes.apple.com/jp/app/idYOUR_APP_STORE_ID?l=ja&ls=1&mt=8";
    public static readonly string GooglePlayStoreUrl = "https://play.google.com/store/apps/details?id=jp.example.dungeon&hl=ja";

	//トラッキング_Android
    public static readonly int PARTYTRACK_ID_ANDROID = 0;                  // トラッキングのプロジェクトIDを設定
    public static readonly string PARTYTRACK_KEY_ANDROID = "YOUR_PARTYTRACK_KEY_ANDROID"; // トラッキングのプロジェクトキーを設定
    public static readonly int PARTYTRACK_REIN_ANDROID;               // task_master_id　チュートリアル完了
    public static readonly int PARTYTRACK_TUTO_ANDROID;

 	//トラッキング_iOS
    public static readonly int PARTYTRACK_ID_IOS = 0;                  // トラッキングのプロジェクトIDを設定
    public static readonly string PARTYTRACK_KEY_IOS = "YOUR_PARTYTRACK_KEY_IOS"; // トラッキングのプロジェクトキーを設定
    public static readonly int PARTYTRACK_REIN_IOS;               // task_master_id　チュートリアル完了
    public static readonly int PARTYTRACK_TUTO_IOS;

	
	//NoahPass
    public static readonly string NOAHPASS_APP_ANDROID = "YOUR_NOAHPASS_APP_ANDROID";            // NoahPassのプロジェクトのうち、アプリホーム
    public static readonly string NOAHPASS_KEY_ANDROID = "YOUR_NOAHPASS_KEY_ANDROID";            // NoahPassのアプリキー
    public static readonly string NOAHPASS_OFF_ANDROID = "YOUR_NOAHPASS_OFF_ANDROID";            // オファーウォールURL

    public static readonly string NOAHPASS_APP_IOS = "YOUR_NOAHPASS_APP_IOS";            // NoahPassのプロジェクトのうち、アプリホーム
    public static readonly string NOAHPASS_KEY_IOS = "YOUR_NOAHPASS_KEY_IOS";            // NoahPassのアプリキー
    public static readonly string NOAHPASS_OFF_IOS = "YOUR_NOAHPASS_OFF_IOS";            // オファーウォールURL
	
    public static readonly string BundleID = "jp.example.dungeon";              // バンドルID（システム毎に一意なドメイン形式の識別子）
    public static readonly string HOST_URL = "http://app.dungeon.example";        // ドメイン
}
