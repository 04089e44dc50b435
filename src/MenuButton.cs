/*
 * Only turns pointer events into the Animator triggers push, release and normal, keeping no flag
 * or game state.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
    Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }
    public void ButtonRelease()
    {
        animator.SetTrigger("release");
    }
    public void ButtonPush()
    {
        animator.SetTrigger("push");
    }
    public void ButtonLeave()
    {
        animator.SetTrigger("normal");
    }
}
