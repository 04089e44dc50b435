/*
 * Shows a paged help window. Set opens it on page 1, HelpNext and HelpPrev move one page within
 * MIN and MAX, and Return closes it. Each step hides the current image before showing the new one,
 * which keeps page and the visible image in step.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pages through nine help images with exactly one visible at a time; page is the 1-based page
/// shown.
/// </summary>
public class HelpMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject image1;
    [SerializeField]
    private GameObject image2;
    [SerializeField]
    private GameObject image3;
    [SerializeField]
    private GameObject image4;
    [SerializeField]
    private GameObject image5;
    [SerializeField]
    private GameObject image6;
    [SerializeField]
    private GameObject image7;
    [SerializeField]
    private GameObject image8;
    [SerializeField]
    private GameObject image9;

    /// <summary>
    /// MIN and MAX bound page to 1..9; they are assigned in Awake.
    /// </summary>
    private int MIN;
    private int MAX;

    private int page;


    void Awake()
    {
        MIN = 1;
        MAX = 9;
        page = 1;
    }

    /// <summary>
    /// Every image but the first is hidden so the display agrees with page 1.
    /// </summary>
    void Start()
    {
        page = 1;
        image1.SetActive(true);
        image2.SetActive(false);
        image3.SetActive(false);
        image4.SetActive(false);
        image5.SetActive(false);
        image6.SetActive(false);
        image7.SetActive(false);
        image8.SetActive(false);
        image9.SetActive(false);
    }

    /// <summary>
    /// Acts only when the button reports Push. The page is reset before TownWindow shows the
    /// window, so it always reopens at page 1.
    /// </summary>
    public void Set(GameObject button)
    {
        if (button.GetComponent<BaseButton>().Push)
        {
            page = 1;
            image1.SetActive(true);
            image2.SetActive(false);
            image3.SetActive(false);
            image4.SetActive(false);
            image5.SetActive(false);
            image6.SetActive(false);
            image7.SetActive(false);
            image8.SetActive(false);
            image9.SetActive(false);
            gameObject.GetComponent<TownWindow>().ShowWindow();
        }
    }

    // ヘルプ画像を次に移す
    public void HelpNext(BaseButton button)
    {
        if (button.Push == false) return;
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        // The sound plays even on page 9, where nothing changes. Pre-increment order matters: from
        // page 3, image3 hides, page becomes 4 and image4 shows.
        if (page < MAX)
        {
            LostImage(page);
            AppearImage(++page);
        }
    }

    // ヘルプ画像を前に戻す
    public void HelpPrev(BaseButton button)
    {
        if (button.Push == false) return;
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        // On page 1 the press plays the sound but changes nothing.
        if (page > MIN)
        {
            LostImage(page);
            AppearImage(--page);
        }
    }

    // 渡したint型の数値からImageを非表示
    private void LostImage(int value)
    {
        // Values outside 1..9 match no case, so nothing is hidden.
        switch (value)
        {
            case 1:
                image1.SetActive(false);
                break;
            case 2:
                image2.SetActive(false);
                break;
            case 3:
                image3.SetActive(false);
                break;
            case 4:
                image4.SetActive(false);
                break;
            case 5:
                image5.SetActive(false);
                break;
            case 6:
                image6.SetActive(false);
                break;
            case 7:
                image7.SetActive(false);
                break;
            case 8:
                image8.SetActive(false);
                break;
            case 9:
                image9.SetActive(false);
                break;
        }
    }

    // 渡したint型の数値からImageを表示
    private void AppearImage(int value)
    {
        switch (value)
        {
            case 1:
                image1.SetActive(true);
                break;
            case 2:
                image2.SetActive(true);
                break;
            case 3:
                image3.SetActive(true);
                break;
            case 4:
                image4.SetActive(true);
                break;
            case 5:
                image5.SetActive(true);
                break;
            case 6:
                image6.SetActive(true);
                break;
            case 7:
                image7.SetActive(true);
                break;
            case 8:
                image8.SetActive(true);
                break;
            case 9:
                image9.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Only a pushed button closes the window, with the cancel sound; page keeps its value until
    /// Set resets it.
    /// </summary>
    public void Return(BaseButton button)
    {
        if (button.Push)
        {
            Singleton<AudioManager>.Instance.PlaySE(SEIndex.CANCEL);
            gameObject.GetComponent<TownWindow>().HideWindow();
        }
    }
}
