/*
 * Keeps one scene-persistent controller that drives the NoahUnity SDK through a chain of connect,
 * commit and GUID registration, and also requests banner, offerwall and reward views. Start builds
 * an AppData from the GameSettings values returned by NoahPassData and copies them into
 * NoahHandler's static fields. Each chain step's callback parses an integer result from the
 * returned Hashtable. A successful connect calls Commit, and a successful, CommitOver or finally
 * failed commit calls SetGUID. An Unconnected or Failure result retries the step while its counter
 * stays above zero. NoahPassHandler checks the Reconnect flag on resume before calling
 * ReConnection; the flag is set when GUID registration succeeds or no member id is stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NoahUnity;

public class NoahPassController : Singleton<NoahPassController>
{
	// 自動アプリ情報更新に成功したか
	private bool m_isConnectionSucessFull;
	public bool IsConnectionSucessFull
	{
		get{ return m_isConnectionSucessFull; }
		set{ m_isConnectionSucessFull = value; }
	}

	// noah movie banner 用再接続
	private bool m_reconnect;
	public bool Reconnect
	{
		get{ return m_reconnect; }
		set{ m_reconnect = value; }
	}
	// AppData
	public class AppData
	{
		public string ConsumerKey;
		public string SecretKey;
		public string ActionId;
		public bool DebugMode;
		public string AppName;
	}
	/// <summary>
	/// Null until Start runs Init, so Connection, ReConnection, ConnectionAndCommit and
	/// StartRequestOfferwall throw NullReferenceException if called earlier.
	/// </summary>
	private AppData m_appData;

	// Connection 再通信数
	private int m_retryConnectionNum = 3;

	// Commit 再通信数
	private int m_retryCommitNum = 3;

	// SetGuid 再通信数
	private int m_retrySetGuidNum = 3;

	/// <summary>
	/// Fills AppData from NoahPassData and GameSettings.isDebug, then mirrors it into NoahHandler's
	/// statics, which Commit and both delayed coroutines read instead of m_appData.
	/// </summary>
	private void Init()
	{
		m_appData = new AppData();
		m_appData.ConsumerKey = NoahPassData.GetConsumerKey();
		m_appData.SecretKey = NoahPassData.GetSecretKey();
		m_appData.ActionId = NoahPassData.GetActionId();
		m_appData.DebugMode = GameSettings.isDebug;
		NoahHandler.consumer_key = m_appData.ConsumerKey;
		NoahHandler.secret_key = m_appData.SecretKey;
		NoahHandler.action_id = m_appData.ActionId;
		NoahHandler.app_name = m_appData.AppName;
		NoahHandler.NoahDebug = m_appData.DebugMode;
	}

	public void Awake()
	{
		// Any later instance destroys its whole GameObject and returns before DontDestroyOnLoad,
		// so only the singleton instance survives scene loads.
		if(this != Singleton<NoahPassController>.Instance)
		{
			Destroy(this.gameObject);
			return;
		}

		DontDestroyOnLoad(this.gameObject);
	}

	void Start()
	{
		Init();
	}

	/// <summary>
	/// Leaves the retry counters as they are, so once ConnectCallBack has spent them, a failed
	/// attempt started here is not retried; ReConnection resets all three to 3 first.
	/// </summary>
	public void Connection()
	{
		Debug.Log ("[noah]---- Connection ----");
		Debug.Log ("[noah]---- ConsumerKey:" + m_appData.ConsumerKey);
		Noah.Instance.Connect (m_appData.ConsumerKey, m_appData.SecretKey, ConnectCallBack); //裏のインストールリザルトを取得したければこの関数を使用
	}

	public void ReConnection()
	{
		m_retryConnectionNum = 3;
		m_retryCommitNum = 3;
		m_retrySetGuidNum = 3;

		Debug.Log ("[noah]---- Connection ----");
		Debug.Log ("[noah]---- ConsumerKey:" + m_appData.ConsumerKey);
		Noah.Instance.Connect (m_appData.ConsumerKey, m_appData.SecretKey, ConnectCallBack); //裏のインストールリザルトを取得したければこの関数を使用
	}

	/// <summary>
	/// Sends the action id with the connect request and routes the result to CommitCallBack. Its
	/// outcome therefore goes through the commit retry and SetGUID branches rather than
	/// ConnectCallBack.
	/// </summary>
	public void ConnectionAndCommit()
	{
		Debug.Log ("[noah]---- ConnectionAndCommit ----");
		Debug.Log ("[noah]---- ConsumerKey:" + m_appData.ConsumerKey);
		Debug.Log ("[noah]---- ActionId:" + m_appData.ActionId);
		Noah.Instance.Connect (m_appData.ConsumerKey, m_appData.SecretKey, m_appData.ActionId, CommitCallBack); //裏のインストールリザルトを取得したければこの関数を使用
	}

	public void Commit()
	{
		Debug.Log ("[noah]---- Commit ----");
		Debug.Log ("[noah]---- action_id:" + NoahHandler.action_id);
		Noah.Instance.Commit (NoahHandler.action_id, CommitCallBack);
	}

	public void SetGUID()
	{
		Debug.Log ("[noah]---- SetGUID ----");
		// PlayerPrefs.GetString returns an empty string for a missing key. That case sets
		// Reconnect without any request, so the next resume from pause runs ReConnection.
		string tMemberId = PlayerPrefs.GetString("TMemberId");
		if( tMemberId == string.Empty ) {
			Debug.Log ("[noah]---- SetGUID NGGGG ----");
			m_reconnect = true;
			return;
		}
		Debug.Log ("[noah]---- SetGUID OKOKOK ----");

		Noah.Instance.SetGUID (tMemberId, GUIDCallBack); //ゲーム内で使用するGUIDが決まったら、この関数にGUIDをセット
	}

	/// <summary>
	/// Runs only when started with StartCoroutine. WaitForSeconds counts scaled time, so with
	/// Time.timeScale at 0 the SDK stays suspended and no connect is sent.
	/// </summary>
	public IEnumerator DelayConnection()
	{
		Noah.Instance.Suspend();
		yield return new WaitForSeconds(0.5f);
		Noah.Instance.Resume();
		Noah.Instance.Connect(NoahHandler.consumer_key, NoahHandler.secret_key, ConnectCallBack);
	}

	public IEnumerator DelayConnectionAndCommit()
	{
		Noah.Instance.Suspend();
		yield return new WaitForSeconds(0.5f);
		Noah.Instance.Resume();
		// Unlike ConnectionAndCommit, this routes the result to ConnectCallBack, which on success
		// calls Commit as a separate step.
		Noah.Instance.Connect(NoahHandler.consumer_key, NoahHandler.secret_key, NoahHandler.action_id, ConnectCallBack);
	}

	// バナービュー要求
	public void StartRequestShowBanner()
	{
		Debug.Log("[screen]:" + Screen.width + ", " + Screen.height);

		// Pixel diagonal divided by DPI gives inches; for example, 1920x1200 at 320 dpi gives
		// sqrt(5126400), about 2264 px, which is about 7.08 inches. Screen.dpi is 0 when Unity
		// cannot determine it, and that makes the result infinite.
		float diagonal = Mathf.Sqrt((float)(Screen.width * Screen.width + Screen.height * Screen.height));
		diagonal = diagonal / Screen.dpi;

		Debug.Log("[screen DPI]:" + Screen.dpi);
		Debug.Log("[screen inch]:" + diagonal);

		Debug.Log ("[noah]---- StartRequestShowBanner ----");

		if (Noah.Instance.GetDebugMode())
		{
			Debug.Log("[noah DebugMode]---- True ----");
		}
		else
		{
			Debug.Log("[noah DebugMode]---- False ----");
		}

		// At 7 inches or more the taller 320x560 banner is used, so the 7.08-inch example above
		// gets it and smaller screens get 320x480.
		if (diagonal >= 7.0f)
		{
			Debug.Log ("[noah] --- ShowBannerView ---");
			Noah.Instance.ShowBannerView (Noah.BannerSize.Size_320x560, 0, 0, ShowBannerViewCallBack);
		}
		else
		{
			Debug.Log ("[noah] --- ShowBannerView ---");
			Noah.Instance.ShowBannerView (Noah.BannerSize.Size_320x480, 0, 0, ShowBannerViewCallBack);
		}
	}

	// バナービュー取得
	public void StartRequestBanner()
	{
		Debug.Log ("[noah]---- StartRequestBanner ----");
		// No callback is passed, so no result is handled here.
		Noah.Instance.GetBannerView(Noah.BannerSize.Size_320x560, 0, 0, null);
	}

	// offer wall call
	public void StartRequestOfferwall()
	{
		Debug.Log ("[noah-offerwall]---- StartRequestOfferwall ----");

		string tMemberId = PlayerPrefs.GetString("TMemberId");
		if (tMemberId == string.Empty)
		{
			Debug.Log ("[noah-offerwall]---- NO GUID !!! ----");
			return;
		}
		Debug.Log ("[noah-offerwall]---- guid:" + tMemberId);

		// Debug mode adds the extra "debug,offer" string argument; both calls request a landscape
		// offerwall for the stored member id.
		if (m_appData.DebugMode)
		{
			Noah.Instance.Offer (tMemberId, Noah.Orientation.Landscape, "debug,offer", OfferCallBack);
		}
		else
		{
			Noah.Instance.Offer (tMemberId, Noah.Orientation.Landscape, OfferCallBack);
		}
	}

	// Get connection result
	private void ConnectCallBack(Hashtable _hashTable)
	{
		Debug.Log ("[noah]---- ConnectCallBack ----");
		if (_hashTable == null) {
			Debug.Log ("[noah]---- RESULT null ----");
			return;
		}

		Debug.Log ("[noah]---- RESULT ----");
		// The result entry must exist and hold an integer string. A missing entry makes ToString
		// throw, and non-numeric text makes int.Parse throw.
		string result = _hashTable ["result"].ToString ();
		switch (Noah.ConvertResultState (int.Parse (result))) {
		case Noah.ResultState.Unconnected:
			Debug.Log ("[noah]---- RESULT Unconnected or Failure ----");
			// Unconnected and Failure share this counter. With the predecrement, failures take it
			// from 3 to 2 (retry), 2 to 1 (retry) and 1 to 0 (stop), so there are three connect
			// attempts in all until ReConnection resets it.
			if( (--m_retryConnectionNum) > 0 ) {
				Connection ();
			}
			break;
		case Noah.ResultState.Failure:
			Debug.Log ("[noah]---- RESULT Unconnected or Failure ----");
			if( (--m_retryConnectionNum) > 0 ) {
				Connection ();
			}
			break;
		case Noah.ResultState.Success:
			Debug.Log ("[noah]---- RESULT Success ----");
			// Moves the chain on to Commit, whose retries use a separate counter.
			Commit();
			break;
		default :
			break;
		}
	} 

	private void CommitCallBack(Hashtable hashTable)
	{
		Debug.Log ("[noah]---- CommitCallBack ----");
		if (hashTable == null) {
			Debug.Log ("[noah]---- RESULT null ----");
			return;
		}

		Debug.Log ("[noah]---- RESULT ----");
		// Same parsing rule as ConnectCallBack; the commit counter follows the same 3-to-0
		// arithmetic.
		string result = hashTable ["result"].ToString ();
		switch (Noah.ConvertResultState (int.Parse (result))) {
		case Noah.ResultState.Unconnected:
			Debug.Log ("[noah]---- RESULT Unconnected ----");
			if( (--m_retryCommitNum) > 0 ) {
				Commit ();
			}
			break;
		case Noah.ResultState.Failure:
			Debug.Log ("[noah]---- RESULT Failure ----");
			if( (--m_retryCommitNum) > 0 ) {
				Commit ();
			} else {
				// After the last failed commit the chain still goes on to SetGUID, whereas running
				// out of retries on Unconnected ends the chain without SetGUID.
				SetGUID ();
			}
			break;
		case Noah.ResultState.Success:
			Debug.Log ("[noah]---- RESULT Success ----");
			SetGUID ();
			break;
		// CommitOver is handled like Success and moves on to SetGUID.
		case Noah.ResultState.CommitOver:
			Debug.Log ("[noah]---- RESULT CommitOver ----");
			SetGUID ();
			break;
		default:
			break;
		}
	}

	private void GUIDCallBack(Hashtable hashTable)
	{
		Debug.Log ("[noah]---- GUIDCallBack ----");
		if (hashTable == null) {
			return;
		}

		string result = hashTable ["result"].ToString ();
		switch (Noah.ConvertResultState (int.Parse (result))) {
		case Noah.ResultState.Unconnected:
			Debug.Log ("[noah guid]---- RESULT Unconnected or Failure ----");
			// Retries follow the same 3, 2, 1, 0 arithmetic; a GUID step that runs out of retries
			// leaves Reconnect unchanged.
			if ((--m_retrySetGuidNum) > 0) {
				SetGUID ();
			}
			break;
		case Noah.ResultState.Failure:
			Debug.Log ("[noah guid]---- RESULT Unconnected or Failure ----");
			if ((--m_retrySetGuidNum) > 0) {
				SetGUID ();
			}
			break;
		case Noah.ResultState.Success:
			Debug.Log ("[noah guid]---- RESULT Success ----");
			// Marks the chain complete so the next resume from pause reruns it through
			// ReConnection.
			m_reconnect = true;
			break;
		default:
			break;
		}
	}

	private void ShowBannerViewCallBack(Hashtable hashTable)
	{
		Debug.Log ("[noah]---- ShowBannerViewCallBack ----");
		if (hashTable == null) {
			return;
		}

		// Every result state only logs, so banner outcomes change no controller state.
		string result = hashTable ["result"].ToString ();
		switch (Noah.ConvertResultState (int.Parse (result))) {
		case Noah.ResultState.Unconnected:
			Debug.Log ("[noah ShowBannerViewCallBack]---- RESULT Unconnected ----");
			break;
		case Noah.ResultState.Failure:
			Debug.Log ("[noah ShowBannerViewCallBack]---- RESULT Failure ----");
			break;
		case Noah.ResultState.Success:
			Debug.Log ("[noah ShowBannerViewCallBack]---- RESULT Success ----");
			break;
		case Noah.ResultState.Ok:
			Debug.Log ("[noah ShowBannerViewCallBack]---- RESULT Ok ----");
			break;
		case Noah.ResultState.Close:
			Debug.Log ("[noah ShowBannerViewCallBack]---- RESULT Close ----");
			break;
		case Noah.ResultState.Change:
			Debug.Log ("[noah ShowBannerViewCallBack]---- RESULT Change ----");
			break;
		default:
			break;
		}
	}

	// offerwall call back
	private void OfferCallBack (Hashtable hashTable)
	{
		if (hashTable == null) {
			return;
		}

		string result = hashTable ["result"].ToString ();
		switch (Noah.ConvertResultState (int.Parse (result))) {
		case Noah.ResultState.Success:
			break;
		case Noah.ResultState.Close:
			break;
		default:
			break;
		}
	}

	private void ReviewCallBack(Hashtable hashTable)
	{
		if (hashTable == null) {
			return;
		}

		string result = hashTable ["result"].ToString();
		switch (Noah.ConvertResultState (int.Parse (result))) {
		case Noah.ResultState.Unconnected:
			break;
		case Noah.ResultState.Failure:
			break;
		case Noah.ResultState.Success:
			break;
		case Noah.ResultState.Ok:
			break;
		case Noah.ResultState.Close:
			break;
		default:
			break;
		}
	}

	private void ShowRewardViewCallBack(Hashtable hashTable)
	{
		if (hashTable == null) {
			return;
		}

		string result = hashTable ["result"].ToString();
		switch (Noah.ConvertResultState (int.Parse (result))) {
		case Noah.ResultState.Unconnected:
			break;
		case Noah.ResultState.Failure:
			break;
		case Noah.ResultState.Success:
			break;
		default:
			break;
		}
	}

	private void OnDelete(Hashtable hashTable)
	{
		if (hashTable == null) {
			return;
		}

		string result = hashTable ["result"].ToString();
		switch (Noah.ConvertResultState (int.Parse (result))) {
		case Noah.ResultState.Unconnected:
			break;
		case Noah.ResultState.Failure:
			break;
		case Noah.ResultState.Success:
			break;
		default:
			break;
		}
	}

	// リワード表示
	public void ShowNewRewardLine()
	{
		Debug.Log ("[noah]---- ShowNewRewardLine ----");
		// The effect is set before ShowRewardView, and no callback is passed for the view's
		// result.
		Noah.Instance.SetRewardEffect(Noah.RewardEffect.Line);
		Noah.Instance.ShowRewardView(0, 0, null);
	}
}

/// <summary>
/// Each getter returns a GameSettings constant; Init is the only caller shown.
/// </summary>
public static class NoahPassData
{
	public static string GetConsumerKey()
	{
		return GameSettings.NOAHPASS_APP_ANDROID;
	}
	public static string GetSecretKey()
	{
		return GameSettings.NOAHPASS_KEY_ANDROID;
	}
	public static string GetActionId()
	{
		return GameSettings.NOAHPASS_OFF_ANDROID;
	}
}
