/*
 * Keeps one persistent timer that gates repeated button presses. ButtonsReset restarts it, and
 * PushCheck turns true once more than WaitTime unscaled seconds have passed, even while time is
 * paused.
 */
using UnityEngine;

public class ButtonsWait : Singleton<ButtonsWait> {

    [SerializeField]
    private float WaitTime;//ボタンの連続押下可能時間を設定
    [SerializeField]
    private float ElapsedTime;//ゲーム時間計測して保存しておくための変数

    void Awake ()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("ButtonsWait");//シーン中のButtonsWaitオブジェクトを探す
		if(objs.Length > 1)
			Destroy(gameObject);
		else
			DontDestroyOnLoad(gameObject);
	}
    void Update () {
        //時間を計測
        ElapsedTime += Time.unscaledDeltaTime;
    }
    //押下可能か
    public bool PushCheck()
    {
        if(ElapsedTime > WaitTime)
            return true;
        return false;
    }
    //ボタンの押下ができなくなる残り時間をリセット
    public void ButtonsReset(){
        ElapsedTime = 0;
    }
}
