/*
 * Shows and hides a menu made of three CanvasGroups, and lets buttons step the BGM and
 * sound-effect volume levels kept by AudioManager. Awake and each volume button read the level
 * back from AudioManager and pass it to SetVolumeImage, so the icons follow the stored level
 * rather than a local copy. Push opens the menu and Close hides it, each switching the object's
 * active state and all three groups together.
 */
using UnityEngine;
using UnityEngine.UI;


public class TownMenu : MonoBehaviour {

    [SerializeField]
    AudioVolumeImage bgmImage;
    [SerializeField]
    Image bgmMainImage;

    [SerializeField]
    AudioVolumeImage seImage;
    [SerializeField]
    Image seMainImage;

    [SerializeField]
    CanvasGroup buttonsCanvas;

    CanvasGroup canvas;

    [SerializeField]
    CanvasGroup basePanel;

    /// <summary>
    /// Icons are set from the current volumes at startup so they match the stored levels before any
    /// button is pressed.
    /// </summary>
    void Awake()
    {
        SetVolumeImage(bgmMainImage, bgmImage, AudioManager.Instance.GetBgmVolume());
        SetVolumeImage(seMainImage, seImage, AudioManager.Instance.GetSeVolume());
        canvas = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Alpha 0 hides the group, and clearing blocksRaycasts stops it from taking clicks while
    /// hidden.
    /// </summary>
    public void CnavasGroupOff(CanvasGroup valueCnavas)
    {
        valueCnavas.alpha = 0.0f;
        valueCnavas.blocksRaycasts = false;
    }

    public void CnavasGroupOn(CanvasGroup valueCnavas)
    {
        valueCnavas.alpha = 1.0f;
        valueCnavas.blocksRaycasts = true;
    }

    /// <summary>
    /// Ignores the call unless the button's BaseButton reports Push; otherwise AudioManager changes
    /// the BGM level, and the new level is read back to refresh the icon.
    /// </summary>
    public void PushBgm(GameObject button)
    {
        if (!button.GetComponent<BaseButton>().Push) {
            return;
        }
        AudioManager.Instance.PlaySE(SEIndex.ENTER);
        AudioManager.Instance.ChangeBgmVolume();
        SetVolumeImage(bgmMainImage, bgmImage, AudioManager.Instance.GetBgmVolume());
    }

    public void PushSe(GameObject button)
    {
        if (!button.GetComponent<BaseButton>().Push) {
            return;
        }
        AudioManager.Instance.PlaySE(SEIndex.ENTER);
        AudioManager.Instance.ChangeSeVolume();
        SetVolumeImage(seMainImage, seImage, AudioManager.Instance.GetSeVolume());
    }

    /// <summary>
    /// Maps levels 0 to 3 onto the off, low, middle and high sprites; any other value leaves the
    /// current sprite unchanged.
    /// </summary>
    private void SetVolumeImage(Image tex, AudioVolumeImage vImage, int value)
    {
        switch (value)
        {
            case 0:
                tex.sprite = vImage.off;
                break;
            case 1:
                tex.sprite = vImage.low;
                break;
            case 2:
                tex.sprite = vImage.middle;
                break;
            case 3:
                tex.sprite = vImage.high;
                break;
        }
    }

    /// <summary>
    /// The object is activated before the three groups are made visible and clickable.
    /// </summary>
    public void Push(GameObject button)
    {
        if (!button.GetComponent<BaseButton>().Push) {
            return;
        }
        this.gameObject.SetActive(true);
        AudioManager.Instance.PlaySE(SEIndex.ENTER);
        buttonsCanvas.alpha = 1.0f;
        buttonsCanvas.blocksRaycasts = true;
        canvas.alpha = 1.0f;
        canvas.blocksRaycasts = true;
        basePanel.alpha = 1.0f;
        basePanel.blocksRaycasts = true;
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
        AudioManager.Instance.PlaySE(SEIndex.CANCEL);
        buttonsCanvas.alpha = 0.0f;
        buttonsCanvas.blocksRaycasts = false;
        canvas.alpha = 0.0f;
        canvas.blocksRaycasts = false;
        basePanel.alpha = 0.0f;
        basePanel.blocksRaycasts = false;
    }
}
