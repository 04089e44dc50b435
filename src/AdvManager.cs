/*
 * Runs the town's video-ad rewards and full-screen ads. MovieReward pauses the game and draws one
 * reward type from the configured percentages. It then grants and saves the reward and plays the
 * chest animation on AdvReward. Update waits for a tap after that animation ends, then closes the
 * panel, refreshes the shop and resumes time. AddCount advances a counter stored in PlayerPrefs
 * and shows an interstitial when the count reaches AppearCount. Start also shows one on return
 * from a result when the DataManager flag is set. Interstitials appear only once the Tutorial pref
 * equals 4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdvManager : MonoBehaviour
{
    private const int RewardManey = 0;
    private const int RewardPotion = 1;
    private const int RewardRuby = 2;
    private const int RewardStone = 3;
    /// <summary>
    /// Indexed by reward type: potion gives 3, ruby 2 and stone 1. The money amount is computed in
    /// Reward instead.
    /// </summary>
    private int[] RewardItemValue = {-1,3,2,1};//報酬数に使用 RewardItemValue[type] typeはランダム報酬で得られる番号を使用
    [SerializeField]
    private CanvasGroup canvas;//親キャンバスへの参照
    [SerializeField]
    private AdvReward RewardObj;//報酬パネルへの参照
    [SerializeField]
    private MovieAdv movieAdv;//菱形マークへの参照
    private AnimatorStateInfo animInfo;//レード画像を確認するためにアニメーションステートを取る
    [SerializeField]
    private Text RewardText;//報酬表示テキストへの参照
    private int counter;//カウンター変数
    [SerializeField]
    private float time;//MovieAdvの再登場時刻をセーブする
    [SerializeField]
    private AdstirInterstitialPlugin interstitial;
    [SerializeField]
    private PlayButton playButton;
    [SerializeField]
    private TownShop townShop;
    /// <summary>
    /// Both SceneLoader flags are cleared afterwards, so a later Start only reacts if they are set
    /// again.
    /// </summary>
    void Start () {
        //変数初期化
        if (Singleton<SceneLoader>.Instance.isResultToTown&&Singleton<DataManager>.Instance.isShowInterstisal)
        {
            Invoke("ShowInterstitial",0.25f);
            // Cleared so that each time the flag is set, only one result-to-town interstitial is
            // shown.
            Singleton<DataManager>.Instance.isShowInterstisal = false;
        }
        counter = PlayerPrefs.GetInt ("InterAdv",0);
        if(Singleton<SceneLoader>.Instance.isTitleToTown){
            AddCount();
        }
        Singleton<SceneLoader>.Instance.isTitleToTown = false;
        Singleton<SceneLoader>.Instance.isResultToTown = false;
        time = PlayerPrefs.GetFloat("MovieAdvTime",0);
    }
    // Update is called once per frame
    void Update ()
    {
        time+=Time.unscaledDeltaTime;//アラーム表示用時間計測
        // Taps count only while the reward panel is shown, and are refused until CheckEndFrame
        // reports that the open animation has finished. CheckEndFrame also hides the reward
        // graphics at that point.
        if (Input.GetMouseButtonDown (0)&&canvas.blocksRaycasts&&RewardObj.CheckEndFrame()){            
            RewardObj.AnimatinoReset();//アニメーションをリセットしとく
            townShop.UpdateWindow();
            Hide();
        }
    }
    //看板広告カウンター呼び出し
    public void AddCount()
    {
        counter++;
        // Example: with AppearCount 3, every third call schedules an ad. The counter then restarts
        // at 0; every call stores it under InterAdv.
        if (counter >= Singleton<DataManager>.Instance.masterData.initAdvData.AppearCount)
        {
            Invoke("ShowInterstitial",0.25f);//表示処理にラグをつけて若干余裕を作る
            counter = 0;
        }
        PlayerPrefs.SetInt("InterAdv",counter);
    }
    //表示処理
    void ShowInterstitial()
    {
        // Interstitials stay off until the Tutorial pref is exactly 4.
        if (PlayerPrefs.GetInt("Tutorial",0) == (int)Tutorial.Name.DAY_2_END){
            interstitial.ShowAd();
        }
    }
    //報酬付き広告表示処理
    public void MovieReward()
    {
        // The type is drawn once and passed to both Reward and SetSpriteNum, so the text and the
        // chest image show the same prize.
        playButton.NonActiveMovieIcon();
        Show();//最前面表示
        int rewardType = RewardTypeSet();//メモリ削減のため乱数は一回だけ使用
        Reward(rewardType);//報酬ランダム取得   
        RewardObj.SetSpriteNum(rewardType);//アタッチされているAdvRewardオブジェクトに報酬情報をわたす
        RewardObj.Play();//アニメーションの再生
    }
    //報酬
    void Reward(int type)
    {      
        switch (type)
        {
            case RewardManey:
                //　ステージ１～１０の間と仮定すると確率で大金が入るようにすると破綻しない程度になる
                double money = Singleton<DataManager>.Instance.masterData.initTresureData.GoldInitManey*System.Math.Pow(Singleton<DataManager>.Instance.masterData.initEnemyData.AdjustManey,Singleton<DataManager>.Instance.clientData.userInfo.MaxStage);
                // Example: GoldInitManey 10, AdjustManey 1.1 and MaxStage 2 give 10 × 1.21 = 12.1.
                // Times 12 that is 145.2, rounded up to 146 gold.
                money *= 12;
                money = System.Math.Ceiling(money);
                Singleton<DataManager>.Instance.clientData.userInfo.AddManey(money);
                RewardText.text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(money) + "ゴールド手に入れた";
                break;
            case RewardPotion:
                Singleton<DataManager>.Instance.clientData.userInfo.AddPotion(RewardItemValue[type]);
                RewardText.text ="回復薬を" +  RewardItemValue[type].ToString() + "つ手に入れた";
                break;
            case RewardRuby:
                Singleton<DataManager>.Instance.clientData.userInfo.AddRuby(RewardItemValue[type]);
                RewardText.text ="ルビーを" +  RewardItemValue[type].ToString() + "つ手に入れた";
                break;
            case RewardStone:
                Singleton<DataManager>.Instance.clientData.userInfo.AddStone(RewardItemValue[type]);
                RewardText.text ="精錬石を" +  RewardItemValue[type].ToString() + "つ手に入れた";
                break;
        }
        // The save runs after whichever branch was taken, so the grant is stored before the
        // animation plays.
        Singleton<DataManager>.Instance.clientData.Save<UserInfo>(Singleton<DataManager>.Instance.clientData.userInfo);
    }
    int RewardTypeSet()
    {
        // The percentages form cumulative ranges over a 0–99 roll. With Gold 50, Potion 30 and
        // Ruby 15, a roll of 60 gives potion, 90 gives ruby, and 95 or more gives stone. Stone
        // takes whatever share the three percentages leave.
        int roll = Random.Range(0,100);
        int GOLD = Singleton<DataManager>.Instance.masterData.initTresureData.GoldPercent;
        int POTION = Singleton<DataManager>.Instance.masterData.initTresureData.PotionPercent;             
        int RUBY = Singleton<DataManager>.Instance.masterData.initTresureData.RubyPercent;

        if (roll < GOLD) return RewardManey; //GOLD値であるとき
        if (roll < GOLD + POTION) return RewardPotion; //POTION値であるとき
        if (roll < GOLD + POTION + RUBY) return RewardRuby; //RUBY値であるとき
        return RewardStone; //STONE値であるとき

    }
    //（親）キャンバスの表示
    void Show ()
    {
        canvas.alpha = 1.0f;
        Time.timeScale = 0;//　時間を止める（menuと同じ挙動）
        canvas.blocksRaycasts = true;
     }
    //キャンバスの非表示
    void Hide ()
    {
        // With blocksRaycasts off, the hidden panel lets taps reach the town beneath it.
        canvas.alpha = 0.0f;
        Time.timeScale = 1;//　時間を再開する
        canvas.blocksRaycasts = false;
    }

}
