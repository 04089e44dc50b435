/*
 * Moves a dead character along move times speed each second and destroys it after five seconds, or
 * earlier through SetDestroy.
 */
using UnityEngine;

public class CharactorDead : MonoBehaviour 
{
    [SerializeField]
	private Vector3 move;

    [SerializeField]
    private float speed;
	private float deleteTime = 5.0f;

	void Update () 
	{
		deleteTime -= Time.deltaTime;
		if(deleteTime < 0)
			SetDestroy();
		transform.position += move * Time.deltaTime * speed;
	}

	public void SetDestroy()
	{
		Destroy(gameObject);
	}
}
