using UnityEngine;

/// <summary>
/// Overlay that blocks input while visible.
/// </summary>
public class ShortLoad : MonoBehaviour
{

    CanvasGroup obj;
    // Use this for initialization
    private void Awake()
    {
        obj = GetComponent<CanvasGroup>();
        // Starts hidden and inactive.
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        obj.alpha = 1;
        obj.blocksRaycasts = true;
    }

    public void Hide()
    {
        obj.alpha = 0;
        obj.blocksRaycasts = false;
        gameObject.SetActive(false);
    }
}
