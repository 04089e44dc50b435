/*
 * Runs a tap-driven tutorial dialogue over a battle screen, showing one line of NaviWord at a time
 * and tracking progress in WordCounter, with step kept equal to it. Update accumulates unscaled
 * real time, lets a tap advance the text only after a short delay, and picks what to do from step.
 * Steps 0–9 explain the controls while game time is frozen, step 10 waits for a tap to unfreeze
 * time and start the stage, and IsBattleEnd, called from outside, moves on to the post-clear
 * lines. The "Tutorial" PlayerPrefs key gates everything: 1 means running, and the clear lines
 * write 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleTutorial : MonoBehaviour
{
    /// <summary>
    /// When true, the next Update disables this object and hides it, so the tutorial does nothing
    /// more.
    /// </summary>
    [SerializeField]
    private bool end;
    [SerializeField]
    private bool start;

    [SerializeField]
    private GameObject NaviImage;

    [SerializeField]
    private Text Navi;

    [SerializeField]
    CanvasGroup group;

    [SerializeField]
    private Text NaviName;

    /// <summary>
    /// Makes sure the step-10 tap unpauses and triggers the stage start only once.
    /// </summary>
    private bool startTapped;
    [SerializeField]
    private Image panel;

    [SerializeField]
    private CanvasGroup LastPanel;

    [SerializeField]
    private GameObject finger;

    [SerializeField]
    private GameObject TalkWin;

    [SerializeField]
    private Animator StageStart;

    CanvasGroup b_group;
    Animator animator;

    /// <summary>
    /// Indexed by WordCounter: 0–10 play before the battle, 11–13 after the stage is cleared.
    /// </summary>
    string[] NaviWord =
{
        "初めて村の外に\n出た気分はどうかしら？",
        "外の世界は\nモンスターが\nうじゃうじゃいるのよ",
        "じゃあ今から\n戦い方について\n説明するわね",
        "基本的には\n出現するモンスターを\n蹴散らして進んでいくの\n基本はオートで戦うわ",
        "あとはあなた達の\nスキルを駆使して\n戦うんだけど",
        "ここにゲージが\nあるのが分かるかしら？",
        "このゲージが\nたまるとゲージを\n消費してあなた達の\nスキルが使えるわ",
        "スキルを使うときは\nスキルボタンを\nTAPしてね",
        "あとはHPゲージが\nなくなると戦闘不能に\nなってしまうから\n気をつけて",
        "ちなみに回復薬を\n持っていれば\n回復ボタンで\nHPを回復できるわよ",
        "わたしからの説明は\nこれで終了よ\nそれじゃあ\nがんばってね！",
        "ステージクリア\nおめでとう！\n初めてにしては\n上出来ね！",
        "ステージをクリアすると\n拠点にもどるか\nこのまま進むかを\n選べるわ",
        "今回はひとまず\n引き返しましょ\n拠点に戻るボタンを\nTAPしてね",
    };

    [SerializeField]
    private int step;

    [SerializeField]
    private Image speedUpPanel;
    [SerializeField]
    private Image menuPanel;

    bool setText;

    [SerializeField]
    float time;

    ushort WordCounter;
    ushort MaxWord;

    /// <summary>
    /// Real-time delta is tracked by hand because Time.timeScale is 0 during the tutorial, so
    /// scaled time would never advance.
    /// </summary>
    float realDeltaTime;
    float lastRealTime;
    float MAXWaitTime = 0.1f;
    public bool GetEnd()
    {
        return end;
    }
    public void SetEnd(bool value)
    {
        end = value;
    }
    /// <summary>
    /// The first call sets lastRealTime to now, so it yields a delta of 0 instead of the whole time
    /// since startup.
    /// </summary>
    void CalcRealDeltaTime()
    {
        if (lastRealTime == 0) lastRealTime = Time.realtimeSinceStartup;
        realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
        lastRealTime = Time.realtimeSinceStartup;
    }

    public void CheckTutorial()
    {
        // チュートリアル実行中なら表示する
        if (PlayerPrefs.GetInt("Tutorial", 0) == 1)
        {
            this.gameObject.transform.parent.gameObject.SetActive(true);
        }
    }
    void Start()
    {
        // Counts the lines, 14 here; MaxWord is not read anywhere else.
        foreach(string words in NaviWord)
        {
            MaxWord++;
        }
        Navi.text = NaviWord[WordCounter];
        LastPanel.alpha = 0.0f;
        finger.GetComponent<CanvasGroup>().alpha = 0.0f;
        animator = TalkWin.GetComponent<Animator>();
        b_group = GetComponent<CanvasGroup>();

        // Any value other than 1, including the default 0 and the finished value 2, skips the
        // tutorial.
        if(PlayerPrefs.GetInt("Tutorial", 0) != 1 )
        {
            end = true;
        }
        else
        {
            menuPanel.raycastTarget = true;
            speedUpPanel.raycastTarget = true;
            end = false;
        }

        start = true;
        if (!end)
        {
            // Freezes gameplay until the step-10 tap in BattleStart sets the time scale back to 1.
            Time.timeScale = 0;
        }
    }
    public void SetActive(bool value)
    {
        this.gameObject.SetActive(value);
    }
    public void Show()
    {
        b_group.alpha = 1.0f;
        b_group.blocksRaycasts = true;
        start = true;
    }

    public void Hide()
    {
        b_group.alpha = 0.0f;
        b_group.blocksRaycasts = false;
    }
    void Update()
    {
        if (end)
        {
            this.gameObject.SetActive(false);
            Hide();
            return;
        }
        CalcRealDeltaTime();
        if (!start) return;

        time += realDeltaTime;

        // Example: WordStep resets time to 0, and once more than 0.1 real seconds pass SetText
        // shows the text and arms setText, so a tap can advance again.
        if(time>MAXWaitTime)
        {
            SetText();
        }

        switch (step)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                SetCursorPosition();
                b_Tutorial();
                break;
            case 10:
                BattleStart();
                break;
            // Runs every frame on steps 11 and 12, rewriting the key as 2 to mark the tutorial
            // done.
            case 11:
            case 12:
                LastPanel.alpha = 1.0f;
                b_Tutorial();
                PlayerPrefs.SetInt("Tutorial", 2);
                PlayerPrefs.Save();
                break;
            // Step 13 never calls b_Tutorial, so taps no longer advance and WordCounter can't pass
            // the last index, 13; the finger points at the return-to-base button.
            case 13:
                panel.raycastTarget = false;
                SetCursorPosition();
                break;
        }
        if (WordCounter == 1)
        {
            NaviName.text = "クレア";
        }
        
    }
    /// <summary>
    /// Moves on from step 10 to 11 by hand, because no tap-driven advance happens at step 10. Show
    /// sets start again so Update resumes.
    /// </summary>
    public void IsBattleEnd()
    {
        Vector3 respos = NaviImage.transform.localPosition;
        respos.y = -100;
        NaviImage.transform.localPosition = respos;
        Color color = panel.color;
        color.a = 0.333f;
        panel.color = color;
        finger.GetComponent<CanvasGroup>().alpha = 0.0f;
        Show();
        WordCounter++;
        step = WordCounter;
        time = 0.0f;
        Navi.text = NaviWord[WordCounter];
        
    }
    void BattleStart()
    {
        if(Input.GetMouseButtonUp(0) && !startTapped)
        {
            Time.timeScale = 1;
            speedUpPanel.raycastTarget = false;
            StageStart.SetTrigger("Start");
            startTapped = true;
            Hide();
         }
    }

    public void DeleteCheck()
    {
        End();
    }
    /// <summary>
    /// Reached only through the public DeleteCheck.
    /// </summary>
    void End()
    {
        end = true;
        b_group.alpha = 0.0f;
        b_group.blocksRaycasts = false;
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// After advancing, hides the text group until SetText brings it back after the delay, so each
    /// new line appears only after a pause.
    /// </summary>
    void b_Tutorial()
    {
        if (Input.GetMouseButtonUp(0))
        {

            if (!WordStep()) return;
            group.alpha = 0.0f;
        }
    }
    /// <summary>
    /// Step 5 makes the finger visible and later steps only move it. Step 13 shows it again because
    /// IsBattleEnd hid it.
    /// </summary>
    void SetCursorPosition()
    {
        if(step == 5)
        {
            finger.GetComponent<CanvasGroup>().alpha = 1.0f;
            Vector3 respos = finger.transform.localPosition;
            respos.x = -108;
            respos.y = -817;
            finger.transform.localPosition = respos;
        }
        if(step == 7)
        {
            Vector3 respos = finger.transform.localPosition;
            respos.x = -31.4f;
            respos.y = -808;
            finger.transform.localPosition = respos;
        }
        if (step == 8)
        {
            Vector3 respos = finger.transform.localPosition;
            respos.x = -36;
            respos.y = -676;
            finger.transform.localPosition = respos;
        }
        if (step == 9)
        {
            Vector3 respos = finger.transform.localPosition;
            respos.x = -36;
            respos.y = -485;
            finger.transform.localPosition = respos;
        }
        if(step == 13)
        {
            finger.GetComponent<CanvasGroup>().alpha = 1.0f;
            Vector3 respos = finger.transform.localPosition;
            respos.x = 200;
            respos.y = 150;
            finger.transform.localPosition = respos;
        }

       
    }
    /// <summary>
    /// Returns false, with no sound and no change, when a tap comes before SetText has run since
    /// the last advance. Otherwise it plays the speak animation from its first frame and shows the
    /// next line.
    /// </summary>
    bool WordStep()
    {

        if (!setText) return false;
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        animator.Play("Speak", 0, 0);
        setText = false;
        WordCounter++;
        step = WordCounter;
        time = 0.0f;
        Navi.text = NaviWord[WordCounter];
        return true;

    }
    public void SetText()
    {
        setText = true;
        group.alpha = 1.0f;
    }
}
