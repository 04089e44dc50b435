/*
 * Runs the town screen: it starts with every town window closed, opens one window at a time
 * through button handlers guarded by the shared isWindow flag, and lets the player pick a stage on
 * digit columns before loading the battle scene. The stage picker is filled by InitSelect, which
 * splits the highest reached stage into per-column digits, laid out by ShowSelectNumber, and read
 * back every frame by NowSelectStage, which also enables or greys out the sortie button. Update
 * also polls for presents at a growing interval and refreshes the potion and money labels,
 * shifting the money icon left as the money text grows.
 */
using UnityEngine;
using UnityEngine.UI;

public class TownSystemManager : MonoBehaviour {
    [SerializeField] private Image basePanel;
    [SerializeField] private TownWindow StageSelectWin;
    [SerializeField] private TownWindow SortieWin;
    [SerializeField] private GameObject PartyWin;
    [SerializeField] private TownShop ShopWin;
    [SerializeField] private GameObject MenuWin;
    [SerializeField] private GameObject Navi;
    [SerializeField] private Text NaviText;
    [SerializeField] private Text potioncText;
    [SerializeField] private GameObject ManeyIcon;
    [SerializeField] private Text maneyText;
    /// <summary>
    /// Cached in Start from the user info; used as the upper bound for a valid selection and as the
    /// digit count for the picker columns.
    /// </summary>
    private int maxStage;
    /// <summary>
    /// Overwritten by NowSelectStage every frame; TownToBattle hands the final value to the battle
    /// info.
    /// </summary>
    private int selectStage = 123;

    [SerializeField] private SelectStageNubers selectNumber;
    [SerializeField] private Image SortieImage;//ボタン
    [SerializeField] private Text MaxStageText;
    [SerializeField] private Text SortieText;

    /// <summary>
    /// Cap on the present polling multiplier: 6 × 10 seconds gives at most 60 seconds between
    /// polls.
    /// </summary>
    readonly int MaxTimeBuffer = 6;

    /// <summary>
    /// Set when the sortie, shop or party window opens; the open handlers return early while it is
    /// true, and present polling pauses.
    /// </summary>
    public bool isWindow;
    [SerializeField] private CanvasGroup partyPowerUp;
    private float presentTime;
    /// <summary>
    /// Multiplier, in tens of seconds, for the wait before the next present poll.
    /// </summary>
    private int presentTimebuffer = 1;

    private AdvManager advManager;

    [SerializeField] private TownTutorial t_Tutorial;
    [SerializeField] private PartyTutorial p_Tutorial;

    /// <summary>
    /// Every window and the Navi are deactivated and the dim panel is made transparent, so the town
    /// starts with nothing open.
    /// </summary>
    void Awake()
    {
        StageSelectWin.gameObject.SetActive(false);
        SortieWin.gameObject.SetActive(false);
        PartyWin.SetActive(false);
        ShopWin.gameObject.SetActive(false);
        MenuWin.SetActive(false);
        Navi.SetActive(false);
        HideBasePanel();
        advManager = FindObjectOfType<AdvManager>();
    }

    /// <summary>
    /// Dims the town at a third of full opacity and takes raycasts, so taps cannot reach the town
    /// buttons behind an open window.
    /// </summary>
    void ShowBasePanel()
    {
        Color c = basePanel.color;
        c.a = 0.333f;
        basePanel.color = c;
        basePanel.raycastTarget = true;
    }

    /// <summary>
    /// Fully transparent with raycastTarget off, so the panel no longer swallows clicks.
    /// </summary>
    void HideBasePanel()
    {
        Color c = basePanel.color;
        c.a = 0;
        basePanel.color = c;
        basePanel.raycastTarget = false;
    }

    /// <summary>
    /// Handlers that take a button GameObject act only while its BaseButton reports Push. This one
    /// opens stage select with the confirm window active but hidden, and resets the digits to the
    /// max stage before the columns are laid out.
    /// </summary>
    public void AcitveSortieWindow(GameObject button)
    {
        if (button.GetComponent<BaseButton>().Push)
        {
            if (isWindow)
            {
                return;
            }
            StageSelectWin.gameObject.SetActive(true);
            SortieWin.gameObject.SetActive(true);
            // The navigation hint shows only when the stored tutorial progress equals DAY_2_END.
            if (PlayerPrefs.GetInt("Tutorial") == (int)Tutorial.Name.DAY_2_END)
            {
                Navi.SetActive(true);
                NaviText.text = "ステージを選んでね♪";
            }
            StageSelectWin.ShowWindow();
            SortieWin.HideWindow();
            InitSelect();
            ShowSelectNumber();
            ShowBasePanel();
            isWindow = true;
        }
    }

