/*
 * Drives a town background character each frame from its serialized type. WAIT only plays the wait
 * animation, RUNONLY walks along x and jumps back to its start past 900 units, and TURNRUN walks
 * 520 units, then pauses, turns and reverses. Movement is a fixed step per frame. Update holds all
 * movement while IsWait is set, until the timer passes three seconds.
 */
using UnityEngine;

public class TestTownChar : MonoBehaviour {

	[SerializeField]
	private TYPE type;

	[SerializeField]
	private float speed;

	[SerializeField]
	private float direction;

	/// <summary>
	/// Turn counter; since it starts at 1, the first turn makes it even.
	/// </summary>
	private int count = 1;
	
	private Animator animator;

	private Vector3 InitPos;

	private bool IsWait;
	private float WaitTime;

	private enum TYPE
	{
		WAIT,
		RUNONLY,
		TURNRUN
	}
	
	void Awake()
	{
		this.animator = GetComponent<Animator>();
	}
	
	// Use this for initialization
	void Start () {
		this.InitPos = this.transform.localPosition;
		if( type == TYPE.WAIT )
		{
			animator.SetTrigger("wait");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( IsWait == true )
		{
			if( WaitTime > 3.0f )
			{
				animator.SetTrigger("walk");
				IsWait = false;
			}
			else{
				WaitTime += Time.deltaTime;
			}
			return;
		}


		switch( type )
		{
		case TYPE.WAIT:

			break;

		case TYPE.RUNONLY:
			this.RunOnlyUpdate();
			break;

		case TYPE.TURNRUN:

			this.TurnRunUpdate();
			break;
		}
	}

	private void RunOnlyUpdate()
	{
		Vector3 pos = this.transform.localPosition;

		pos.x += this.direction * this.speed;
		
		this.transform.localPosition = pos;
		
		float distance = (InitPos - this.transform.localPosition).magnitude;
		
		// For example, direction 1 and speed 2 move 2 units a frame, so the reset fires on the
		// 451st frame, at 902 units.
		if( distance > 900 )
		{
			this.transform.localPosition = InitPos;
		}
	}
	
	private void TurnRunUpdate()
	{
		Vector3 pos = this.transform.localPosition;
		
		pos.x += this.direction * this.speed;
		
		this.transform.localPosition = pos;
		
		float distance = (InitPos - this.transform.localPosition).magnitude;
		
		if( distance > 520 )
		{
			this.count++;
			animator.SetTrigger("wait");
			IsWait = true;
			// The turn point becomes the new origin, so each later leg is again measured as 520
			// units from where it began.
			InitPos = this.transform.localPosition;
			
			Quaternion rotate = this.transform.rotation;

			if( this.count % 2 == 0 )
			{
				rotate.y = 180f;
			}
			else{
				rotate.y = 0f;
			}
			
			this.transform.rotation = rotate;
			
			this.direction = -1.0f * this.direction;
			
			WaitTime = 0;
		}
	}
}
