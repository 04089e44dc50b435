/*
 * Shows and hides a town window by pairing GameObject activation with its CanvasGroup alpha,
 * raycast blocking, and the Animator "show" and "hide" triggers. The overloads that take a
 * TownIcon or BaseButton do nothing unless that control reports a push.
 */
using UnityEngine;

public class TownWindow : MonoBehaviour {
    private Animator animator;
    private CanvasGroup group;

	// Use this for initialization
	void Awake () {
        group = GetComponent<CanvasGroup>();
        animator = GetComponent<Animator>();
        animator.SetTrigger("hide");
        this.gameObject.SetActive(false);
    }

    public void ShowWindow()
    {
        // The object is activated before the alpha, raycasts and "show" trigger are set.
        this.gameObject.SetActive(true);
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.WINDOWOPEN);
        group.alpha = 1;
        group.blocksRaycasts = true;
        animator.SetTrigger("show");
    }

    public void HideWindow()
    {
        Hide();
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
        group.alpha = 0;
        group.blocksRaycasts = false;

        animator.SetTrigger("hide");
    }

    public void ShowWindow(TownIcon value)
    {
        if(!value.push) return;

        this.gameObject.SetActive(true);
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.WINDOWOPEN);
        group.alpha = 1;
        group.blocksRaycasts = true;
        animator.SetTrigger("show");
    }

    public void HideWindow(TownIcon value)
    {
        if (!value.push) return;

        Hide();
    }

    public void HideWindow(BaseButton value)
    {
        if (!value.Push) return;

        Hide();
    }

    /// <summary>
    /// Fades the window and stops it taking input, but leaves the object active and the animator
    /// untouched.
    /// </summary>
    public void HideAnimation()
    {
        group.alpha = 0;
        group.blocksRaycasts = false;
    }
}
