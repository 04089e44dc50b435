/*
 * A push then release, while the button is interactable, sends UseHealPotion to the assigned
 * player and plays a sound. Leaving the button cancels a pending press and returns to the normal
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealButton : MonoBehaviour
{
    Animator animator;
    Button button;

    [SerializeField]
    GameObject player;

    bool hit;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        button = GetComponent<Button>();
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
        // SendMessage calls UseHealPotion on any component of the player that defines it.
        player.SendMessage("UseHealPotion");
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        animator.SetTrigger("release");
    }

    public void ButtonLeave()
    {
        hit = false;
        animator.SetTrigger("normal");
    }
}