    /// <summary>
    /// Clearing isWindow lets other windows open again and resumes present polling.
    /// </summary>
    public void NonAcitveSortieWindow(GameObject button)
    {
        if (button.GetComponent<BaseButton>().Push)
        {
            Singleton<AudioManager>.Instance.PlaySE(SEIndex.CANCEL);
            Navi.SetActive(false);
            StageSelectWin.gameObject.SetActive(false);
            SortieWin.gameObject.SetActive(false);
            HideBasePanel();
            advManager.AddCount();
            isWindow = false;
        }
    }

    /// <summary>
    /// Reaching this needs the sortie image, which NowSelectStage stops receiving raycasts whenever
    /// the selection is 0 or above maxStage.
    /// </summary>
    public void SelectSortie(GameObject button)
    {
        if (button.GetComponent<BaseButton>().Push)
        {
            NaviText.text = "準備はいい？";
            SortieWin.ShowWindow();
            StageSelectWin.HideWindow();
        }
    }

    public void CancelSortie(GameObject button)
    {
        if (button.GetComponent<BaseButton>().Push)
        {
            SortieWin.HideWindow();
            StageSelectWin.ShowWindow();
            NaviText.text = "ステージ選んでね";
        }

    }

    public void BattleStart(GameObject button)
    {
        if (button.GetComponent<BaseButton>().Push)
        {
            TownToBattle();
        }
    }

    public void ActiceShopWindow(GameObject button)
    {
        if (button.GetComponent<BaseButton>().Push)
        {
            if (isWindow)
            {
                return;
            }
            ShopWin.InitWindow();
            isWindow = true;
        }
    }

    public void ActivePartyWindow(GameObject button)
    {
        if (button.GetComponent<BaseButton>().Push)
        {
            if (isWindow)
            {
                return;
            }
            // NonActivePartyWindow is the matching close that clears isWindow again.
            PartyWin.GetComponent<PartyWindowManager>().Init();
            isWindow = true;
        }
    }

    public void NonActivePartyWindow(GameObject button)
    {
        if (button.GetComponent<BaseButton>().Push)
        {
            PartyWin.GetComponent<PartyWindowManager>().Close();
            isWindow = false;
        }
    }

    /// <summary>
    /// The scene to load is set first, then the chosen stage is stored in battleInfo.SelectStage
    /// for the battle scene to read.
    /// </summary>
    void TownToBattle()
    {
        Singleton<SceneLoader>.Instance.SetLoadScene("Battle");
        Singleton<DataManager>.Instance.clientData.battleInfo.SelectStage = selectStage;
    }

    public void AcitveWin(GameObject obj)
    {
        obj.SetActive(true);
    }

