/*
 * Helpers for a comic's animation: they show or hide this object and play the OPEANING sound
 * effect through AudioManager.
 */
using UnityEngine;

public class ComicSound : MonoBehaviour
{
    [SerializeField]
    GameObject cursor;

    Animator cursorAnimator;

    void Start()
    {
        cursorAnimator=cursor.GetComponent<Animator>();
    }

    public void ShowCursor()
    {
        this.gameObject.SetActive(true);
    }
    public void HideCursor()
    {
        this.gameObject.SetActive(false);
    }
    public void ComicSe1()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.OPEANING);
    }
}
