/*
 * Slides a carrier left at 2 units per second while it holds a kinematic box. Clicking a
 * Fairy-tagged collider while carrying plays a sound, adds a treasure in BattleManager and drops
 * the box under physics. Tap drops it without the sound or the treasure. The carrier destroys
 * itself past x = -3.5.
 */
using UnityEngine;

public class BoxCarry : MonoBehaviour
{
    Vector3 move;
    float time;
    bool isCarry;

    BattleManager manager;

    public Box box;

	// Use this for initialization
	void Start ()
    {
        manager = FindObjectOfType<BattleManager>();
        isCarry = true;
        move = new Vector3(2, 0, 0);
        box.GetComponent<Rigidbody2D>().isKinematic = true;
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.position -= move * Time.deltaTime;
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(point);
            if (col)
            {
                if (col.gameObject.tag == "Fairy")
                {
                    // isCarry keeps later clicks from counting the same box again.
                    if (isCarry == true)
                    {
                        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
                        manager.TreasureAdd();
                        isCarry = false;
                        box.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0.00000001f);
                        box.GetComponent<Rigidbody2D>().isKinematic = false;
                        // Unparenting lets the box fall on its own and survive the carrier's later
                        // Destroy, which would otherwise take children with it.
                        box.transform.parent = null;
                    }
                }
            }
        }
        if(transform.position.x < -3.5f)
        {
            Destroy(this.gameObject);
        }
	}
    public void Tap()
    {
        isCarry = false;
        box.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0.00000001f);
        box.GetComponent<Rigidbody2D>().isKinematic = false;
        box.transform.parent = null;
    }
}
