/*
 * Shows or hides an overlay by toggling CanvasGroup alpha, raycast blocking and the object's
 * active state. It starts hidden from Awake.
 */
using UnityEngine;

public class ShortLoad : MonoBehaviour
{

    CanvasGroup canvas;
    // Use this for initialization
    private void Awake()
    {
        canvas = GetComponent<CanvasGroup>();
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        canvas.alpha = 1;
        canvas.blocksRaycasts = true;
    }

    public void Hide()
    {
        canvas.alpha = 0;
        canvas.blocksRaycasts = false;
        gameObject.SetActive(false);
    }
}
