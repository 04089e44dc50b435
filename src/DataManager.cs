/*
 * Persistent singleton that owns the game's shared data. It parses the master data from
 * Resources/Text/MasterData in Awake, creates the client save data in Start, and keeps an
 * interrupted-run record as JSON under the temporary cache path. A "BreakCheck" flag in
 * PlayerPrefs marks the data as invalid; while it is set, quitting deletes both the
 * interrupted-run file and the UserData folder instead of saving. It also times seconds since a
 * stored ad time for the video-ad wait, and counts toward showing an interstitial ad.
 */
using UnityEngine;

/// <summary>
/// Stored in PlayerPrefs under "BreakCheck"; BROKE marks the local data as invalid.
/// </summary>
public enum BreakState { NONE = 0, BROKE }

public class DataManager : Singleton<DataManager>
{
    int StartUp = 0;

    public ClientData clientData;
    public MasterData masterData = null;
    /// <summary>
    /// チュートリアルの最終日設定
    /// </summary>
    readonly int TutorialEnd = (int)Tutorial.Name.DAY_2_END;

    public TemporaryInfo TemporaryInfo;

    private string SaveDataPath;

    public System.DateTime startTime;
    public double AdvTime;

    /// <summary>
    /// プロパティ　＋＝を可能にする
    /// </summary>
    public bool isShowInterstisal { get; set; }

    /// <summary>
    /// これを＋＝する
    /// </summary>
    public int AdstirCount { 
        // Assignment adds to the total instead of replacing it. With InterstitialCount 5 and a
        // total of 3, assigning 2 reaches 5, resets the total to 0 and raises isShowInterstisal.
        set {
            adstirCount += value;

            //カウントがMAX値を超えたら
            if(adstirCount>= Instance.masterData.initAdvData.InterstitialCount)
            {
                adstirCount = 0;
                isShowInterstisal = true;
            }
        } 
    }

    [SerializeField] private int adstirCount;

    [SerializeField] private bool isDataBreak;

    public void TemporarySave()//中断データの保存
    {
        //暫くはチュートリアルが終わってからの初期設定になるから
        if (PlayerPrefs.GetInt("Tutorial", 0) < TutorialEnd)
        {
            return;
        }

        string jsonstr = JsonUtility.ToJson(TemporaryInfo, true);
        // TemporaryLoad and TemporaryDelete build this same path, so all three must change
        // together.
        string path =
            Application.temporaryCachePath + "Temporary.json";
        System.IO.File.WriteAllText(path, jsonstr);
    }

    public void TemporaryLoad()//中断データの読み取り
    {
        string path =
           Application.temporaryCachePath + "Temporary.json";

        if (System.IO.File.Exists(path))
        {
            Debug.Log("中断データがありました");

            string content = System.IO.File.ReadAllText(path);

            TemporaryInfo = JsonUtility.FromJson<TemporaryInfo>(content);

            //データチェック
            if (PlayerPrefs.GetInt("BreakCheck") != (int)BreakState.BROKE)
            {
                TemporaryInfo.Exists = true;//中断データの存在確認
            }
            else
            {
                TemporaryDelete();
                TemporaryInfo.Exists = false;
            }
        }
        else
        {
            Debug.Log("中断データがないです");
            TemporaryInfo.Exists = false;
        }
    }

    public void TemporaryDelete()//中断データの削除（このメソッド呼ぶ前にロードをすると消す意味がなくなるかも）
    {
        string path = Application.temporaryCachePath + "Temporary.json";
        System.IO.File.Delete(path);

        TemporaryInfo.Exists = false;
    }



    /// <summary>
    /// When more than one object carries the DataManager tag this one is destroyed, otherwise it
    /// survives scene loads. Destroy takes effect after the frame, so the setup below still runs in
    /// either case.
    /// </summary>
    void Awake()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("DataManager");
        if (objs.Length > 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
        }

        MasterDataLoad();

        TemporaryLoad();//中断データ保存があるか確認→データチェック
        // PathSetting depends on this value, so ClientData's Save and Load only work after Awake
        // has set it.
        SaveDataPath = Application.persistentDataPath + "/UserData";

