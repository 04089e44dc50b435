/*
 * Shows three tap-through lines when stored progress is 2. On the last line it writes progress 3,
 * the value that enables PartyTutorial. Nothing advances until Show sets start. After that, each
 * mouse release, once a 0.1 second wait has passed, moves to the next line, and a release on the
 * final line closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultTutorial : MonoBehaviour
{
    [SerializeField]
    private Text Navi;
    [SerializeField]
    private CanvasGroup group;
    [SerializeField]
    private Text NaviName;
    [SerializeField]
    private GameObject TalkWin;
    public bool end;

    public bool start;

    [SerializeField]
    private CanvasGroup s_group;
    [SerializeField]
    private GameObject panel;

    private CanvasGroup ResultTutorialCanvas;

    private Animator r_animator;
    [SerializeField]
    private int step;
    private bool setText;

    private float time = 0f;

    private ushort WordCounter;

    private ushort MaxWord;

    private float MAXWaitTime = 0.1f;

    private string[] NaviWord = new string[]
    {
        "拠点に戻るを\n選択すると戦闘で\n獲得した物を持ち帰る\nことができるの",
        "もし全滅しちゃうと\n持って帰れるお金が\n半分になっちゃうから\n注意してね",
        "それじゃあ\n村に戻りましょ\n画面をTAPしてね"
    };
    public void CheckTutorial()
    {
        if (PlayerPrefs.GetInt("Tutorial", 0) == 2)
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
        this.Navi.text = this.NaviWord[this.WordCounter];
        this.r_animator = this.TalkWin.GetComponent<Animator>();
        this.ResultTutorialCanvas = base.GetComponent<CanvasGroup>();
        // Any progress other than 2 counts as already finished, so the first Update deactivates
        // this object.
        if (PlayerPrefs.GetInt("Tutorial", 0) != 2)
        {
            this.end = true;
        }
        else
        {
            this.end = false;
        }
        Hide();
    }

    /// <summary>
    /// The only place in this class that sets start, so the lines stay frozen until some caller
    /// invokes Show.
    /// </summary>
    public void Show()
    {
        this.start = true;
        s_group.alpha = 1f;
        s_group.blocksRaycasts = true;
    }
    public void Hide()
    {
        s_group.alpha = 0f;
        s_group.blocksRaycasts = false;
    }
    private void Update()
    {
        // Deactivating the object stops further Update calls, so this branch runs once.
        if (this.end)
        {
            gameObject.SetActive(false);
            Hide();
            return;
        }
        if(!start)
        {
            return;
        }
        this.time += Time.deltaTime;
        if (this.time > this.MAXWaitTime)
        {
            this.SetText();
        }
        switch(step)
        {
            case 0:
            case 1:
                this.Tutorial();
                break;
            case 2:
                // Written and saved every frame while the last line is on screen, not just once.
                PlayerPrefs.SetInt("Tutorial", 3);
                PlayerPrefs.Save();
                this.Tutorial();
                break;
        }
    }

    private void End()
    {
        this.ResultTutorialCanvas.alpha = 0f;
        this.ResultTutorialCanvas.blocksRaycasts = false;
        this.step += 1;
        gameObject.SetActive(false);
        this.end = true;
        this.step += 1;
    }
    private void Tutorial()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // On the last line, a release only closes the tutorial; it does not go through
            // WordStep.
            if(this.step == 2)
            {
                this.end = true;
                Hide();
                return;
            }
            if (!this.WordStep())
            {
                return;
            }
            group.alpha = 0f;
        }
    }
    /// <summary>
    /// Advances only when the gate is open: it plays the enter sound, restarts the Speak animation,
    /// moves to the next line and resets the wait timer.
    /// </summary>
    private bool WordStep()
    {
        if (!this.setText)
        {
            return false;
        }
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        this.r_animator.Play("Speak", 0, 0f);
        this.setText = false;
        this.WordCounter += 1;
        this.step = this.WordCounter;
        this.time = 0f;
        this.Navi.text = this.NaviWord[this.WordCounter];
        return true;
    }
    public void SetText()
    {
        this.setText = true;
        this.group.alpha = 1f;
    }
}
