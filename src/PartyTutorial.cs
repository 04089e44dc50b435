/*
 * Runs a tap-driven walkthrough of levelling up, shopping and equipping, where step always equals
 * the index of the NaviWord line on screen. Update waits briefly after each advance (SetText).
 * Depending on step, it then advances on any mouse release through NoneButton, or only when one
 * specific tIcons button reports a release or press; Tutorial and WordStep carry out the advance.
 * After each advance PushConst switches which CanvasGroups take raycasts, and every frame
 * SetNaviPosition and SetCursorInfo place the guide and the finger. It runs only when the stored
 * "Tutorial" progress is 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyTutorial : MonoBehaviour
{
    /// <summary>
    /// Set in Start from the stored progress; while false, Update keeps the tutorial canvas hidden
    /// and does nothing else.
    /// </summary>
    [SerializeField]
    private bool start;
    /// <summary>
    /// Set when the final step is reached; from then on Update returns at once, so WordCounter
    /// cannot move past the last entry.
    /// </summary>
    [SerializeField]
    private bool end;
    [SerializeField]
    private GameObject NaviChar;
    [SerializeField]
    private Text Navi;
    [SerializeField]
    private CanvasGroup group;
    /// <summary>
    /// Fetched from this same object in Start; Show and Hide reapply its alpha and raycast blocking
    /// every frame from Update.
    /// </summary>
    private CanvasGroup PartyTutorialCanvas;
    [SerializeField]
    private Text NaviName;
    [SerializeField]
    private GameObject finger;
    [SerializeField]
    private GameObject TalkWin;
    private Animator animator;
    /// <summary>
    /// Copied from WordCounter on every advance and read by Update, PushConst, SetCursorInfo and
    /// SetNaviPosition to pick the behaviour for the current line.
    /// </summary>
    [SerializeField]
    private int step;
    /// <summary>
    /// Read by position per step: step 3 uses [0], step 5 uses [1], step 7 uses [2], and so on
    /// until step 27 uses [12], so the array needs at least 13 entries in that order.
    /// </summary>
    [SerializeField]
    private BaseButton[] tIcons;
    [SerializeField]
    private CanvasGroup AllIcon;
    [SerializeField]
    private CanvasGroup partyIcon;
    [SerializeField]
    private CanvasGroup partyButton;
    [SerializeField]
    private CanvasGroup c_powerup1;
    [SerializeField]
    private CanvasGroup c_powerup2;
    [SerializeField]
    private CanvasGroup c_powerupRetrun;
    [SerializeField]
    private CanvasGroup shopIcon;
    [SerializeField]
    private CanvasGroup ChangeEquipButton;
    [SerializeField]
    private CanvasGroup ChangeWeponButton;
    [SerializeField]
    private CanvasGroup ChangeSelect;
    [SerializeField]
    private CanvasGroup EquipChangeSelect;
    [SerializeField]
    private CanvasGroup EquipChangeReturn;
    [SerializeField]
    private CanvasGroup ShopTab;

    /// <summary>
    /// Seconds since the last advance; WordStep resets it to 0 and Update reopens input once it
    /// exceeds MAXWaitTime.
    /// </summary>
    private float time = 0f;

    private ushort WordCounter;

    private ushort MaxWord;

    /// <summary>
    /// Gate for WordStep: cleared by each advance and raised again by SetText, so at most one
    /// advance happens per wait period.
    /// </summary>
    private bool setText = true;

    /// <summary>
    /// With 0.1 seconds, a release arriving within a tenth of a second of an advance reaches
    /// WordStep while the gate is closed and is ignored.
    /// </summary>
    private float MAXWaitTime = 0.1f;

    /// <summary>
    /// Entries 0 to 30 pair with step values 0 to 30; the last entry, index 31, is the empty string
    /// shown at the moment the tutorial finishes, leaving the text box blank.
    /// </summary>
    private string[] NaviWord = new string[]
    {
        "ひとまずお疲れ様\nでも今行った場所は\n弱いモンスターしか\nいない場所よ",
        "ステージを進めると\nもっと強力な\nモンスターと\n出会うことになるわ",
        "そういった場所でも\n戦えるように\n戦いで獲得した\nお金を使うの",
        "まずは\nあなた達の\nレベルアップからね\n強化・装備をTAPして",
        "強化・装備では\nレベルアップや装備の\n強化・変更などが\n行えるの",
        "今回はあなた達の\nレベルアップが\n目的だから\nキャラ強化をTAPして",
        "上のアイコンをTAP\nすると強化したい\nメンバーが選べるわ",
        "どのキャラでもいいから\n鍛えましょうか\n強化ボタンをTAPして",
        "レベルが上がって\nステータスが上昇した\nのが分かるかしら?",
        "こうやって\nどんどん\nレベルアップして\n鍛えていくのよ",
        "強化には\nお金が必要になるわ\n探索に行ってお金を\n稼いで強化よ",
        "それじゃあ戻るわよ\n戻るボタンを\nTAPして",
        "そういえば\nショップのアイテムが\n増えているかも\nしれないわね",
        "ショップの\nラインナップは\nステージを進めると\n増えていくの",
        "さっそく\n行ってみましょうか\nショップをTAPして",
        "ショップでは\n装備品や便利アイテム\nが購入できるわ",
        "せっかくだし\n武器でも\n買いましょうか？",
        "商品を選択して",
        "購入ボタンを\nTAPして",
        "買い物も終わったし\nさっさと出ましょうか\n戻るボタンをTAPして",
        "購入した装備品は\n装備しないと\n効果を発揮しないの",
        "さっそく装備しに\n行きましょうか\n強化・装備をTAPして",
        "装備変更をTAPよ",
        "装備には武器・防具・\nアクセサリーの３種類\nがあるの",
        "今回は武器を\n購入したから\n武器の変更をTAP\nして",
        "さっき購入した装備を\nTAPで選択して",
        "変更ボタンを\nTAPして装備するのよ",
        "これで装備の変更は\n完了よ\nそれじゃあ戻りましょ",
        "最後に装備品は\n精錬石があれば\n強化させることが\nできるわ",
        "精錬石は貴重なもの\nだから手に入れたら\nよく考えて使うのよ",
        "それじゃあ\nあとは自分達で\nがんばってね！",
        string.Empty
    };
    /// <summary>
    /// Reactivates the parent hierarchy only when stored progress is 3, the value ResultTutorial
    /// writes on its last line.
    /// </summary>
    public void CheckTutorial()
    {
        if (PlayerPrefs.GetInt("Tutorial", 0) == 3)
        {
            transform.parent.gameObject.SetActive(true);
        }
    }
    private void Start()
    {
        foreach (string text in this.NaviWord)
        {
            this.MaxWord++;
        }
        // WordCounter starts at 0, so the first line is visible before any input.
        this.Navi.text = this.NaviWord[this.WordCounter];
        this.animator = this.TalkWin.GetComponent<Animator>();
        this.PartyTutorialCanvas = base.GetComponent<CanvasGroup>();
        // Only progress 3 enables this stage; any other value leaves start false, so Update only
        // hides the canvas.
        if (PlayerPrefs.GetInt("Tutorial", 0) == 3)
        {
            this.start = true;
        }
        else
        {
            this.start = false;
        }
    }
    private void ShowFinger()
    {
        finger.GetComponent<CanvasGroup>().alpha = 1;
    }
    private void HideFinger()
    {
        finger.GetComponent<CanvasGroup>().alpha = 0;
    }
    public void Show()
    {
        PartyTutorialCanvas.alpha = 1;
        PartyTutorialCanvas.blocksRaycasts = true;
    }
    public void Hide()
    {
        PartyTutorialCanvas.alpha = 0;
        PartyTutorialCanvas.blocksRaycasts = false;
    }
    private void End()
    {
        transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Advances on a button release and then always clears isRerealse, even when WordStep refused
    /// because the gate was closed, so such a release is consumed without advancing.
    /// </summary>
    private void CheckPushUp(BaseButton icon)
    {
        if (icon.isRerealse)
        {
            Tutorial();
            icon.isRerealse = false;
        }
    }
    /// <summary>
    /// Unlike CheckPushUp this leaves Push set; the move to step 8 is what stops the check from
    /// firing again.
    /// </summary>
    private void CheckPushDown(BaseButton icon)
    {
        if (icon.Push)
        {
            Tutorial();
        }
    }
    private void Update()
    {
        if (this.end)
        {
            return;
        }
        // Show or Hide is reapplied every frame, so changes made elsewhere to this canvas are
        // overwritten while the component is active.
        if (!this.start)
        {
            Hide();
            return;
        }
        else
        {
            Show();
        }
        // Once the wait has passed, SetText runs every frame until the next advance resets time;
        // it only sets a flag and an alpha, so repeating it changes nothing.
        this.time += Time.deltaTime;
        if (this.time > this.MAXWaitTime)
        {
            this.SetText();
        }
        // NoneButton steps advance on a release anywhere; the other steps wait for one listed
        // button. Values above 30 match no case.
        switch(step)
        {
            case 0:
            case 1:
            case 2:
                NoneButton();
                break;
            case 3:
                this.CheckPushUp(this.tIcons[0]);
                break;
            case 4:
                this.NoneButton();
                break;
            case 5:
                this.CheckPushUp(this.tIcons[1]);
                break;
            case 6:
                this.NoneButton();
                break;
            case 7:
                // Step 7 is the only step that reacts to a press (Push) rather than a release.
                this.CheckPushDown(this.tIcons[2]);
                break;
            case 8:
                this.NoneButton();
                break;
            case 9:
                this.NoneButton();
                break;
            case 10:
                NoneButton();
                break;
            case 11:
                this.CheckPushUp(this.tIcons[3]);
                break;
            case 12:
                this.NoneButton();
                break;
            case 13:
                this.NoneButton();
                break;
            case 14:
                this.CheckPushUp(this.tIcons[4]);
                break;
            case 15:
                this.NoneButton();
                break;
            case 16:
                this.NoneButton();
                break;
            case 17:
                this.CheckPushUp(this.tIcons[5]);
                break;
            case 18:
                this.CheckPushUp(this.tIcons[6]);
                break;
            case 19:
                this.CheckPushUp(this.tIcons[7]);
                break;
            case 20:
                this.NoneButton();
                break;
            case 21:
                this.CheckPushUp(this.tIcons[8]);
                break;
            case 22:
                this.CheckPushUp(this.tIcons[9]);
                break;
            case 23:
                this.NoneButton();
                break;
            case 24:
                this.CheckPushUp(this.tIcons[10]);
                break;
            case 25:
                this.NoneButton();
                break;
            case 26:
                this.CheckPushUp(this.tIcons[11]);
                break;
            case 27:
                this.CheckPushUp(this.tIcons[12]);
                break;
            case 28:
            case 29:
            case 30:
                this.NoneButton();
                break;
        }
        // These run after the switch, so in a frame where an advance happened they already use the
        // new step.
        SetNaviPosition();
        SetCursorInfo();
    }
    /// <summary>
    /// Only the listed steps move the guide; every other step keeps the place set by the latest
    /// listed one. For example, steps 7 to 10 keep the lowered position from step 6 until step 11
    /// raises it.
    /// </summary>
    private void SetNaviPosition()
    {
        if (step == 0 || step == 11 || step == 17 || step == 19 || step == 27)
        {
            SetNaviInitPos();
        }
        if (step == 6 || step == 12 || step == 18 || step == 20)
        {
            SetNaviDownPos();
        }
        return;
    }
    /// <summary>
    /// Called once per advance with the new step. Most cases turn raycasts off on the previous
    /// step's group and on for the current one, so the cases rely on steps arriving in order. Steps
    /// with no case, such as 18, 29 and 30, keep whatever the previous step set.
    /// </summary>
    private void PushConst()
    {
        switch(step)
        {
            case 0: case 1 :case 2:
                AllIcon.blocksRaycasts = true;
                break;
            case 3:
                AllIcon.blocksRaycasts = false;
                partyIcon.blocksRaycasts = true;
                break;
            case 4:
                partyIcon.blocksRaycasts = false;
                AllIcon.blocksRaycasts = true;
                break;
            case 5:
                AllIcon.blocksRaycasts = false;
                partyButton.blocksRaycasts = true;
                break;
            case 6:
                partyButton.blocksRaycasts = false;
                c_powerup1.blocksRaycasts = true;
                break;
            case 7:
                c_powerup1.blocksRaycasts = false;
                c_powerup2.blocksRaycasts = true;
                break;
            case 8: case 9: case 10:
                c_powerup2.blocksRaycasts = false;
                AllIcon.blocksRaycasts = true;
                break;
            case 11:
                AllIcon.blocksRaycasts = false;
                c_powerupRetrun.blocksRaycasts = true;
                break;
            case 12:
                c_powerupRetrun.blocksRaycasts = false;
                AllIcon.blocksRaycasts = true;
                break;
            case 13:
                AllIcon.blocksRaycasts = true;
                break;
            case 14:
                AllIcon.blocksRaycasts = false;
                shopIcon.blocksRaycasts = true;
                break;
            case 15:
                shopIcon.blocksRaycasts = false;
                AllIcon.blocksRaycasts = true;
                break;
            case 16:
                AllIcon.blocksRaycasts = true;
                break;
            case 17:
                ShopTab.blocksRaycasts = true;
                AllIcon.blocksRaycasts = false;
                break;
            // Step 18 has no case, so ShopTab keeps taking raycasts from step 17 through step 18
            // and is switched off only here.
            case 19:
                ShopTab.blocksRaycasts = false;
                c_powerupRetrun.blocksRaycasts = true;
                break;
            case 20:
                c_powerupRetrun.blocksRaycasts = false;
                AllIcon.blocksRaycasts = true;
                // partyIcon is enabled one step early and stays on through step 21, which turns
                // off only AllIcon; step 22 then disables it.
                partyIcon.blocksRaycasts = true;
                break;
            case 21:
                AllIcon.blocksRaycasts = false;
                break;
            case 22:
                partyIcon.blocksRaycasts = false;
                ChangeEquipButton.blocksRaycasts = true;
                break;
            case 23:
                ChangeEquipButton.blocksRaycasts = false;
                AllIcon.blocksRaycasts = true;
                break;
            case 24:
                ChangeWeponButton.blocksRaycasts = true;
                AllIcon.blocksRaycasts = false;
                break;
            case 25:
                ChangeWeponButton.blocksRaycasts = false;
                ChangeSelect.blocksRaycasts = true;
                break;
            case 26:
                EquipChangeSelect.blocksRaycasts = true;
                ChangeSelect.blocksRaycasts = false;
                break;
            case 27:
                EquipChangeSelect.blocksRaycasts = false;
                EquipChangeReturn.blocksRaycasts = true;
                break;
            case 28:
                EquipChangeReturn.blocksRaycasts = false;
                AllIcon.blocksRaycasts = true;
                break;
        }
    }
    /// <summary>
    /// Steps without a case keep the previous finger position and visibility. For example, steps 6
    /// to 8 reuse the finger shown at step 5, and steps 1 and 2 stay hidden from step 0.
    /// </summary>
    private void SetCursorInfo()
    {
        // Vector3 is a struct, so each case must write the edited copy back to localPosition for
        // the move to take effect.
        Vector3 pos = finger.transform.localPosition;
        switch (step)
        {
            case 0:
                HideFinger();
                break;
            case 3:
                ShowFinger();
                pos.x = -127.0f;
                pos.y = 17.0f;
                finger.transform.localPosition = pos;
                break;
            case 4:
                HideFinger();
                break;
            case 5:
                ShowFinger();
                pos.x = -209.0f;
                pos.y = 90.0f;
                finger.transform.localPosition = pos;
                break;
            case 6:
                pos.x = -105.0f;
                pos.y = 525.0f;
                finger.transform.localPosition = pos;
                break;
            case 7:
                pos.x = 160.0f;
                pos.y = 206.0f;
                finger.transform.localPosition = pos;
                break;
            case 8:
                pos.x = -136.0f;
                pos.y = 264.0f;
                finger.transform.localPosition = pos;
                break;
            case 11:
                pos.x = 64.0f;
                pos.y = -646.0f;
                finger.transform.localPosition = pos;
                break;
            case 12:
                HideFinger();
                break;
            case 14:
                ShowFinger();
                pos.x = 234.0f;
                pos.y = 421.0f;
                finger.transform.localPosition = pos;
                break;
            case 15:
                HideFinger();
                break;
            case 17:
                ShowFinger();
                pos.x = -188.0f;
                pos.y = -368.0f;
                finger.transform.localPosition = pos;
                break;
            case 18:
                pos.x = 254.0f;
                pos.y = 177.0f;
                finger.transform.localPosition = pos;
                break;
            case 19:
                pos.x = 50.0f;
                pos.y = -667.0f;
                finger.transform.localPosition = pos;
                break;
            case 20:
                HideFinger();
                break;
            case 21:
                ShowFinger();
                pos.x = -136.0f;
                pos.y = 431.0f;
                finger.transform.localPosition = pos;
                break;
            case 22:
                pos.x = -136.0f;
                pos.y = 374.0f;
                finger.transform.localPosition = pos;
                break;
            case 23:
                HideFinger();
                break;
            case 24:
                ShowFinger();
                pos.x = 189.0f;
                pos.y = 91.0f;
                finger.transform.localPosition = pos;
                break;
            case 25:
                pos.x = -191.0f;
                pos.y = 158.0f;
                finger.transform.localPosition = pos;
                break;
            case 26:
                pos.x = 255.0f;
                pos.y = 307.0f;
                finger.transform.localPosition = pos;
                break;
            case 27:
                pos.x = 32.0f;
                pos.y = -708.0f;
                finger.transform.localPosition = pos;
                break;
            case 28:case 29:
                HideFinger();
                break;
        }
    }
    /// <summary>
    /// Raised spot for the guide character; SetNaviDownPos uses y -210 for the lowered spot. Both
    /// change only x and y and keep z.
    /// </summary>
    private void SetNaviInitPos()
    {
        Vector3 pos = NaviChar.transform.localPosition;
        pos.x = 0.0f;
        pos.y = 185f;
        NaviChar.transform.localPosition = pos;
    }
    private void SetNaviDownPos()
    {
        Vector3 pos = NaviChar.transform.localPosition;
        pos.x = 0.0f;
        pos.y = -210f;
        NaviChar.transform.localPosition = pos;
    }
    /// <summary>
    /// Public; advances on any left-button release regardless of where the pointer is.
    /// </summary>
    public void NoneButton()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Tutorial();
        }
    }
    /// <summary>
    /// When WordStep advances, the text group is hidden; SetText shows it again after MAXWaitTime,
    /// giving a short blink between lines.
    /// </summary>
    private void Tutorial()
    {
        if (!this.WordStep())
        {
            return;
        }
        group.alpha = 0f;
    }
    /// <summary>
    /// Returns false with no side effects while the gate is closed. Otherwise it plays the enter
    /// sound, restarts the Speak animation from its first frame, bumps WordCounter and copies it
    /// into step. PushConst must run after step is updated. The finish check runs before the new
    /// text is assigned, so at step 31 the empty final entry is shown.
    /// </summary>
    private bool WordStep()
    {
        if (!this.setText)
        {
            return false;
        }
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        this.animator.Play("Speak", 0, 0f);
        this.setText = false;
        this.WordCounter += 1;
        this.step = this.WordCounter;

        PushConst();

        // Reaching 31 finishes the tutorial. Raycasts on AllIcon are released and progress is
        // stored as DAY_2_END, which TownTutorial's Awake checks to stay disabled. Client data is
        // then saved and uploaded, and end stops Update from calling back in.
        if(this.step == 31)
        {
            AllIcon.blocksRaycasts = false;
            PlayerPrefs.SetInt("Tutorial", (int)global::Tutorial.Name.DAY_2_END);
            PlayerPrefs.Save();
            end = true;
            Singleton<DataManager>.Instance.clientData.AllSave();
            Singleton<HttpManager>.Instance.UploadMember();

            End();
        }

        this.time = 0f;
        this.Navi.text = this.NaviWord[this.WordCounter];
        return true;
    }
    private void Wset()
    {
        this.animator.Play("Speak", 0, 0f);
        this.setText = false;
        this.WordCounter += 1;
        this.step = this.WordCounter;
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        this.time = 0f;
        this.Navi.text = this.NaviWord[this.WordCounter];
    }
    /// <summary>
    /// Reopens the WordStep gate and shows the text group; Update calls it once the wait has
    /// passed.
    /// </summary>
    public void SetText()
    {
        this.setText = true;
        this.group.alpha = 1f;
    }
}
