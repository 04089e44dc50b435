/*
 * Runs one battle scene as a per-frame state machine over BattleMode: START waits out the intro,
 * Battle spaces waves four seconds apart until the fifth ends, SELECT waits for SetClearSelect,
 * Fade darkens the screen, advances the stage and brightens again, and FAILED and CONTINUE handle
 * defeat. Stage, wave, money, potions, party HP and MP and the four buff timers come from
 * DataManager's temporary data when it exists, and are saved back at each stage start. BuffCheck
 * counts the buff timers down each frame and mirrors them to four buffIcon widgets. Enemy damage
 * goes to the first living party member, and player damage to the first filled Enemy slot.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class BattleManager : MonoBehaviour
{
    #region 変数

    //ステージカウント
    public int stagecount;
    //ウェーブカウント
    public int wavecount;
    //所持金
    public double maney;
    //宝箱個数
    public int treasureCount;
    //途中出現カウント
    public float encountIntarval;
    //所持金加算表示更新時間
    public float maneyTextIntarval;
    //敵発生用のフラグ
    public bool isEncount;
    //ステージクリア済みか
    public bool isStageClear;
    //クリア後の選択がされたか
    public bool isClearSelect;
    //強化をしているかどうか
    public bool isAtkBuff1;
    /// <summary>
    /// Each buff flag pairs with a timer and a power: attack 1 with buffUI1, defense 1 with
    /// buffUI2, attack 2 with buffUI3 and defense 2 with buffUI4. BuffCheck clears the flag and
    /// zeroes the timer and power when the timer runs out.
    /// </summary>
    public bool isAtkBuff2;
    public bool isDefBuff1;
    public bool isDefBuff2;
    public float atkbuffTime1;
    public float atkbuffTime2;
    public float DefbuffTime1;
    public float DefbuffTime2;
    /// <summary>
    /// Within this class the powers are only ever reset to zero.
    /// </summary>
    public float atkBuffPower1;
    public float atkBuffPower2;
    public float defBuffPower1;
    public float defBuffPower2;

    /// <summary>
    /// Skill indices passed to GetBuffSkillTime in Start. Buff_NoDamage goes to the spearman rather
    /// than the hero, so its value 2 indexes a different character's skills than Buff_AtkLaugeUp.
    /// </summary>
    private readonly int Buff_GuadUp = 1;
    private readonly int Buff_AtkLaugeUp = 2;
    private readonly int Buff_AtkUp = 0;
    private readonly int Buff_NoDamage = 2;

    /// <summary>
    /// Slot indices into Charctor and into the temporary status and buff records, one per entry of
    /// the four-element array.
    /// </summary>
    private readonly int SWORD = 1;
    private readonly int SPEAR = 2;
    private readonly int WITCH = 3;
    private readonly int HERO = 0;

    /// <summary>
    /// Seconds accumulated in Update in every mode; BattleStart compares it against 1.5 and resets
    /// it, and GiveUp also resets it.
    /// </summary>
    public float time;

    [SerializeField]
    private Hero hero;
    [SerializeField]
    private Swordman sword;
    [SerializeField]
    private Spearman spear;
    [SerializeField]
    private Witch witch;

    public int targetPlayer;

    public Text StageCountText;
    public Text WaveCountText;
    public Text TreasureText;
    public Text HealPotionText;
    public Text ManeyText;
    public Text GetManeyText;
    public Button Exit;
    public Button NoExit;
    public Image maneyIcon;
    public bool isPushButton;
    [SerializeField]
    private Button GiveExit;
    /// <summary>
    /// Potions held during the battle: loaded from user info or temporary data in Start, spent
    /// through SubBattlePotion, and written back to user info only in ChangeScene.
    /// </summary>
    private int NumPotion;
    public Image Fade;
    public GameObject appear;
    public GameObject clear;
    [SerializeField]
    private GameObject failured;
    [SerializeField]
    private GameObject StageStart;

    /// <summary>
    /// Longest money text seen so far. It only grows, so ManeyTextUpdate never moves the icon back
    /// to the right when the amount gets shorter.
    /// </summary>
    private int MaxManeyLength;
    [SerializeField]
    private GameObject[] Charctor = new GameObject[4];

    public BoxCarry boxCarry;

    [SerializeField]
    private GameObject SkillButtonsPanel;         //アクティブスキルのボタンが記載されたパネル(Panel)

    //Buff表示用
    public buffIcon buffUI1;
    public buffIcon buffUI2;
    public buffIcon buffUI3;
    public buffIcon buffUI4;

    [SerializeField]
    private GameObject ButtonCanvas;

    public BattleMode mode;
    /// <summary>
    /// SET has no case in Update, so a frame spent in that mode only refreshes the potion text.
    /// </summary>
    public enum BattleMode
    {
        START,              //戦闘開始演出
        SET,                //こいつが使われてない模様
        Battle,             //戦闘中
        Fade,               //フェードの処理
        SELECT,             //選択システムはここ
        FAILED,
        CONTINUE
    }

    /// <summary>
    /// True while the Fade mode is still darkening. FadeUpdate clears it once the screen is black,
    /// and Update sets it again when the fade-in ends, so the next clear starts with a fade-out.
    /// </summary>
    public bool isFadeOut;
    /// <summary>
    /// Alpha of the black Fade image, kept between 0 and 1 by FadeOut and FadeIn.
    /// </summary>
    private float FadeAlpha;

    [SerializeField]
    private SystemManager menuManager;

	[SerializeField]
	private Image MenuButton;

    [SerializeField]
    private BackGround bgFront;

    [SerializeField]
    private BackGround bgBack;

    //倒された時
    private float FaiuledTime;

    [SerializeField]
    private Continue continueWin;

    [SerializeField]
    private ComicManager comicManager;

    [SerializeField]
    private BattleTutorial bt_Tutorial;

    //ここでは現在は難易度を決められている
    //10階層までは　低
    //11～20　は　中
    //それ以上が　高
    private DIFFICULTY Difficulty;

    private enum DIFFICULTY
    {
        LOW,
        MIDDLE,
        HIGH,
    }
    #endregion
    #region Get,//Sets

    public int GetNumPotion()
    {
        return NumPotion;
    }

    public int countEnemy { get; set; }
	                		
	/// <summary>
	/// When value is more than the potions held, the count is left unchanged and
	/// DataManager.UserDataBreak is called instead. For example, holding 3 and spending 4 leaves
	/// the count at 3.
	/// </summary>
	public void SubBattlePotion(int value)
	{
        if (NumPotion - value < 0)
        {
            DataManager.Instance.UserDataBreak();
        }
        else
        {
            NumPotion -= value;
        }
	}
    #endregion


    /// <summary>
    /// Five enemy slots. The attack methods skip null entries, and single-target attacks always hit
    /// the lowest filled index.
    /// </summary>
    public TempMonster[] Enemy = new TempMonster[5];

    public bool isSkillActive;

    /// <summary>
    /// Returns 0 for LOW, 1 for MIDDLE and 2 for HIGH.
    /// </summary>
    public int GetDifficulty()
    {
        return (int)Difficulty;
    }


    /// <summary>
    /// Both master-data thresholds are inclusive. With StageLevel1 = 10 and StageLevel2 = 20, stage
    /// 10 is LOW, stages 11 and 20 are MIDDLE and stage 21 is HIGH. Called in Start and again in
    /// StageLevalUp after the stage number rises.
    /// </summary>
    private void ModeSetting()
    {
        if (stagecount <= DataManager.Instance.masterData.initStageData.StageLevel1)
        {
            Difficulty = DIFFICULTY.LOW;
        }
        else if (stagecount <= DataManager.Instance.masterData.initStageData.StageLevel2)
        {
            Difficulty = DIFFICULTY.MIDDLE;
        }
        else
        {
            Difficulty = DIFFICULTY.HIGH;
        }
    }
    //ゲーム開始時にやる事
    void Awake()
    {
        mode = BattleMode.START;
    }

    /// <summary>
    /// Startメソッドに置くと描画前に処理がされてしまったので
    /// リザルトシーンから戻ってこないとできない云々で色々だめだったので　あえて描画類の前に置いてます・・・
    /// </summary>
    void CheckTemporary()
    {
        // A saved mid-stage state takes priority over the stage chosen in the menu. Without one,
        // the battle begins at wave 0 of the selected stage, and that stage number is copied into
        // both battle info and the temporary record.
        if (DataManager.Instance.TemporaryInfo.Exists)
        {
            TemporaryStart();
        }
        else
        {
            stagecount = DataManager.Instance.clientData.battleInfo.SelectStage;
            DataManager.Instance.clientData.battleInfo.NumStage = stagecount;
            DataManager.Instance.TemporaryInfo.SelectStage = stagecount;
            wavecount = 0;
            NumPotion = DataManager.Instance.clientData.userInfo.Potion;
        }
    }

    //描画前にやること
    void Start()
    {
        //チュートレアルがオンになっていたらチュートレアルを開始する
        bt_Tutorial.CheckTutorial();

        //一時データチェックと使用
        CheckTemporary();

        // Restored data may place the battle mid-stage, but the encounter timer always starts from
        // zero.
        encountIntarval = 0;
        isEncount = false;

        //インターフェースに反映する文
        TreasureText.text = treasureCount.ToString("D2");
        //回復ポーション数
        HealPotionText.text = NumPotion.ToString();
        // Produces text such as STAGE 12 and 03/05, with the wave padded to two digits.
        StageCountText.text = "STAGE " + stagecount.ToString();
        WaveCountText.text = wavecount.ToString("D2") + "/05";
        // This plain formatting is replaced at the end of Start, when ManeyTextUpdate runs.
        ManeyText.text = string.Format("{0:#,0}", maney);

        //初期化
        isStageClear = true;
        isClearSelect = false;
        isFadeOut = true;
        isPushButton = false;
        FadeAlpha = 0.0f;

        mode = BattleMode.START;
        GiveExit.gameObject.SetActive(false);
        Exit.gameObject.SetActive(false);
        NoExit.gameObject.SetActive(false);


        // The intro logo is shown here and destroyed in BattleStart once 1.5 seconds have passed.
        StageStart.SetActive(true);
        StageStart.GetComponent<Animator>().SetTrigger("Start");
		//ステージスタート中はポーズボタンのみ使用できないようにする
		MenuButton.raycastTarget = false;

        //背景にステージ数を与え
        bgFront.SetStageNum(stagecount);
        bgBack.SetStageNum(stagecount);

        //音楽流す
        AudioManager.Instance.PlayBattleBgm(stagecount);

		//成仏状態ですとーん
        DataManager.Instance.clientData.battleInfo.AllDead = false;

        //コミックマネージャにSTAGE数を渡して開始演出が無いか調べる
        comicManager.Check(stagecount);

        //バフアイコンにスキルのデフォルトバフ時間を与える
        buffUI1.SetMaxValue(hero.GetBuffSkillTime(Buff_AtkUp));
        // Each icon's maximum is the skill's default duration, so a timer restored from temporary
        // data is displayed against the full length.
        buffUI2.SetMaxValue(hero.GetBuffSkillTime(Buff_GuadUp));
        buffUI3.SetMaxValue(hero.GetBuffSkillTime(Buff_AtkLaugeUp));
        buffUI4.SetMaxValue(spear.GetBuffSkillTime(Buff_NoDamage));

        //バフ状態を2重買い防止のために表示させるか伝える
        BuffShow();


        //一時的データの保存と読み込みチェックが終了後にセーブする
        TemporaryDataSave();
        // Difficulty is set only after stagecount is final, because CheckTemporary may have
        // replaced it.
        ModeSetting();
		ManeyTextUpdate ();
    }

	/// <summary>
	/// バフ状態をみて　アイコンを表示させる
	/// </summary>
    private void BuffShow()
    {
        // Runs after CheckTemporary, so a buff restored from temporary data shows its icon from
        // the first frame.
        if (isAtkBuff1)
            buffUI1.Show();
        else
            buffUI1.Hide();
        if (isDefBuff1)
            buffUI2.Show();
        else
            buffUI2.Hide();
        if (isAtkBuff2)
            buffUI3.Show();
        else
            buffUI3.Hide();
        if (isDefBuff2)
            buffUI4.Show();
        else
            buffUI4.Hide();
    }



    //毎フレームごとに処理
    void Update()
    {
        // Keeps growing in every mode; only BattleStart and GiveUp reset it.
        time += Time.deltaTime;

        //ポーション消費　デバッグ用
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            // Spends four potions per key press. With fewer than four held, the call takes the
            // UserDataBreak path in SubBattlePotion.
            SubBattlePotion(4);
        }

        switch (mode)
        {
            case BattleMode.START:
                BattleStart();
                break;
            case BattleMode.Battle:
                // isBattle returns false once the fifth wave is over. The menu is then hidden and
                // the pause button disabled while the clear choice is pending.
                if (!isBattle())
                {
                    menuManager.HideMenu();
                    MenuButton.raycastTarget = false;
                    mode = BattleMode.SELECT;
                }
                break;
            case BattleMode.SELECT:
                // isClearSelect is set by SetClearSelect; until then the mode stays SELECT.
                if (isClearSelect)
                {
                    mode = BattleMode.Fade;
                }
                // The money pickup text is hidden every frame in this mode, because isBattle no
                // longer counts it down.
                GetManeyText.GetComponent<Text>().enabled = false;
                break;
            case BattleMode.Fade:
                // FadeUpdate returns true only when the fade-in finishes. The stage change has
                // already happened at full black, so here the party just starts walking and
                // isFadeOut is rearmed for the next clear.
                if (FadeUpdate())
                {
                    PlayersWalk();
                    mode = BattleMode.Battle;
                    isFadeOut = true;
                }
                break;
            case BattleMode.FAILED:
                FailedUpdate();
                break;
            case BattleMode.CONTINUE:
                ContinueUpdate();
                break;
        }

        // Refreshed every frame, so potion changes made in any mode show at once.
        HealPotionText.text = NumPotion.ToString();
    }

    /// <summary>
    /// コンテニュー画面の処理
    /// </summary>
    public void ContinueSet()
    {
        continueWin.Show();
    }
    /// <summary>
    /// コンテニュー中は時間を止める
    /// </summary>
    private void ContinueUpdate()
    {
        // Time.timeScale stays 0 while the mode is CONTINUE; ChangeScene restores it from SpeedUp.
        Time.timeScale = 0;
    }
    /// <summary>
    /// 落ち込むアニメの処理
    /// </summary>
    private void FailedUpdate()
    {
        // Runs every frame in FAILED, so the BGM stop, the animation trigger and the half-dark
        // overlay repeat each frame. FaiuledTime grows by 0.1 per frame rather than per second, so
        // the give-up button appears after about 46 frames at any frame rate.
        AudioManager.Instance.StopBGM();
        FaiuledTime += 0.1f;

        failured.SetActive(true);
        failured.GetComponent<Animator>().SetTrigger("failured");

        Fade.color = new Color(0,0,0,0.5f);

        if (FaiuledTime > 4.5f)
        {
            ShowGiveUpExit();
        }
    }
    /// <summary>
    /// 戦闘開始演出の後に戦闘を始める
    /// </summary>
    public void BattleStart()
    {
        // BuffCheck also runs during the intro, so restored buff timers keep counting down while
        // the logo plays.
        BuffCheck();
        // After 1.5 seconds the order is: attack animation, then walk, then mode Battle with
        // isStageClear false, so that isBattle can detect the next clear.
        if (time > 1.5f)
        {
            SpeedUp.Instance.SpeedSet();
            //ポーズボタンを戦闘できるように
            MenuButton.raycastTarget = true;
            //移動→攻撃
            PlayersBattle();
            PlayersWalk();

            time = 0;
            isStageClear = false;
            mode = BattleMode.Battle;
            //StageStartロゴを削除
            Destroy(StageStart);
        }
    }

	/// <summary>
	/// 攻撃アニメーション
	/// </summary>
    private void PlayersBattle()
    {
		// Called once when the battle starts, and again in ChangeStage after the stage advances.
		Charctor[HERO].GetComponent<BaseCharactor> ().Battle ();
		Charctor[SWORD].GetComponent<BaseCharactor> ().Battle ();
		Charctor[SPEAR].GetComponent<BaseCharactor> ().Battle ();
		Charctor[WITCH].GetComponent<BaseCharactor> ().Battle ();
    }

	/// <summary>
	/// アイドル(特定の位置で止まる 中途半端に止まる)アニメーション
	/// </summary>
    private void PlayersWait()
    {
		Charctor[HERO].GetComponent<BaseCharactor> ().Wait ();
		Charctor[SWORD].GetComponent<BaseCharactor> ().Wait ();
		Charctor[SPEAR].GetComponent<BaseCharactor> ().Wait ();
		Charctor[WITCH].GetComponent<BaseCharactor> ().Wait ();
    }

	/// <summary>
	/// 移動する
	/// </summary>
    public void PlayersWalk()
    {
		Charctor[HERO].GetComponent<BaseCharactor> ().Walk ();
		Charctor[SWORD].GetComponent<BaseCharactor> ().Walk ();
		Charctor[SPEAR].GetComponent<BaseCharactor> ().Walk ();
		Charctor[WITCH].GetComponent<BaseCharactor> ().Walk ();
    }


    /// <summary>
    /// 初期位置に戻る
    /// </summary>
    private void PlayerReturn()
    {
		// Called from FadeOut while the screen is fully dark, so the jump back to the starting
		// positions is hidden.
		Charctor[HERO].GetComponent<BaseCharactor> ().ReturnInitPos();
        Charctor[SWORD].GetComponent<BaseCharactor>().ReturnInitPos();
        Charctor[SPEAR].GetComponent<BaseCharactor>().ReturnInitPos();
        Charctor[WITCH].GetComponent<BaseCharactor>().ReturnInitPos();
    }

    //戦闘中か
    private bool isBattle()
    {

        // Between waves (isEncount false), the encounter timer and the backgrounds advance. Once
        // wavecount reaches 5, the first call shows the clear UI, and every later call returns
        // false at once because isStageClear is already true.
        if (!isEncount)
        {
            //全ウェーブ終了
            if (wavecount >= 5)
            {
                //既に戦闘終了しているかの判定
                if (isStageClear)
                {
                    return false;
                }
                else
                {
                    //チュートリアルチェック
                    if (PlayerPrefs.GetInt("Tutorial",0) == 1)
                    {
                        bt_Tutorial.IsBattleEnd();
                    }
					// Blocks input to the battle button canvas and enables the Exit and NoExit
					// choices; ChangeStage undoes all of these steps.
					ButtonCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
                    isStageClear = true;
                    Exit.interactable = true;
                    Exit.GetComponent<Image>().raycastTarget = true;
                    NoExit.interactable = true;
                    NoExit.GetComponent<Image>().raycastTarget = true;
                    Exit.gameObject.SetActive(true);
                    NoExit.gameObject.SetActive(true);

                    AudioManager.Instance.StopBGM();
                    AudioManager.Instance.PlaySE(SEIndex.STAGECLEAR);

                    clear.SetActive(true);
                    clear.GetComponent<Animator>().SetTrigger("clear");

                    PlayersWait();

                    return false;
                }

            }
            else
            {
                // After more than 4 seconds without an encounter, the wave number rises and
                // isEncount is set; at 60 frames per second this takes about 240 frames. While the
                // timer is counting, both backgrounds scroll.
                encountIntarval += Time.deltaTime;
                if (encountIntarval > 4f)
                {
                    WaveCountCheck();
                    isEncount = true;
                }
                else
                {
                    //両背景の更新を呼び出す
                    bgFront.BgUpdate();
                    bgBack.BgUpdate();
                }
            }

        }

        //バフの状態を確認
        BuffCheck();


        /// お金を入手した事の表示
        /// 表示時間が切れたら非表示にする
        if (GetManeyText.enabled)
        {
            // This class only counts the interval down. Once it drops below zero, the pickup text
            // is hidden.
            maneyTextIntarval = maneyTextIntarval - Time.deltaTime;
            if (0 > maneyTextIntarval)
            {
                GetManeyText.GetComponent<Text>().enabled = false;
            }
        }


        // Returns true both during waves and between them; only the clear branch returns false.
        return true;
    }

    /// <summary>
    /// パネルを隠す
    /// </summary>
    public void SkillPanelOff()
    {
        SkillButtonsPanel.SetActive(false);
    }

    /// <summary>
    /// パネルを表示
    /// </summary>
    public void SkillPanelOn()
    {
        SkillButtonsPanel.SetActive(true);
    }

    //スキルタイムが有効な間はアイコンを表示させ減らす
    //時間切れならバフ状態終了
    private void BuffCheck()
    {
        // The icons receive the remaining time before this frame's decrement, so they lag the
        // timers by one frame.
        buffUI1.SetValue(atkbuffTime1);
        buffUI2.SetValue(DefbuffTime1);
        buffUI3.SetValue(atkbuffTime2);
        buffUI4.SetValue(DefbuffTime2);

        float delta = Time.deltaTime;
        if (isAtkBuff1)
        {

            // A buff ends when the next decrement would go negative. With 0.01 seconds left and a
            // 0.016-second frame, the flag, power and time are zeroed and the icon hidden, instead
            // of the timer reaching -0.006.
            if (atkbuffTime1 - delta < 0)
            {
                isAtkBuff1 = false;
                atkBuffPower1 = 0;
                atkbuffTime1 = 0;
                buffUI1.Hide();
            }
            else
            {
                Debug.Log(delta);
                atkbuffTime1 -= delta;

            }
        }

        if (isAtkBuff2)
        {
            if (atkbuffTime2 - delta < 0)
            {
                isAtkBuff2 = false;
                atkBuffPower2 = 0;
                atkbuffTime2 = 0;
                buffUI3.Hide();
            }
            else
            {
                atkbuffTime2 -= delta;

            }
        }
        if (isDefBuff1)
        {

            if (DefbuffTime1 - delta < 0)
            {
                isDefBuff1 = false;
                defBuffPower1 = 0;
                DefbuffTime1 = 0;
                buffUI2.Hide();
            }
            else
            {
                DefbuffTime1 -= delta;

            }
        }

        if (isDefBuff2)
        {
            if (DefbuffTime2 - delta < 0)
            {
                isDefBuff2 = false;
                defBuffPower2 = 0;
                DefbuffTime2 = 0;
                buffUI4.Hide();
            }
            else
            {
                DefbuffTime2 -= delta;
            }
        }

    }

    /// <summary>
    /// 次のステージへ進む
    /// </summary>
    private void StageLevalUp()
    {
        // The new stage's BGM starts and the clear animation is reset before the difficulty is
        // recomputed.
        stagecount++;
        AudioManager.Instance.PlayBattleBgm(stagecount);

        clear.GetComponent<Animator>().SetTrigger("null");
        clear.SetActive(false);

        ModeSetting();
        //ステージ数の下一桁が1か6か0の時は背景を変更する
        if (stagecount%10 == 1 || stagecount % 10 == 6 || stagecount % 10 == 0)
        {
            // Backgrounds change only at stages whose last digit is 1, 6 or 0, such as 11, 16 and
            // 20; other stages keep the current background.
            bgFront.SetStageNum(stagecount);
            bgBack.SetStageNum(stagecount);
        }

        DataManager.Instance.clientData.battleInfo.NumStage = stagecount;
        StageCountText.text = "STAGE " + stagecount.ToString();
        wavecount = 0;
        // wavecount is 0 here, so the text reads 00/05.
        WaveCountText.text = "0" + wavecount.ToString() + "/05";
    }


    /// <summary>
    /// オーバーフローしないようにする
    /// WaveCountを追加する　所持金等発生前に呼び出す
    /// </summary>
    private void WaveCountCheck()
    {
        // Caps the wave at 5. Below that cap the display pads with a leading 0, so wave 3 shows
        // 03/05.
        if (wavecount + 1 > 5)
        {
            wavecount = 5;
            WaveCountText.text = wavecount.ToString() + "/05";
        }
        else
        {
            wavecount++;
            WaveCountText.text = "0" + wavecount.ToString() + "/05";
        }

    }
	/// <summary>
	/// 宝箱の数を加算 表示を更新
	/// </summary>
    public void TreasureAdd()
    {
        // The current stage number is passed to the temporary record's DropSet for each box
        // collected.
        treasureCount++;
        DataManager.Instance.TemporaryInfo.getItemsData.DropSet(stagecount);
        TreasureText.text = treasureCount.ToString("D2");
    }

    private void ManeyUpdate(int value)
    {

    }

	/// <summary>
	/// 所持金の加算　宝箱や　金を排出する敵を倒した際に呼ばれる
	/// </summary>
    public void ManeyAdd(double value)
    {
		// Money is kept as a double and can carry fractions; the display rounds it up.
		maney += value;        
        ManeyTextUpdate();
    }

	/// <summary>
	/// 所持金の表示更新
	/// </summary>
	public void ManeyTextUpdate()
	{
        // The amount is rounded up before formatting, so 12.1 is passed as 13.
        ManeyText.text = DataManager.Instance.clientData.doubleToDungeonString(Math.Ceiling(maney));

        int length = ManeyText.text.Length;
        if(MaxManeyLength < length)
        {
            MaxManeyLength = length;
        }
        Vector3 iconPos = maneyIcon.transform.localPosition;

        // The icon's x is recomputed from 250 each time, moving 17.5 left per character of the
        // longest text so far: 5 characters place it at 250 - 87.5 = 162.5. With an empty text the
        // loop never runs and the icon is not moved.
        iconPos.x = 250f;
        for(int i = 0; i < MaxManeyLength; ++i)
        {
            iconPos.x = iconPos.x-17.5f;
            maneyIcon.transform.localPosition = iconPos;

        }

	}


	/// <summary>
	/// 所持金の減算　未使用
	/// </summary>
	private void ManeySub(double value)
	{
		maney -= value;

	}

    /// <summary>
    /// フェードの処理
    /// </summary>
    private bool FadeUpdate()
    {
        // While fading out, this returns false even on the frame the screen turns fully black.
        // That frame switches to fade-in and calls ChangeStage, so the stage advances exactly
        // once, hidden behind black.
        if (isFadeOut)
        {
            if (FadeOut())
            {
                isFadeOut = false;      //フェードインの処理に変更
                ChangeStage();
            }
        }
        else
        {
            return FadeIn();
        }
        return false;

    }
    /// <summary>
    /// 暗くする
    /// </summary>
    private bool FadeOut()
    {
        // Alpha rises 0.05 per frame and reaches 1 after about 20 frames. The following frame
        // takes the else branch, collects leftover money, resets the party and reports completion.
        if (FadeAlpha < 1.0d)
        {
            FadeAlpha += 0.05f;
        }
        else
        {
            RemnantManey();
            PlayerReturn();
            FadeAlpha = 1f;
            Fade.color = new Color(0,0,0,FadeAlpha);
            return true;
        }
        Fade.color = new Color(0, 0, 0, FadeAlpha);
        return false;
    }

    /// <summary>
    /// 暗転状態から明るくする
    /// </summary>
    bool FadeIn()
    {
        // Alpha falls 0.025 per frame, so brightening takes about 40 frames, twice as long as
        // darkening.
        if (FadeAlpha > 0.0f)
        {
            FadeAlpha -= 0.025f;
        }
        else
        {
            FadeAlpha = 0.0f;
            Fade.color = new Color(0,0,0,FadeAlpha);
            return true;
        }
        Fade.color = new Color(0, 0, 0, FadeAlpha);
        return false;

    }

    public void SetClearSelect()
    {
        isClearSelect = true;
    }

    /// <summary>
    /// 残りの所持金を回収する処理
    /// </summary>
    private void RemnantManey()
    {
        // Every dropManey object in the scene is credited and returned to the pool, so money still
        // lying on the field is kept at a stage change or when leaving the battle.
        var remnants = FindObjectsOfType<dropManey>();
        foreach (var remnant in remnants)
        {
            ManeyAdd(remnant.maney);
            ObjectPoolManager.Instance.Destroy(remnant.gameObject);
        }
    }

    /// <summary>
    /// リザルト画面に切り替える
    /// </summary>
    public void ChangeScene()
    {
        // timeScale is restored from SpeedUp first, because CONTINUE mode sets it to 0.
        Time.timeScale = SpeedUp.Instance.GetSpeed();
        //リザルトに現在のステージ情報を渡す
        DataManager.Instance.clientData.battleInfo.NumStage = stagecount;
        //現在の所持金を取ってくる
        RemnantManey();

        print("計算前のお金");
        print(maney);

        var result = maney;

        //仏状態なら持ち金を半分に
        if (DataManager.Instance.clientData.battleInfo.AllDead)
        {
            // When the party is flagged AllDead, half the money is kept and the result rounded up:
            // 1001 becomes 500.5 and then 501.
            result = maney / 2;
        }

        result = Math.Ceiling(result);

        print("計算後のお金");
        print(result);
        //持ち金をクライアントに返す
        DataManager.Instance.clientData.battleInfo.BattleManey = result;
        //リザルト画面に手に入れた宝箱の数を渡す
        DataManager.Instance.clientData.battleInfo.NumTreasure = treasureCount;
        //残りのポーション数
        DataManager.Instance.clientData.userInfo.Potion = NumPotion;
        // The temporary record is deleted on leaving; the values above reach the result scene
        // through battle info and user info.
        DataManager.Instance.TemporaryDelete();
        if (!bt_Tutorial.GetEnd())
        {
            bt_Tutorial.SetEnd(true);
        }
        AudioManager.Instance.StopBGM();
        AudioManager.Instance.StopSE();
        SceneLoader.Instance.SetLoadScene("Result");
    }

    /// <summary>
    /// プレイヤーを初期位置に戻しエネミーを登場させる
    /// </summary>
    private void ChangeStage()
    {
        // Runs once at full black: clears both clear flags, hides and disables Exit and NoExit,
        // reopens the button canvas, then advances the stage. Temporary data is saved after
        // StageLevalUp, so the record holds the new stage at wave 0.
        isStageClear = false;
        isClearSelect = false;
        Exit.gameObject.SetActive(false);
        Exit.GetComponent<Image>().raycastTarget = false;
        NoExit.gameObject.SetActive(false);
        NoExit.GetComponent<Image>().raycastTarget = false;
		ButtonCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        StageLevalUp();          //次のステージへ進める
        PlayersBattle();//アニメーション更新


        MenuButton.raycastTarget = true;



        comicManager.Check(stagecount);

        TemporaryDataSave();

        // Assets that are no longer referenced are released between stages.
        Resources.UnloadUnusedAssets();

    }

    /// <summary>
    /// ギブアップの選択
    /// 倒された時の処理に切り替える
    /// </summary>
    public void GiveUp()
    {
        // After this, FailedUpdate runs each frame until the give-up exit appears.
        time = 0;
        mode = BattleMode.FAILED;
    }
    private void ShowGiveUpExit()
    {
        GiveExit.gameObject.SetActive(true);
        GiveExit.interactable = true;
    }
    /// <summary>
    /// アクティブにする
    /// </summary>
    /// <param name="obj"></param>
    public void SetActiveWindow(GameObject obj)
    {
        obj.SetActive(true);
    }

    /// <summary>
    /// ウェーブが終わっていなければ一時データを保存する
    /// </summary>
    public void TemporaryDataSave()
    {
        // Skipped at wave 5, which leaves any previously saved record as it was.
        if (wavecount == 5) return;
        TemporaryDataSet();
        DataManager.Instance.TemporarySave();
    }

    /// <summary>
    /// 一時データの基礎情報を登録する
    /// </summary>
    private void TemporaryDataSet()
    {
        // Stage and wave are stored as they stand, so a save made from ChangeStage records the new
        // stage at wave 0.
        DataManager.Instance.TemporaryInfo.stage.Index = stagecount;
        DataManager.Instance.TemporaryInfo.stage.Wave = wavecount;

        DataManager.Instance.TemporaryInfo.getItemsData.Potion = NumPotion;
        // Ruby is copied from user info so that TemporaryStart can restore the same amount.
        DataManager.Instance.TemporaryInfo.getItemsData.Ruby = DataManager.Instance.clientData.userInfo.Ruby;
        DataManager.Instance.TemporaryInfo.getItemsData.Maney = maney;

        DataManager.Instance.TemporaryInfo.getStatus(HERO).HP = hero.HP;
        DataManager.Instance.TemporaryInfo.getStatus(SWORD).HP = sword.HP;
        DataManager.Instance.TemporaryInfo.getStatus(SPEAR).HP = spear.HP;
        DataManager.Instance.TemporaryInfo.getStatus(WITCH).HP = witch.HP;

        DataManager.Instance.TemporaryInfo.getStatus(HERO).MP = hero.MP;
        DataManager.Instance.TemporaryInfo.getStatus(SWORD).MP = sword.MP;
        DataManager.Instance.TemporaryInfo.getStatus(SPEAR).MP = spear.MP;
        DataManager.Instance.TemporaryInfo.getStatus(WITCH).MP = witch.MP;

        // The buff records are keyed by the party slot constants, but each one holds a single
        // buff: the HERO slot stores attack 1, SWORD defense 1, SPEAR attack 2 and WITCH defense
        // 2.
        DataManager.Instance.TemporaryInfo.getBuffData(HERO).Active = isAtkBuff1;
        DataManager.Instance.TemporaryInfo.getBuffData(SWORD).Active = isDefBuff1;
        DataManager.Instance.TemporaryInfo.getBuffData(SPEAR).Active = isAtkBuff2;
        DataManager.Instance.TemporaryInfo.getBuffData(WITCH).Active = isDefBuff2;

        DataManager.Instance.TemporaryInfo.getBuffData(HERO).Time = atkbuffTime1;
        DataManager.Instance.TemporaryInfo.getBuffData(SWORD).Time = DefbuffTime1;
        DataManager.Instance.TemporaryInfo.getBuffData(SPEAR).Time = atkbuffTime2;
        DataManager.Instance.TemporaryInfo.getBuffData(WITCH).Time = DefbuffTime2;

    }
    private void TemporaryStart()
    {
        // Reads back what TemporaryDataSet writes, using the same slot mapping, and also reads the
        // treasure count from the item record.
        Debug.Log("一時データがあったので値を代入する");
        stagecount = DataManager.Instance.TemporaryInfo.stage.Index;
        wavecount = DataManager.Instance.TemporaryInfo.stage.Wave;

        maney = DataManager.Instance.TemporaryInfo.getItemsData.Maney;
        treasureCount = DataManager.Instance.TemporaryInfo.getItemsData.Treasure;

        DataManager.Instance.clientData.userInfo.SubRuby(DataManager.Instance.clientData.userInfo.Ruby);

        NumPotion = DataManager.Instance.TemporaryInfo.getItemsData.Potion;

        DataManager.Instance.clientData.userInfo.AddRuby(DataManager.Instance.TemporaryInfo.getItemsData.Ruby);

        hero.HP = DataManager.Instance.TemporaryInfo.getStatus(HERO).HP;
        sword.HP = DataManager.Instance.TemporaryInfo.getStatus(SWORD).HP;
        spear.HP = DataManager.Instance.TemporaryInfo.getStatus(SPEAR).HP;
        witch.HP = DataManager.Instance.TemporaryInfo.getStatus(WITCH).HP;


        hero.MP = DataManager.Instance.TemporaryInfo.getStatus(HERO).MP;
        sword.MP = DataManager.Instance.TemporaryInfo.getStatus(SWORD).MP;
        spear.MP = DataManager.Instance.TemporaryInfo.getStatus(SPEAR).MP;
        witch.MP = DataManager.Instance.TemporaryInfo.getStatus(WITCH).MP;

        isAtkBuff1 = DataManager.Instance.TemporaryInfo.getBuffData(HERO).Active;
        isDefBuff1 = DataManager.Instance.TemporaryInfo.getBuffData(SWORD).Active;
        isAtkBuff2 = DataManager.Instance.TemporaryInfo.getBuffData(SPEAR).Active;
        isDefBuff2 = DataManager.Instance.TemporaryInfo.getBuffData(WITCH).Active;

        atkbuffTime1 = DataManager.Instance.TemporaryInfo.getBuffData(HERO).Time;
        DefbuffTime1 = DataManager.Instance.TemporaryInfo.getBuffData(SWORD).Time;
        atkbuffTime2 = DataManager.Instance.TemporaryInfo.getBuffData(SPEAR).Time;
        DefbuffTime2 = DataManager.Instance.TemporaryInfo.getBuffData(WITCH).Time;


    }
    #region 攻撃
	/// <summary>
	/// 敵の攻撃
	/// </summary>
	/// <param name="value">Value.</param>
    public void EnemyToPlayerAttack(double value)
    {
        
        // Damage goes to the first living member in the order spear, sword, hero, witch. The witch
        // is hit whenever the other three are down, even if she is already down too. If she is not
        // alive after the hit, flying magic and skill objects are destroyed, the menu is hidden
        // and the continue window is shown.
        if(Charctor[SPEAR].GetComponent<BaseCharactor>().IsAlive())
        {
			Charctor[SPEAR].GetComponent<BaseCharactor>().Damage(value);
        }
        else if (Charctor[SWORD].GetComponent<BaseCharactor>().IsAlive())
        {
            Charctor[SWORD].GetComponent<BaseCharactor>().Damage(value);
        }
        else if (Charctor[HERO].GetComponent<BaseCharactor>().IsAlive())
        {
            Charctor[HERO].GetComponent<BaseCharactor>().Damage(value);
        }
        else
        {
            Charctor[WITCH].GetComponent<BaseCharactor>().Damage(value);
            //全員倒れた場合
            if(!Charctor[WITCH].GetComponent<BaseCharactor>().IsAlive())
            {
                MagicDestroy();
                SkillDestroy();
                menuManager.HideMenu();
                continueWin.Show();
            }
        }
    }

    /// <summary>
    /// スキルを壊す
    /// </summary>
    private void SkillDestroy()
    {
        // Removes every active object tagged skill.
        var skills = GameObject.FindGameObjectsWithTag("skill");
        foreach (var skill in skills)
        {
            Debug.Log(skill.name);
            Destroy(skill);
        }
    }

    /// <summary>
    /// ベクトルで進行してくるものを壊す
    /// </summary>
    private void MagicDestroy()
    {
        var magics = GameObject.FindGameObjectsWithTag("magic");
        foreach (var magic in magics)
        {
            Debug.Log(magic.name);
            Destroy(magic);
        }
    }

	/// <summary>
	/// プレイヤーの攻撃
	/// </summary>
	/// <param name="value">Value.</param>
    public void PlayerToEnemyAttack(double value)
    {
        // Only the first non-null entry of Enemy is damaged; when every slot is null, nothing
        // happens.
        foreach (var target in Enemy)
        {
            if (target == null) continue;
            target.Damage(value);
            break;
        }
    }
    public void PlayerToEnemyAttack(double value, Collider2D c)
    {
        foreach (var target in Enemy)
        {
            if (target == null) continue;
            // The collider's object is destroyed only when a target exists, so a hit with no enemy
            // present leaves it in place.
            Destroy(c.gameObject);
            target.Damage(value);
            break;
        }
    }

	/// <summary>
	/// 敵全体の攻撃
	/// </summary>
	/// <param name="value">Value.</param>
    public void PlayerToEnemyALLAttack(double value)
    {
        // Unlike the single-target versions, this damages every non-null slot.
        foreach (var target in Enemy)
        {
            if (target != null)
            {
                target.Damage(value);
            }
        }
    }
    #endregion

    public bool WitchAlive()
    {
        return Charctor[WITCH].GetComponent<BaseCharactor>().IsAlive();
    }
}
