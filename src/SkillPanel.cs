using UnityEngine;

public class SkillPanel : MonoBehaviour
{

    CanvasGroup panel;
    float count;
    // Start is called before the first frame update
    void Start()
    {
        panel = GetComponent<CanvasGroup>();
    }

    public void AlphaSet()
    {
        panel.alpha = 1.0f;
    }
    public void AlphaReset()
    {
        panel.alpha = 0.0f;
    }
}
