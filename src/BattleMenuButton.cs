/*
 * Pauses the battle: a press arms isPush, and a release then stops time, shows the menu through
 * system_manager and turns menuPanel into a faint overlay that catches touches. PanelDown reverses
 * all three.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleMenuButton : MonoBehaviour
{
    private bool isPush = false;
    Animator animator;

    [SerializeField]
    private SystemManager system_manager;

    [SerializeField]
    private Image menuPanel;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void ButtonDown()
    {        
        animator.SetTrigger("push");
        isPush = true;
    }
    public void ButtonUp()
    {
        // Releases do nothing without a prior press, or after ButtonLeave has cleared isPush.
        if(isPush == false)
        {
            return;
        }
        animator.SetTrigger("release");
        Time.timeScale = 0.0f;
        system_manager.ShowMenu();
        Color color = menuPanel.color;
        color.a = 0.333f;
        menuPanel.color = color;
        // With raycasts on, the panel receives the tap that calls PanelDown.
        menuPanel.raycastTarget = true;
    }
    public void PanelDown()
    {
        Time.timeScale = 1.0f;
        system_manager.HideMenu();
        Color color = menuPanel.color;
        color.a = 0.0f;
        menuPanel.color = color;
        menuPanel.raycastTarget = false;
    }
    public void ButtonLeave()
    {
        isPush = false;
        animator.SetTrigger("normal");
    }
}
