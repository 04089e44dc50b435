/*
 * Town button with a press animation, a sound for each button type and a one-second cooldown after
 * each release. ButtonDown arms the press. ButtonUp plays the sound, resets the shared ButtonsWait
 * state and starts the cooldown. Update then counts the cooldown in unscaled time and re-enables
 * touches when it ends. The raycast flag of LevelUp buttons is never changed here.
 */
using UnityEngine;
using UnityEngine.UI;

public class TownIcon : MonoBehaviour
{

    private enum TYPE
    {
        Enter,
        Cansel,
        Maney,
        LevelUp,
        Select,
        None
    }

    [SerializeField]
    private TYPE type;

    /// <summary>
    /// Set by ButtonDown and cleared only by ButtonExit, so it stays true after ButtonUp;
    /// PushCheckCanvas reads it.
    /// </summary>
    public bool push;

	[ SerializeField ]
	private bool			isPushUp;

	private Image tex;

	private Animator animator;

	/// <summary>
	/// Seconds since the last release; the default of 5 lets the first press through.
	/// </summary>
	[SerializeField]
	private float waitCount = 5.0f;

	private float WaitTime = 1.0f;

    void Start()
    {
        tex = GetComponent<Image>();
        animator = GetComponent<Animator>();
        animator.SetTrigger("normal");
    }

	void Update()
	{
		// Every frame the shared wait state decides raycasts, which can turn a button back on
		// before its own wait ends (a hidden one stays off).
		if ( Singleton <ButtonsWait>.Instance.PushCheck()) RayCastTargetOn();
		else RayCastTargetOff();

		if ( isPushUp ) PushButtonUpdate();
	}
	public void RayCastTargetOff()
	{
        if (type == TYPE.LevelUp) return;
		tex.raycastTarget = false;
    }

	public void RayCastTargetOn()
	{
        // A hidden (transparent) button stays off until Show.
        if (type == TYPE.LevelUp || tex.color.a == 0.0f) return;
        tex.raycastTarget = true;
    }

    public void ButtonDown()
    {
        // Presses within WaitTime (1 second) of the last release are ignored.
        if ( waitCount < WaitTime ) return;
		push = true;
        animator.SetTrigger("push");
    }

    public void ButtonUp()
    {
		if ( push ) {
			switch( type ) {
				// Cansel uses the Enter sound; Select and None play nothing.
				case TYPE.Enter:	Singleton <AudioManager>.Instance.PlaySE( SEIndex.ENTER );		break;
				case TYPE.Cansel:	Singleton <AudioManager>.Instance.PlaySE( SEIndex.ENTER );		break;
				case TYPE.Maney:	Singleton <AudioManager>.Instance.PlaySE( SEIndex.GETMANEY );	break;
				case TYPE.LevelUp:	Singleton <AudioManager>.Instance.PlaySE( SEIndex.POWERUP );		break;
			}
			animator.SetTrigger("release");
			Singleton <ButtonsWait>.Instance.ButtonsReset();
			RayCastTargetOff();
			isPushUp = true;
			waitCount = 0.0f;
		}
	}

	private void PushButtonUpdate()
	{
		// Uses unscaled time, so the cooldown keeps running even when Time.timeScale is 0.
		waitCount += Time.unscaledDeltaTime;
		if ( WaitTime < waitCount ) {
			RayCastTargetOn();
			isPushUp = false;
		}
	}
	public bool GetIsPushUp() { return isPushUp; }

    public void ButtonEnter()
    {
    }

    public void ButtonExit()
    {
        push = false;
        animator.SetTrigger("normal");
    }

    public void PushCheckCanvas(GameObject obj)
    {
        if (push)
        {
            // Hides obj only while this button is pressed; obj must have a CanvasGroup.
            obj.GetComponent<CanvasGroup>().alpha = 0.0f;
            obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
    }

    public void Hide()
    {
        Color colo = tex.color;
        colo.a = 0.0f;
        tex.color = colo;
        RayCastTargetOff();
    }

    public void Show()
    {
        Color colo = tex.color;
        colo.a = 1.0f;
        tex.color = colo;
        RayCastTargetOn();
    }

}
