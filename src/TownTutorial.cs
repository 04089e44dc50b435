/*
 * Runs the first town tutorial, eight lines shown when stored progress is 0, and writes progress 1
 * when it finishes. Update waits 0.05 seconds after each advance. Steps 0 to 3 and 5 to 6 advance
 * on any release while TapCollide[0] takes raycasts. Step 4 waits for a DungeonIcon release with
 * TapCollide[1] active and the finger shown. Step 7 moves the finger to the sortie button and
 * waits for its release, which goes through Tutorial to End.
 */
using UnityEngine;
using UnityEngine.UI;

public class TownTutorial : MonoBehaviour
{
    [SerializeField]
    private bool end;
    [SerializeField]
    private Text Navi;
    [SerializeField]
    private CanvasGroup group;
    private CanvasGroup canvas;
    [SerializeField]
    private Text NaviName;
    [SerializeField]
    private GameObject finger;
    [SerializeField]
    private GameObject TalkWin;
    [SerializeField]
    private BaseButton DungeonIcon;
    [SerializeField]
    private BaseButton TownSortieButton;
    [SerializeField]
    private CanvasGroup[] TapCollide;
    private CanvasGroup TownTutorialCanvas;
    private Animator animator;
    [SerializeField]
    private int step;
    private bool setText;
    private float time = 0f;

    private ushort WordCounter;

    private ushort MaxWord;

    [SerializeField]
    private bool start = true;

    private float MAXWaitTime = 0.05f;

    private string[] NaviWord = new string[]
    {
        "あなたたちが\n村長が言ってた\n自警団ね",
        "わたしはクレア\nあなた達を手伝う様に\n村長から頼まれて\nきたの",
        "外の世界のことは\nみんなよりは少し\n詳しいはずよ\nよろしくね",
        "じゃあ早速だけど\n外の世界に\n出かけましょう",
        "外の世界に\n行くにはこの\nワープ装置を使うの\nとにかくTAPしてみて",
        "このワープ装置は\n行ったことがある\n場所ならどこにでも\nワープできる優れものよ",
        "そうね・・・\nひとまずはわたしが\n知っている草原にでも\n行きましょうか",
        "出発ボタンを\nTAPして\nさっさと出発するわよ"
    };
    private void Awake()
    {
        // Progress equal to DAY_2_END, which PartyTutorial stores on finishing, turns the whole
        // tutorial hierarchy off; any other value turns it on. It runs in Awake, before Start
        // reads the progress again.
        if (PlayerPrefs.GetInt("Tutorial", 0) == (int)global::Tutorial.Name.DAY_2_END)
        {
            transform.parent.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("拠点チュートリアルON");
            transform.parent.gameObject.SetActive(true);
        }
    }
    public void Show()
    {
        TownTutorialCanvas.alpha = 1;
        TownTutorialCanvas.blocksRaycasts = true;
    }
    public void Hide()
    {
        TownTutorialCanvas.alpha = 0;
        TownTutorialCanvas.blocksRaycasts = false;
    }
    public void CheckTutorial()
    {
        if (PlayerPrefs.GetInt("Tutorial", 0) == 0)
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
        finger.GetComponent<CanvasGroup>().alpha = 0;
        this.animator = this.TalkWin.GetComponent<Animator>();
        this.TownTutorialCanvas = base.GetComponent<CanvasGroup>();
        // Any progress other than 0 sets end, so Update only hides the canvas.
        if (PlayerPrefs.GetInt("Tutorial", 0) != 0)
        {
            this.end = true;
        }
        else
        {
            this.end = false;
        }
    }
    private void Update()
    {
        // start is serialized and defaults to true; turning it off in the Inspector hides the
        // tutorial just like end does.
        if (!this.start)
        {
            Hide();
            return;
        }
        if (this.end)
        {
            Hide();
            return;
        }
        this.time += Time.deltaTime;
        if (this.time > this.MAXWaitTime)
        {
            this.SetText();
        }
        switch (step)
        {
            case 0: case 1: case 2: case 3:
                // Only one TapCollide group takes raycasts at a time. Each case turns the previous
                // one off, and indices up to 2 are used, so TapCollide needs at least three
                // entries.
                TapCollide[0].blocksRaycasts = true;
                NoneButton();
                break;
            case 4:
                TapCollide[0].blocksRaycasts = false;
                TapCollide[1].blocksRaycasts = true;
                CheckPushUp(DungeonIcon);
                finger.GetComponent<CanvasGroup>().alpha = 1;
                break;
            case 5: case 6:
                TapCollide[1].blocksRaycasts = false;
                TapCollide[0].blocksRaycasts = true;
                finger.GetComponent<CanvasGroup>().alpha = 0;
                NoneButton();
                break;
            case 7:
                TapCollide[0].blocksRaycasts = false;
                TapCollide[2].blocksRaycasts = true;
                CheckPushUp(TownSortieButton);
                // The finger placement and visibility are reapplied every frame while step is 7.
                Vector3 pos = finger.transform.localPosition;
                pos.x = -50f;
                pos.y = 130f;
                pos.z = 0f;
                finger.transform.localPosition = pos;
                finger.GetComponent<CanvasGroup>().alpha = 1;
                break;
        }
        if(WordCounter == 1)
        {
            NaviName.text = "クレア";
        }
    }
    public void NoneButton()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Tutorial();
        }
    }
    private void DeleteCheck()
    {
        Vector3 pos = finger.transform.localPosition;
        pos.x = -50f;
        pos.y = 130f;
        pos.z = 0f;
        finger.transform.localPosition = pos;
        finger.GetComponent<CanvasGroup>().alpha = 1;

        if (TownSortieButton.Push)
        {
            this.Invoke("End", 0.5f);
        }
    }

    /// <summary>
    /// Leaves isRerealse untouched; the two callers check different buttons, DungeonIcon at step 4
    /// and TownSortieButton at step 7.
    /// </summary>
    private void CheckPushUp(BaseButton icon)
    {
        if (icon.isRerealse)
        {
            Tutorial();
        }
    }

    /// <summary>
    /// Writes and saves progress 1 first, then hides the canvas and deactivates this object. step
    /// ends at 9 and end stays true, so Update would do nothing further.
    /// </summary>
    private void End()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
        PlayerPrefs.Save();
        this.TownTutorialCanvas.alpha = 0f;
        this.TownTutorialCanvas.blocksRaycasts = false;
        this.step += 1;
        base.gameObject.SetActive(false);
        this.end = true;
        this.step += 1;
    }
    private void Tutorial()
    {
        // At step 7 the release finishes the tutorial at once, without waiting for the setText
        // gate.
        if(step == 7)
        {
            End();
            return;
        }
        if (!this.WordStep())
        {
            return;
        }
        group.alpha = 0f;
    }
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
        // Index 8 is past the last line, so reaching it ends the tutorial instead of showing text.
        if(this.WordCounter == 8)
        {
            End();
            return false;
        }
        this.step = this.WordCounter;
        this.time = 0f;
        this.Navi.text = this.NaviWord[this.WordCounter];
        return true;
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