    public void NoAcitveWin(GameObject obj)
    {
        obj.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

        // Both tutorials are checked before the music and labels are set up.
        t_Tutorial.CheckTutorial();
        p_Tutorial.CheckTutorial();

        Singleton<AudioManager>.Instance.PlayBGM(BGMIndex.BASE);
        // Must be set before InitSelect, which writes this cached value into MaxStageText.
        maxStage = Singleton<DataManager>.Instance.clientData.userInfo.MaxStage;
        InitSelect();
        potioncText.text = Singleton<DataManager>.Instance.clientData.userInfo.Potion.ToString();

        string cash = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(Singleton<DataManager>.Instance.clientData.userInfo.Maney);

        maneyText.text = cash;
        // The icon sits left of the money text: it starts at x 243 and moves 21.5 left per
        // character, so a 4-character string puts it at 157.
        int vCashKetasu = cash.Length;
        Vector3 pos = ManeyIcon.transform.localPosition;
        pos.x = 243;
        for (int i = 0; i < vCashKetasu; i++)
        {
            pos.x -= 21.5f;
            ManeyIcon.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Splits MaxStage into decimal digits, lowest first: 1234 gives the columns 4, 3, 2, 1, 0, 0.
    /// With only six columns, digits past the hundred-thousands are dropped. NowSelectStage then
    /// recomputes the selection, so the picker starts at the max stage.
    /// </summary>
    public void InitSelect()
    {
        int maxCnt = Singleton<DataManager>.Instance.clientData.userInfo.MaxStage;
        selectNumber.OneCol.SetCount(maxCnt % 10);
        maxCnt /= 10;
        selectNumber.TwoCol.SetCount(maxCnt % 10);
        maxCnt /= 10;
        selectNumber.TreeCol.SetCount(maxCnt % 10);
        maxCnt /= 10;
        selectNumber.FourCol.SetCount(maxCnt % 10);
        maxCnt /= 10;
        selectNumber.FiveCol.SetCount(maxCnt % 10);
        maxCnt /= 10;
        selectNumber.SixCol.SetCount(maxCnt % 10);
        maxCnt /= 10;

        // Uses the cached maxStage, not the value read at the top of this method.
        MaxStageText.text = maxStage.ToString();
        NowSelectStage();
    }

    /// <summary>
    /// Hides all six columns so ShowSelectNumber can show only the ones the digit count needs.
    /// </summary>
    void StageNumbersInit()
    {
        selectNumber.OneCol.gameObject.SetActive(false);
        selectNumber.TwoCol.gameObject.SetActive(false);
        selectNumber.TreeCol.gameObject.SetActive(false);
        selectNumber.FourCol.gameObject.SetActive(false);
        selectNumber.FiveCol.gameObject.SetActive(false);
        selectNumber.SixCol.gameObject.SetActive(false);
    }

    public void HideSortieNavi()
    {
        Navi.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            Singleton<HttpManager>.Instance.noahPresent.Show(234);
        }

        presentTime += Time.deltaTime;
        // The threshold is presentTimebuffer × 10 seconds: the first poll comes after 10 seconds,
        // then 20, 30 and so on, capped at 60. Time keeps adding up while a window is open, so an
        // overdue poll fires on the first frame after it closes.
        if (presentTimebuffer * 10 < presentTime && isWindow == false)
        {
            Singleton<HttpManager>.Instance.GetPresent();
            if (presentTimebuffer >= MaxTimeBuffer)
            {
                presentTimebuffer = MaxTimeBuffer;
            }
            else
            {
                presentTimebuffer++;
            }
            presentTime = 0;
        }

        // Recomputed every frame so the sortie button and text follow column changes without
        // separate callbacks.
        NowSelectStage();
        potioncText.text = Singleton<DataManager>.Instance.clientData.userInfo.Potion.ToString();

        maneyText.text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(Singleton<DataManager>.Instance.clientData.userInfo.Maney);
        // Same icon placement as Start, repeated every frame because the money string can change
        // length.
        int vCashKetasu = maneyText.text.Length;
        Vector3 pos = ManeyIcon.transform.localPosition;
        pos.x = 243;
        for (int i = 0; i < vCashKetasu; i++)
        {
            pos.x -= 21.5f;
            ManeyIcon.transform.localPosition = pos;
        }
    }

    public void NowSelectStage()
    {
        // Rebuilds the number with OneCol as ones, TwoCol as tens, up to SixCol as
        // hundred-thousands; columns reading 5, 2, 0, 0, 0, 0 give 25.
        selectStage = selectNumber.OneCol.GetCount() + selectNumber.TwoCol.GetCount() * 10 + selectNumber.TreeCol.GetCount() * 100;
        selectStage = selectStage + selectNumber.FourCol.GetCount() * 1000 + selectNumber.FiveCol.GetCount() * 10000 + selectNumber.SixCol.GetCount() * 100000;

        // With a max stage of 25, columns showing 30 or 0 grey out the sortie image and turn off
        // its raycasts.
        if (selectStage > maxStage || selectStage == 0)
        {
            SortieImage.color = Color.gray;
            SortieImage.raycastTarget = false;
        }
        else
        {
            SortieImage.color = Color.white;
            SortieImage.raycastTarget = true;
        }

        SortieText.text = selectStage.ToString();

    }

    /// <summary>
    /// Shows one column per digit of maxStage, so 25 gives two columns. A length above six matches
    /// no case, and every column stays hidden.
    /// </summary>
    public void ShowSelectNumber()
    {
        StageNumbersInit();
        int maxLength = maxStage.ToString().Length;
        //桁数の確認
        switch (maxLength)
        {
            case 1:
                SelectNumbersOffsetPatern1();
                break;
            case 2:
                SelectNumbersOffsetPatern2();
                break;
            case 3:
                SelectNumbersOffsetPatern3();
                break;
            case 4:
                SelectNumbersOffsetPatern4();
                break;
            case 5:
                SelectNumbersOffsetPatern5();
                break;
            case 6:
                SelectNumbersOffsetPatern6();
                break;
        }
    }

    void SelectNumbersOffsetPatern1()
    {
        selectNumber.OneCol.gameObject.SetActive(true);
        selectNumber.OneCol.SetPotision(new Vector3(0, 0, 0));
    }

    /// <summary>
    /// The columns are spaced 80 units apart and centred on 0, with the ones column at the right;
    /// every pattern follows this spacing.
    /// </summary>
    void SelectNumbersOffsetPatern2()
    {
        selectNumber.OneCol.gameObject.SetActive(true);
        selectNumber.OneCol.SetPotision(new Vector3(40, 0, 0));
        selectNumber.TwoCol.gameObject.SetActive(true);
        selectNumber.TwoCol.SetPotision(new Vector3(-40, 0, 0));
    }

    void SelectNumbersOffsetPatern3()
    {
        selectNumber.OneCol.gameObject.SetActive(true);
        selectNumber.OneCol.SetPotision(new Vector3(80, 0, 0));
        selectNumber.TwoCol.gameObject.SetActive(true);
        selectNumber.TwoCol.SetPotision(new Vector3(0, 0, 0));
        selectNumber.TreeCol.gameObject.SetActive(true);
        selectNumber.TreeCol.SetPotision(new Vector3(-80, 0, 0));
    }

    void SelectNumbersOffsetPatern4()
    {
        selectNumber.OneCol.gameObject.SetActive(true);
        selectNumber.OneCol.SetPotision(new Vector3(120, 0, 0));
        selectNumber.TwoCol.gameObject.SetActive(true);
        selectNumber.TwoCol.SetPotision(new Vector3(40, 0, 0));
        selectNumber.TreeCol.gameObject.SetActive(true);
        selectNumber.TreeCol.SetPotision(new Vector3(-40, 0, 0));
        selectNumber.FourCol.gameObject.SetActive(true);
        selectNumber.FourCol.SetPotision(new Vector3(-120, 0, 0));
    }

    void SelectNumbersOffsetPatern5()
    {
        selectNumber.OneCol.gameObject.SetActive(true);
        selectNumber.OneCol.SetPotision(new Vector3(160, 0, 0));
        selectNumber.TwoCol.gameObject.SetActive(true);
        selectNumber.TwoCol.SetPotision(new Vector3(80, 0, 0));
        selectNumber.TreeCol.gameObject.SetActive(true);
        selectNumber.TreeCol.SetPotision(new Vector3(0, 0, 0));
        selectNumber.FourCol.gameObject.SetActive(true);
        selectNumber.FourCol.SetPotision(new Vector3(-80, 0, 0));
        selectNumber.FiveCol.gameObject.SetActive(true);
        selectNumber.FiveCol.SetPotision(new Vector3(-160, 0, 0));
    }

    void SelectNumbersOffsetPatern6()
    {
        selectNumber.OneCol.gameObject.SetActive(true);
        selectNumber.OneCol.SetPotision(new Vector3(200, 0, 0));
        selectNumber.TwoCol.gameObject.SetActive(true);
        selectNumber.TwoCol.SetPotision(new Vector3(120, 0, 0));
        selectNumber.TreeCol.gameObject.SetActive(true);
        selectNumber.TreeCol.SetPotision(new Vector3(40, 0, 0));
        selectNumber.FourCol.gameObject.SetActive(true);
        selectNumber.FourCol.SetPotision(new Vector3(-40, 0, 0));
        selectNumber.FiveCol.gameObject.SetActive(true);
        selectNumber.FiveCol.SetPotision(new Vector3(-120, 0, 0));
        selectNumber.SixCol.gameObject.SetActive(true);
        selectNumber.SixCol.SetPotision(new Vector3(-200, 0, 0));
    }

    //街のボタンクリック
    public void TownClickSound()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.WINDOWOPEN);
    }
    public void TownCancelSound()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
    }
    public void SetManeySound()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.GETMANEY);
    }

    /// <summary>
    /// Shows the panel only on a push, through CanvasGroup alpha and raycast blocking, without
    /// activating or deactivating any object.
    /// </summary>
    public void ShowPartyPowerUp(TownIcon value)
    {
        if (!value.push) return;
        partyPowerUp.alpha = 1;
        partyPowerUp.blocksRaycasts = true;
    }

    public void HidePartyPowerUp()
    {
        partyPowerUp.alpha = 0;
        partyPowerUp.blocksRaycasts = false;
    }

    /// <summary>
    /// TownToTitle is called by its name string after one second, so renaming that method breaks
    /// this call with no compile error.
    /// </summary>
    public void SceneTitleChange()
    {
        Invoke("TownToTitle", 1.0f);
    }

    void TownToTitle()
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<SceneLoader>.Instance.SetLoadScene("Title");
    }

    public void GoStore(BaseButton button)
    {
        if (!button.Push) return;
        Application.OpenURL(GameSettings.GooglePlayStoreUrl);
    }
}