        if (!System.IO.Directory.Exists(SaveDataPath))
        {
            //ディレクトリがなければ、作成する
            System.IO.Directory.CreateDirectory(SaveDataPath);
        }
        // isDataBreak mirrors the PlayerPrefs flag at start-up; UserDataBreak and UserDataRepair
        // keep the two in step afterwards.
        if (PlayerPrefs.GetInt("BreakCheck", 0) == (int)BreakState.BROKE)
        {
            isDataBreak = true;
        }
        else
        {
            isDataBreak = false;
        }

        DataManager.Instance.TemporaryLoad();
    }

    void Start()
    {
        // With no ad time stored yet, the ad clock starts now.
        string strDate = PlayerPrefs.GetString("AdvTime", System.DateTime.Now.ToString());
        //DateTime型に変換
        startTime = System.DateTime.Parse(strDate);

        // clientData is created here rather than in Awake, so it is null until Start has run.
        clientData = new ClientData();
    }

    public string PathSetting(string filename)//UserData以下の指定したパスを渡す
    {
        return SaveDataPath + "/" + filename;
    }

    public void MasterDataLoad()
    {
        //ハード
        masterData = new MasterData();

        // A TextAsset must exist at Resources/Text/MasterData; the parsed object replaces the
        // empty one constructed above.
        TextAsset text = Resources.Load("Text/MasterData") as TextAsset;
        masterData = JsonUtility.FromJson<MasterData>(text.text);
    }

    /// <summary>
    /// ゲーム終了時に行いたい処理
    /// </summary>
    void OnApplicationQuit()
    {
        // DataBreakCheck also resets battleInfo when it reports BROKE, before the files are
        // removed.
        if(DataBreakCheck())
        {
            Debug.Log("不正データがあるのでローカルファイル、中断データを保存いているファイルを削除します");
            TemporaryDelete();//中断データを削除
            DirectoryDelete();//データを保存しているファイル削除
            return;
        }
        //鯖から取ってきている場合は行わない
        if(!HttpManager.instance.CheckFile)
        {
            return;
        }


        Debug.Log("ローカルにデータの保存");
        //ローカルにデータの保存
        clientData.AllSave();
        PlayerPrefs.Save();
    }

    private void Update()
    {
        // Recomputed every frame as seconds elapsed since startTime; MovieAdvActive and
        // WaitAdvTime both read it.
        AdvTime = (System.DateTime.Now - startTime).TotalSeconds;
    }

    public bool MovieAdvActive()
    {
        //時間が出ていなかったら
        if (AdvTime > masterData.initAdvData.AppearTime)
        {

            return true;
        }

        return false;
    }

    /// <summary>
    /// Formats the remaining wait as mm:ss. For example, AppearTime 300 and AdvTime 175.6 leave
    /// 124.4 seconds, which truncates to 124 and gives "02:04".
    /// </summary>
    public string WaitAdvTime()
    {
        string strTime;

        double SubTime = masterData.initAdvData.AppearTime - AdvTime;

        strTime = ((int)SubTime / 60).ToString("D2");
        strTime += ":";
        strTime += ((int)SubTime % 60).ToString("D2");

        return strTime;
    }

    public void UserDataBreak()
    {
        PlayerPrefs.SetInt("BreakCheck", (int)BreakState.BROKE);
        PlayerPrefs.Save();
        Debug.Log("データに不正値がはいりました。");
        isDataBreak = true;
    }

    public void UserDataRepair()
    {
        PlayerPrefs.SetInt("BreakCheck", (int)BreakState.NONE);
        PlayerPrefs.Save();
        Debug.Log("不正値が入ったのでデータを修復しました。");
        isDataBreak = false;
    }

    /// <summary>
    /// Reads PlayerPrefs directly rather than isDataBreak. When the flag is BROKE, it clears the
    /// current battle info as a side effect before returning true.
    /// </summary>
    public bool DataBreakCheck()
    {
        if (PlayerPrefs.GetInt("BreakCheck") == (int)BreakState.BROKE)
        {
            instance.clientData.battleInfo.Reset();

            return true;
        }

        return false;
    }


    /// <summary>
    /// データ削除を行います
    /// </summary>
    public void DirectoryDelete()
    {
        if (System.IO.Directory.Exists(Application.persistentDataPath + "/UserData"))
        {
            // The recursive delete removes every save file under UserData along with the folder.
            System.IO.Directory.Delete(Application.persistentDataPath + "/UserData", true);

        }

    }
}
