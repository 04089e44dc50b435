/*
 * Drives the post-battle result screen as a state machine stepped once per frame by Update. The
 * window scales in, result rows appear one by one, the won gold drains into the held gold,
 * treasure icons pop out, a panel fades in and out to reveal the final totals, and a tap loads
 * Town. All rewards are committed to DataManager's user data in Start, before any animation runs:
 * treasure rolls in TreasureSet, then battle gold and stage counters in UserDataUpdate. The
 * animations therefore only display values already stored. countTime is one shared timer that each
 * state resets when it hands over.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultManager : MonoBehaviour
{
    /// <summary>
    /// The states run in declaration order, and each update method sets the next one when its step
    /// finishes.
    /// </summary>
    private enum STATE
    {
        START,
        SHOWTEXT,
        GETMANEY,
        GETTREASURE,
        ADDPOSSESSION,
        END
    }

    [SerializeField]
    private ResultTutorial re_Tutorial;

    /// <summary>
    /// StartUpdate grows this by 5 per second, so the window reaches full size in about 0.2
    /// seconds.
    /// </summary>
    private float localScale;
    //所持金を表示するには
    //どんどん増加する

    //表示するために{}は初期化しない
    [SerializeField] GameObject[] RenderListCandidate;
    /// <summary>
    /// Chosen by RenderListInit from RenderListCandidate: all five candidates after a wipe-out,
    /// otherwise every candidate except index 2.
    /// </summary>
    GameObject[] RenderList;//注意　表示される物が変わります

    [SerializeField] GameObject scaleWindow;


    [SerializeField] Text StageText;
    [SerializeField] Text GetManeyText;
    [SerializeField] Text PossessionManeyText;

    [SerializeField] float RenderTime;
    [SerializeField] float waitTime = 5f;
    float countTime;
    int countRender;

    [SerializeField] bool isAllDead;//旅団が全滅したか？

    //ボタンを押したら。。。？。。。さいしょにもどってください。



    double oldManey;
    int oldPotion;
    int oldRuby;
    int oldStone;

    [SerializeField] double GetManeyValue;
    int maneycount;
    [SerializeField] double PossessionManeyValue;

    //宝箱
    [SerializeField] Treasures TreasureSetter;
    [SerializeField] Text TreasureText;
    [SerializeField] int treasureCount;
    bool IsTreasureNone;
    [SerializeField] double[] RewardManey = new double[10];

    /// <summary>
    /// Holds one code per chest, 0 gold, 1 potion, 2 ruby and 3 stone, matching
    /// Treasures.SetTreasure.
    /// </summary>
    [SerializeField] int[] TreasureType;
    [SerializeField] CanvasGroup NoneText;

    [SerializeField] Image AddpossessionPanel;

    /// <summary>
    /// Becomes true after the player taps the prompt in AddPossessionUpdate, which lets the panel
    /// fade begin.
    /// </summary>
    bool isTreasureCheck;

    /// <summary>
    /// Marks that the panel has finished fading in and AddItems has run, so the fade now runs out.
    /// </summary>
    bool isAlphaCheck;

    [SerializeField] private GameObject ShowTap;

    [SerializeField] private Text nowPotion;
    [SerializeField] private Text nowRuby;
    [SerializeField] private Text nowStone;


    [SerializeField] private GameObject TapEnd;

    private STATE state;

    private bool isEnd;

    void Awake()
    {
        transform.localScale = new Vector3(0, 0, 0);
    }

    void Start()
    {
        re_Tutorial.CheckTutorial();

        // These reads must happen before TreasureSet and UserDataUpdate below add the rewards.
        oldManey = DataManager.Instance.clientData.userInfo.Maney;

        oldPotion = DataManager.Instance.clientData.userInfo.Potion;
        oldRuby = DataManager.Instance.clientData.userInfo.Ruby;
        oldStone = DataManager.Instance.clientData.userInfo.Stone;

        PossessionManeyValue = oldManey;

        //前の持ち金の表示
        PossessionManeyText.text = DataManager.Instance.clientData.doubleToDungeonString(oldManey);

        nowRuby.text = oldRuby.ToString();
        nowStone.text = oldStone.ToString();
        nowPotion.text = oldPotion.ToString();


        isAllDead = DataManager.Instance.clientData.battleInfo.AllDead;

        state = STATE.START;
        // Restores normal time; AddPossessionUpdate sets it to 0 while waiting for a tap.
        Time.timeScale = 1f;

        AudioManager.Instance.PlayBGM(BGMIndex.RESULT);

        foreach (GameObject G in RenderListCandidate)
        {
            G.SetActive(false);
        }


        RenderListInit();


        TreasureText.gameObject.SetActive(false);

        ShowTap.SetActive(false);

        TapEnd.SetActive(false);

        //宝箱は?回ゲットできます
        treasureCount = DataManager.Instance.clientData.battleInfo.NumTreasure;
        // Chests are forfeited when none were found or the party was wiped out.
        if (treasureCount == 0 || isAllDead == true)
        {
            IsTreasureNone = true;
        }
        else
        {
            IsTreasureNone = false;
        }

        TreasureSet();

        //フロアの表示
        StageText.text = DataManager.Instance.clientData.battleInfo.NumStage.ToString();
        //お金の表示
        GetManeyValue = DataManager.Instance. clientData.battleInfo.BattleManey;
        GetManeyText.text = DataManager.Instance.clientData.doubleToDungeonString(GetManeyValue);

        //お金などのデータをファイルに保存する
        UserDataUpdate();
    }

    void TreasureSet()
    {
        if (IsTreasureNone == true)//獲得数が無い場合
        {
            treasureCount = 0;
            DataManager.Instance.TemporaryInfo.getItemsData.DropClear();//４次を使用しているので
        }

        // The array is sized after the possible reset to 0, so a forfeit gives an empty array and
        // no chests are spawned.
        TreasureType = new int[treasureCount];//宝の一時的に表示する

        int goldWheel = DataManager.Instance.masterData.initTresureData.GoldPercent;
        int potionWheel = DataManager.Instance.masterData.initTresureData.PotionPercent;
        int rubyWheel = DataManager.Instance.masterData.initTresureData.RubyPercent;

        //宝箱の数だけループ
        for (int i = 0; i < treasureCount; ++i)
        {
            // The percentages form cumulative bands over 0 to 99. With gold 50, potion 30 and ruby
            // 15, a roll of 0–49 gives gold, 50–79 a potion, 80–94 a ruby and 95–99 a stone; any
            // share left after the three goes to stones.
            int rand = Random.Range(0, 100);

            if (rand < goldWheel)
            {
                TreasureType[i] = 0;
                // Gold grows geometrically with the stage the chest dropped on: GoldInitManey
                // times AdjustGold raised to DropGetStage(i), rounded up. For example, 100 × 1.1^3
                // = 133.1, which becomes 134.
                double Reward = DataManager.Instance.masterData.initTresureData.GoldInitManey * System.Math.Pow(DataManager.Instance.masterData.initRubyShopData.AdjustGold, DataManager.Instance.TemporaryInfo.getItemsData.DropGetStage(i));
                Reward = System.Math.Ceiling(Reward);
                DataManager.Instance.clientData.userInfo.AddManey(Reward);
            }
            else if (rand < goldWheel + potionWheel)
            {
                TreasureType[i] = 1;
                DataManager.Instance.clientData.userInfo.AddPotion(1);
            }
            else if (rand < goldWheel + potionWheel + rubyWheel)
            {
                TreasureType[i] = 2;
                DataManager.Instance.clientData.userInfo.AddRuby(1);
            }
            else
            {
                TreasureType[i] = 3;
                DataManager.Instance.clientData.userInfo.AddStone(1);
            }
        }
    }

    /// <summary>
    /// After a wipe-out the loop copies RenderListCandidate.Length entries into five slots, so this
    /// branch needs no more than five candidates; the other branch needs at least five.
    /// </summary>
    void RenderListInit()
    {
        if (isAllDead)
        {
            RenderList = new GameObject[5];

            for (int i = 0; i < RenderListCandidate.Length; i++)
            {
                RenderList[i] = RenderListCandidate[i];
            }

            return;
        }

        RenderList = new GameObject[4];

        RenderList[0] = RenderListCandidate[0];
        RenderList[1] = RenderListCandidate[1];
        RenderList[2] = RenderListCandidate[3];
        RenderList[3] = RenderListCandidate[4];
    }

    void Update()
    {
        // The timer accumulates across all states; each state compares it with its own threshold
        // and resets it when moving on.
        countTime += Time.deltaTime; 


        switch(state)
        {
            case STATE.START:
                StartUpdate();
                break;

            case STATE.SHOWTEXT:
                ShowTextUpdate();
                break;

            case STATE.GETMANEY:
                GetManeyUpdate();
                break;

            //入手した宝箱の表示
            case STATE.GETTREASURE:
                GetTreasureUpdate();//ゲージ表示兼宝箱演出
                break;

            //持ち金のゲージが増加
            case STATE.ADDPOSSESSION:
                AddPossessionUpdate();
                break;

            case STATE.END:
                EndUpdate();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Reveals one row each time countTime passes RenderTime. After the last row it waits waitTime
    /// more before moving on.
    /// </summary>
    void ShowTextUpdate()
    {
        if (countRender >= RenderList.Length)
        {
            if(countTime > waitTime)
            {
                state = STATE.GETMANEY;//強制的に次へ移動
                countTime = 0;
            }

            return;
        }

        if (countTime > RenderTime)
        {
            RenderList[countRender].SetActive(true);

            countRender++;

            countTime = 0;
        }
    }

    void StartUpdate()
    {
        localScale += Time.deltaTime *5.0f;

        scaleWindow.transform.localScale =
            new Vector3(localScale,localScale,localScale);

        if(localScale > 1f)
        {
            scaleWindow.transform.localScale = new Vector3(1f, 1f, 1.0f);
            countTime = 0f;
            state = STATE.SHOWTEXT;
        }
    }


    //お金ゲージの増加
    void GetManeyUpdate()
    {

        //１Gより少なかったら
        if (GetManeyValue <= 1)
        {
            PossessionManeyValue += GetManeyValue;
            GetManeyValue = 0;
            GetManeyText.text = DataManager.Instance.clientData.doubleToDungeonString(GetManeyValue);
            PossessionManeyText.text = DataManager.Instance.clientData.doubleToDungeonString(PossessionManeyValue);

            if (countTime > waitTime)
            {
                state = STATE.GETTREASURE;
                TreasureText.gameObject.SetActive(true);
                countTime = 0;
            }

            return;
        }

        double onceManey = GetManeyValue / 10;

        GetManeyValue -= onceManey;
        PossessionManeyValue += onceManey;

        GetManeyText.text = DataManager.Instance.clientData.doubleToDungeonString(GetManeyValue);
        PossessionManeyText.text = DataManager.Instance.clientData.doubleToDungeonString(PossessionManeyValue);

        //早送りボタンみたいなもの
        if (Input.GetMouseButtonDown(0))
        {
            AudioManager.Instance.PlaySE(SEIndex.ENTER);

            PossessionManeyValue += GetManeyValue;
            GetManeyValue = 0;
            GetManeyText.text = DataManager.Instance.clientData.doubleToDungeonString(GetManeyValue);
            PossessionManeyText.text = DataManager.Instance.clientData.doubleToDungeonString(PossessionManeyValue);

            state = STATE.GETTREASURE;

            countTime = 0;

            TreasureText.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Spawns one chest icon every 0.075 seconds, taking TreasureType from the last entry back to
    /// the first.
    /// </summary>
    void GetTreasureUpdate()//宝を一つ一つ演出させる感じ
    {
        //獲得できなかった時に行う処理
        if(IsTreasureNone == true)
        {
            NoneText.alpha = 1;

        }
        else
        {
            NoneText.alpha = 0;
        }



        // Resetting countTime here also keeps the spawn check below false in the same call, so
        // TreasureType is never indexed at -1.
        if (treasureCount <= 0)
        {
            state = STATE.ADDPOSSESSION;
            countTime = 0;
        }

        if (countTime > 0.075f)
        {
            TreasureSetter.SetTreasure(TreasureType[treasureCount - 1]);
            treasureCount--;
            countTime = 0;
        }

    }

    /// <summary>
    /// Waits 2.5 seconds, then shows the tap prompt and pauses time. Time.deltaTime is then 0, so
    /// countTime stops, but taps are still read. After a tap, it waits 0.25 seconds and fades the
    /// panel in at 1.5 alpha per second. At full alpha it calls AddItems to show the final totals,
    /// then fades the panel out. Once alpha falls below 0 it moves to END.
    /// </summary>
    void AddPossessionUpdate()
    {
        //話は今（AddItems）とさらい（EndUpdate）もっていくまでをチュートリアルにしている

        if (Input.GetMouseButtonDown(0) && ShowTap.activeSelf)
        {
            isTreasureCheck = true;
            ShowTap.SetActive(false);
            Time.timeScale = 1f;
            countTime = 0f;
        }

        if(isTreasureCheck == false)
        {
            //早送りをしないで待っていたら宝の表示のチュートリアルを始める
            if (countTime > 2.5f)
            {
                //宝の表示
                //tapを押して
                ShowTap.SetActive(true);
                Time.timeScale = 0f;
                countTime = 0f;
            }

            return;
        }

        if (countTime < 0.25f)
        {
            return;
        }

        Color panelColor = AddpossessionPanel.color;


        float alphaAdd = Time.deltaTime * 1.5f;

        if (isAlphaCheck == false)
        {
            panelColor.a += alphaAdd;

            if (panelColor.a >= 1f)
            {
                isAlphaCheck = true;
                AddItems();
            }
        }
        else
        {
            panelColor.a -= alphaAdd;
        }
        AddpossessionPanel.color = panelColor;

        if (isAlphaCheck == true)
            if (panelColor.a < 0f)
            {
                state = STATE.END;
                countTime = 0f;

                // Tutorial step 2 shows the result tutorial at this point; EndUpdate then blocks
                // leaving until that tutorial reports end.
                if(PlayerPrefs.GetInt("Tutorial", 0) == 2)
                {
                    re_Tutorial.Show();
                }
            }
    }

    /// <summary>
    /// クリアした回数などを追加する
    /// </summary>
    void UserDataUpdate()
    {
        DataManager.Instance.clientData.userInfo.AddManey(DataManager.Instance.clientData.battleInfo.BattleManey);
        DataManager.Instance.clientData.Save(DataManager.Instance.clientData.userInfo);

        //最大進んだ階層数をアップデート
        if (DataManager.Instance.clientData.userInfo.MaxStage <= DataManager.Instance.clientData.battleInfo.NumStage)
        {
            if (isAllDead)
            {
                DataManager.Instance.clientData.userInfo.MaxStage = DataManager.Instance.clientData.battleInfo.NumStage;
            }
            else
            {
                DataManager.Instance.clientData.userInfo.MaxStage = DataManager.Instance.clientData.battleInfo.NumStage + 1;
            }
        }

        // Counts the stages beyond the starting stage, plus one for a clear; for example,
        // SelectStage 3 and NumStage 7 with a clear gives 5. The same count feeds the interstitial
        // counter and TotalClearStage.
        int adstirCount = DataManager.Instance.clientData.battleInfo.NumStage
            - DataManager.Instance.clientData.battleInfo.SelectStage;//掃討戦を引くように

        //クリアしてたら宝をゲットしていることにしている
        if (isAllDead == false)
        {
            DataManager.Instance.clientData.userInfo.TotalTreasure += DataManager.Instance.clientData.battleInfo.NumTreasure;
            //掃討戦の計算のために＋＋
            adstirCount += 1;
        }
        DataManager.Instance.AdstirCount = adstirCount;

        DataManager.Instance.clientData.userInfo.TotalClearStage += adstirCount;
        DataManager.Instance.clientData.userInfo.TotalKillMonster += DataManager.Instance.clientData.battleInfo.EnemyKill;

        DataManager.Instance.clientData.Save(DataManager.Instance.clientData.userInfo);
    }

    /// <summary>
    /// 入手したアイテムをMAINに反映する
    /// </summary>
    void AddItems()
    {
        PossessionManeyText.text =
            DataManager.Instance.clientData.doubleToDungeonString(
            DataManager.Instance.clientData.userInfo.Maney);

        nowRuby.text = DataManager.Instance.clientData.userInfo.Ruby.ToString();
        nowStone.text = DataManager.Instance.clientData.userInfo.Stone.ToString();
        nowPotion.text = DataManager.Instance.clientData.userInfo.Potion.ToString();

        //バトルデータのリセット
        DataManager.Instance.clientData.battleInfo.Reset();

        DataManager.Instance.TemporaryInfo.getItemsData.DropClear();

    }

    /// <summary>
    /// どこかに戻りませんかを表示する
    /// </summary>
    void EndUpdate()
    {
            if (countTime > 1f)
            {
                TapEnd.SetActive(true);
                isEnd = true;
            }


        if (Input.GetMouseButtonDown(0))
        {
            //チュートリアルが終わっていなかったら
            if (PlayerPrefs.GetInt("Tutorial", 0) == 2 && !re_Tutorial.end)
            {
                return;
            }

            if (isEnd)
            {
                AudioManager.Instance.PlaySE(SEIndex.ENTER);

                SceneChange();
                return;

            }
        }
    }

    /// <summary>
    /// The flag is set before loading so the Town scene can tell it was reached from the result
    /// screen.
    /// </summary>
    void SceneChange()
    {
        AudioManager.Instance.StopBGM();
        AudioManager.Instance.StopSE();
        //シーン移動の激励を行う
        SceneLoader.Instance.isResultToTown = true;

        //シーン移動
        SceneLoader.Instance.SetLoadScene("Town");
    }
}
