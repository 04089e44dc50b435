/*
 * Animates a button through push, release and normal triggers. A release animates only if a push
 * happened since the last leave, which clears the hit flag.
 */
using UnityEngine;

public class GiveUpButton : MonoBehaviour
{

    Animator animator;
    bool hit;
    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        animator.SetTrigger("normal");
    }

    public void ButtonRelease()
    {
        if (hit == false)
        {
            return;
        }
        animator.SetTrigger("release");
    }

    public void ButtonPush()
    {
        hit = true;
        animator.SetTrigger("push");
    }

    public void ButtonLeave()
    {
        hit = false;
        animator.SetTrigger("normal");
    }
}
