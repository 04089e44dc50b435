/*
 * Skill button for one party member. A push then release, while interactable and with no skill
 * active in BattleManager, calls SetSkill with the configured value on the player's BaseCharactor.
 * Leaving the button cancels the pending press.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillButton : MonoBehaviour
{
    Animator animator;
    Button button;

    [SerializeField]
    int value;

    [SerializeField]
    GameObject player;
    bool hit;

    BattleManager bt_Manager;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        button = GetComponent<Button>();
        bt_Manager = FindObjectOfType<BattleManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ButtonPush()
    {
        if (button.interactable == false)
        {
            return;
        }
        hit = true;
        animator.SetTrigger("push");
    }

    public void ButtonRelease()
    {
        if (button.interactable == false)
        {
            return;
        }
        if (hit == false)
        {
            return;
        }
        // An active skill blocks a new one, but hit stays set, so a later release can still
        // trigger it.
        if (bt_Manager.isSkillActive == true)
        {
            return;
        }
        player.GetComponent<BaseCharactor>().SetSkill(value);
        animator.SetTrigger("release");
    }

    public void PanelSet()
    {
        if (hit == false)
        {
            return;
        }
    }

    public void ButtonLeave()
    {
        hit = false;
        animator.SetTrigger("normal");
    }

    
}
