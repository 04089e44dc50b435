using UnityEngine;

/// <summary>
/// Witch projectile that moves right at speed and is destroyed when its life runs out.
/// </summary>
public class Magic : MonoBehaviour
{

    public float speed;
    public float life;
    public double power;

    
	// Use this for initialization
	void Awake ()
    {
        // Power is read from the witch's status when the projectile is spawned, before
        // Witch.MagicAttack sets the buffed power on it.
        power = Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().power;
    }
	
	// Update is called once per frame
	void Update ()
    {
        life -= Time.deltaTime;
        if(life < 0)
        {
            Destroy(gameObject);
        }
        // Move still runs in the frame the projectile is destroyed.
        Move();
	}

    void Move()
    {
        Vector2 dir = new Vector2(1, 0).normalized;
        Vector2 pos = transform.position;
        pos += dir * speed * Time.deltaTime;
        transform.position = pos;
    }
}
