/*
 * Start passes the required SpriteRenderer to Init, and Update calls SpriteUpdate every frame.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimation : SpriteAnimationBase 
{
	// Use this for initialization
	void Start () 
    {
		m_SpriteRenderer = this.GetComponent<SpriteRenderer>();
		Init( m_SpriteRenderer );
	}

	// Update is called once per frame
	void Update () 
    {
		SpriteUpdate();
	}
}
