/*
 * Plays push, release and normal animator triggers for a button. A release animates only when a
 * push has happened since the last leave.
 */
using UnityEngine;

public class NormalButton : MonoBehaviour
{

    public Animator animator;
    public bool hit;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        hit = false;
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
