/*
 * Extends NoahHandler, forwarding each of its callback methods plus Awake and OnDestroy to the
 * base class, and logs the commit, connect and GUID results. Start turns on SDK debug mode when
 * GameSettings.isDebug is set. OnApplicationPause closes the banner and suspends the SDK on pause,
 * and on resume it can rerun the whole connect chain through NoahPassController.ReConnection.
 */
using NoahUnity;

public class NoahPassHandler : NoahUnity.NoahHandler
{
	public void Awake()
	{
		base.Awake ();
	}

	public void Start()
	{
		// Debug mode is only switched on here, never off.
		if (GameSettings.isDebug) {
			NoahUnity.Noah.Instance.SetDebugMode (true);
		}
	}

	public void OnApplicationPause(bool _pause)
	{
		if(_pause)
		{
			Noah.Instance.CloseBanner();
			Noah.Instance.Suspend();
		}
		else if (NoahPassController.Instance.Reconnect)
		{
			// Pairs with the Suspend made in the pause branch before the chain restarts.
			Noah.Instance.Resume();
			NoahPassController.Instance.ReConnection();
		}
	}

	public void OnDestroy()
	{
		base.OnDestroy ();
	}

	// ハンドラ
	// ----------------------------------------------------------------------
	/// <summary>
	/// 15分立っている時の処理
	/// </summary>
	public void On15minutes()
	{
		base.On15minutes();
	}
 
	/// <summary>
	/// コミット時に、実行されるコールバック。
	/// </summary>
	/// <param name="arg">結果</param>
	public void OnCommit(string arg)
	{
		UnityEngine.Debug.Log ("[noah]---- OnCommit ----");
		base.OnCommit(arg);
	}
 
	/// <summary>
	/// 接続結果を取得。
	/// </summary>
	/// <param name="arg">結果</param>
	public void OnConnect(string arg)
	{
		UnityEngine.Debug.Log ("[noah]---- OnConnect ----");
		base.OnConnect (arg);
	}
 
	/// <summary>
	/// アップデート情報を返す。
	/// </summary>
	/// <param name="arg">アップデートファイルの場所</param>
	public void OnDelete(string arg)
	{
		base.OnDelete (arg);
	}
 
	/// <summary>
	/// ゲットポイント
	/// </summary>
	/// <param name="arg">ポイント数</param>
	public void OnGetPoint(string arg)
	{
		base.OnGetPoint(arg);
	}
 
	/// <summary>
	/// 独自SDKと、GUIDの接続に成功。
	/// </summary>
	/// <param name="arg">結果</param>
	public void OnGUID(string arg)
	{
		UnityEngine.Debug.Log ("[noah]---- OnGUID ----");
		base.OnGUID (arg);
	}
 
	/// <summary>
	/// アプリ内課金の広告を認証した時、呼び出される。
	/// </summary>
	/// <param name="arg">広告のアイテムID</param>
	public void OnPurchased(string arg)
	{
		base.OnPurchased(arg);
	}
 
	/// <summary>
	/// ユーズポイント
	/// </summary>
	/// <param name="arg">使用ポイント数</param>
	public void OnUsedPoint(string arg)
	{
		base.OnUsedPoint(arg);
	}

	// ----------------------------------------------------------------------
	public void OnBannerView(string arg)
	{
		base.OnBannerView(arg);
	}
	
	public void OnReview(string arg)
	{
		base.OnReview(arg);
	}
	
	public void OnRewardView(string arg)
	{
		base.OnRewardView(arg);
	}
	
	public void OnOffer(string arg)
	{
		base.OnOffer(arg);
	}
	
	public void OnShop(string arg)
	{
		base.OnShop(arg);
	}
	
	public void NoahBannerWallViewControllerDidFnish(string arg)
	{
		base.NoahBannerWallViewControllerDidFnish(arg);
	}
	
	public void NoahOfferViewControllerDidDisappear(string arg)
	{
		base.NoahOfferViewControllerDidDisappear(arg);
	}
}
