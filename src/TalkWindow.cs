/*
 * Runs an eight-line town introduction driven by mouse presses. Steps 0 to 3 advance on any press.
 * Step 4 advances only on a press over a 2D collider named DungeonIcon, and steps 5 and 6 again
 * accept any press. At step 7, a press of TownSortieButton destroys this object after half a
 * second. Every advance needs setText, which only the public SetText raises.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkWindow : MonoBehaviour
{
    [SerializeField]
    private Text Navi;
    [SerializeField]
    private CanvasGroup group;
    [SerializeField]
    private Text NaviName;
    [SerializeField]
    private Image Finger_cursor;
    [SerializeField]
    private Image Up_left;
    [SerializeField]
    private Image Up_centor;
    [SerializeField]
    private Image Up_right;
    [SerializeField]
    private TownIcon TownSortieButton;
    private Animator animator;
    [SerializeField]
    private int step;
    private bool setText;
    private float time = 0f;

    private ushort WordCounter;

    private ushort MaxWord;

    private float MAXWaitTime = 1.5f;

    private string[] NaviWord = new string[]
    {
        "あなたたちが\n村長が言ってた\n自警団ね",
        "わたしはクレア\nあなた達を手伝う様に\n村長から頼まれて\nきたの",
        "外の世界のことは\nみんなよりは少し\n詳しいはずよ\nよろしくね",
        "じゃあ早速だけど\n外の世界に\n出かけましょう",
        "外の世界に\n行くにはこの\nワープ装置お使うの\nとにかくTAPしてみて",
        "このワープ装置は\n行ったことがある\n場所ならどこにでも\nワープできる優れものよ",
        "そうね・・・\nひとまずはわたしが\n知っている草原にでも\n行きましょうか",
        "出発ボタンを\nTAPして\nさっさと出発するわよ"
    };
    private void Start()
    {
        foreach (string text in this.NaviWord)
        {
            this.MaxWord++;
        }
        this.Navi.text = this.NaviWord[this.WordCounter];
        Color color = Finger_cursor.color;
        color.a = 0;
        Finger_cursor.color = color;
        this.animator = base.GetComponent<Animator>();
    }
    private void Update()
    {
        switch (this.step)
        {
            case 0:case 1:case 2:case 3:
                this.TownTutorial();
                break;
            case 4:
                SortieCheck();
                break;
            case 5: case 6:
                Sortie();
                break;
            case 7:
                DeleteCheck();
                break;
            default:
                break;
        }
        if (this.WordCounter == 1)
        {
            this.NaviName.text = "クレア";
        }
    }
    /// <summary>
    /// Invoke finds End by its name string, so renaming End stops this from working.
    /// </summary>
    private void DeleteCheck()
    {
        if (WordCounter >= 7)
        {
            if (TownSortieButton.push)
            {
                this.Invoke("End", 0.5f);
            }

        }
    }
    private void End()
    {
        Destroy(this.gameObject);
    }
    private void Sortie()
    {
        if (!Input.GetMouseButtonDown(0) || !this.WordStep())
        {
            return;
        }
    }
    private void SortieCheck()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Converts the pointer position to world space and takes the 2D collider under it; a
            // miss, or a hit on any other object, leaves the step unchanged.
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D collider2D = Physics2D.OverlapPoint(point);
            if (collider2D)
            {
                GameObject hitObject = collider2D.transform.gameObject;
                if (hitObject.name != "DungeonIcon")
                {
                    return;
                }
            }
            else
            {
                return;
            }
            if (!this.WordStep())
            {
                return;
            }

            // After the warp-device tap, the three top images are raised from alpha 0.01 to 0.33.
            Color color = Up_left.color;
            color.a = 0.33f;
            Up_left.color = color;

            color = Up_centor.color;
            color.a = 0.33f;
            Up_centor.color = color;

            color = Up_right.color;
            color.a = 0.33f;
            Up_right.color = color;
        }
    }
    private void TownTutorial()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!this.WordStep())
            {
                return;
            }
            group.alpha = 0f;
            if (this.WordCounter == 4)
            {
                Color color = Up_left.color;
                color.a = 0.01f;
                Up_left.color = color;

                color = Up_centor.color;
                color.a = 0.01f;
                Up_centor.color = color;

                color = Up_right.color;
                color.a = 0.01f;
                Up_right.color = color;

                color = Finger_cursor.color;
                color.a = 1;
                Finger_cursor.color = color;

                Up_centor.raycastTarget = false;
                return;
            }
        }
    }
    /// <summary>
    /// Callers stop at step 7, so WordCounter reaches at most 7, the last index of NaviWord.
    /// </summary>
    private bool WordStep()
    {
        if (!this.setText)
        {
            return false;
        }
        this.animator.Play("Speak", 0, 0f);
        this.setText = false;
        this.WordCounter += 1;
        this.step = this.WordCounter;
        this.time = 0f;
        this.Navi.text = this.NaviWord[this.WordCounter];
        return true;
    }
    /// <summary>
    /// Reopens the WordStep gate and shows the text group.
    /// </summary>
    public void SetText()
    {
        this.setText = true;
        this.group.alpha = 1f;
    }
}
