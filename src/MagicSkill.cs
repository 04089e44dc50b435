/*
 * Moves a projectile that charges for 0.8 seconds, then travels along world +x at 7.5 units per
 * second until it strikes an enemy or its 3-second lifetime ends. Update advances both timers
 * every frame and, once charged, fires the Shot trigger and moves. The first overlap with an
 * enemy-tagged collider sends Damage with power and schedules destruction; isDestroy then halts
 * movement and further hits.
 */
using UnityEngine;

public class MagicSkill : MonoBehaviour
{
    private Animator animator;

    float speed = 7.5f;

    float skilltime = 0;

    float lifetime = 3;

    public double power;

    bool isDestroy;

    void Start()
    {
        animator = gameObject.GetComponent<Animator>();

        animator.SetTrigger("Charge");
    }

    void Update()
    {
        skilltime += Time.deltaTime;
        lifetime -= Time.deltaTime;

        if (isDestroy) return;

        if (lifetime < 0) skillDestroy();

        // Example: from 0.8 s to the 3 s lifetime at 7.5 units per second, it covers about 16.5
        // units.
        if (skilltime > 0.8)
        {
            animator.SetTrigger("Shot");

            Move();
        }
    }

    private void Move()
    {
        var arrow = new Vector2(1, 0).normalized;
        Vector2 p = transform.position;
        p += arrow * speed * Time.deltaTime;
        transform.position = p;
    }

    /// <summary>
    /// Shifts the object 0.2 units left on x and keeps y.
    /// </summary>
    void SetPosition()
    {
        var now = (Vector2)transform.position;

        var x = now.x;
        var y = now.y;
        x -= 0.2f;

        now = new Vector2(x, y);
        transform.position = now;
    }
    /// <summary>
    /// Shifts the object 0.5 units right and 0.6 units down.
    /// </summary>
    void SetPosition2()
    {
        var now = (Vector2)transform.position;

        var x = now.x;
        var y = now.y;
        x += 0.5f;
        y -= 0.6f;

        now = new Vector2(x, y);
        transform.position = now;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // One hit only: an overlap after the first waits on the deferred destroy and is ignored.
        if (other.tag == "enemy" && !isDestroy)
        {
            AudioManager.Instance.PlaySE(SEIndex.WITCHSKILL1HIT);
            isDestroy = true;

            animator.SetTrigger("destroy");

            // The enemy that was hit takes the damage.
            other.SendMessage("Damage", power);

            Destroy(gameObject, 0f);
        }
    }

    void skillDestroy()
    {
        Destroy(gameObject, 0);
    }
}
