/*
 * Drives a UI button's animator through normal, push and release triggers. A press only counts
 * while the image accepts raycasts, ButtonUp animates only after such a press, and ButtonExit
 * clears the press and returns to normal.
 */
using UnityEngine;
using UnityEngine.UI;


public class BaseButton : MonoBehaviour
{
	#region parameter
	/// <summary>
	/// ボタンが押されているかどうか
	/// </summary>
	public bool Push { get; private set; }

	[SerializeField]
	private Animator animator;

    [SerializeField]
    private Image tex;

    public bool isRerealse;
	#endregion

	// Use this for initialization
	void Start () {
		animator.SetTrigger("normal");
    }

	public void ButtonDown()
	{
        if (tex.raycastTarget == true)
        {
            Push = true;
            animator.SetTrigger("push");
        }
	}

	public void ButtonUp()
	{
        if (Push == true)
        {
            animator.SetTrigger("release");
            isRerealse = true;
        }
	}

	public void ButtonExit()
	{
		Push = false;
		animator.SetTrigger("normal");
	}

}
