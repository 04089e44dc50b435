/*
 * Shows a popup stating how many rubies were earned and hides it on the next left click or tap
 * anywhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoahPathPresent : MonoBehaviour {
    [SerializeField]
    Image panel;
    [SerializeField]
    TownWindow window;
    [SerializeField]
    Text reward;
    [SerializeField]
    CanvasGroup canvas;

    bool isShow;
    public bool isPresent;
    public GameObject tap;

    readonly string frontword = "条件を達成しました\n";
    readonly string backword = "個\nルビーをGet!!!";
    /// <summary>
    /// Enables the object and makes the canvas visible and clickable, then writes the ruby count
    /// into the text.
    /// </summary>
    public void Show(int num) {
        gameObject.SetActive(true);

        canvas.blocksRaycasts = true;
        canvas.alpha = 1;

        isShow = true;
        reward.text = frontword + num.ToString() +backword;
        window.ShowWindow();
        tap.SetActive(true);
    }

    /// <summary>
    /// Reverses every step of Show, then deactivates the object, which also stops Update from
    /// polling clicks.
    /// </summary>
    public void Hide() {
        canvas.blocksRaycasts = false;
        canvas.alpha = 0;

        isShow = false;
        window.HideWindow();
        tap.SetActive(false);

        gameObject.SetActive(false);
    }

    void Start() { }

    void Update() {
        if (isShow) {
            if (Input.GetMouseButtonDown(0)) {
                Hide();
            }
        }
    }
}
