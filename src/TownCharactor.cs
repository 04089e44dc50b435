/*
 * Moves a sprite-animated town character with the same idle, walk-and-reset and pace-and-turn
 * behaviour, but steps are scaled by Time.deltaTime, so speed is in units per second. The pause
 * after a turn only stops movement and fires no animation triggers.
 */
using UnityEngine;


[RequireComponent(typeof(SpriteRenderer))]
public class TownCharactor : SpriteAnimationBase {

	[SerializeField]
	private TYPE type;

	[SerializeField]
	private float speed;

	[SerializeField]
	private float direction;
	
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
	}
	
	// Update is called once per frame
	void Update () {
		// WaitTime is reset to 0 at each turn, so the pause lasts just over three seconds of frame
		// time before walking resumes.
		if( IsWait == true )
		{
			if( WaitTime > 3.0f )
			{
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

		pos.x += this.direction * this.speed * Time.deltaTime;
		
		this.transform.localPosition = pos;

		float distance = (InitPos - this.transform.localPosition).magnitude;

		if( distance > 900 )
		{
			this.transform.localPosition = InitPos;
		}
	}

	private void TurnRunUpdate()
	{
		Vector3 pos = this.transform.localPosition;
		
		pos.x += this.direction * this.speed * Time.deltaTime;
		
		this.transform.localPosition = pos;
		
		float distance = (InitPos - this.transform.localPosition).magnitude;
		
		// For example, speed 104 and direction 1 cover 520 units in about five seconds; the first
		// frame past that flips direction and starts the pause.
		if( distance > 520 )
		{
			IsWait = true;
			InitPos = this.transform.localPosition;
			
			Quaternion rotate = this.transform.rotation;
			rotate *= Quaternion.Euler(0, 180.0f, 0);
			this.transform.rotation = rotate;

			this.direction = -1.0f * this.direction;

			WaitTime = 0;
		}
	}
}
