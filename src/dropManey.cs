/*
 * Pooled coin drop that launches upward with a random velocity when enabled. Once its vertical
 * velocity is zero, it turns kinematic and homes toward the money icon. Within 3 units it plays a
 * sound, shows the amount, adds maney through BattleManager and returns itself to
 * ObjectPoolManager. OnDisable resets physics and position for reuse.
 */
using UnityEngine;
using UnityEngine.UI;

public class dropManey : MonoBehaviour 
{
    
    private float moveY;
    private float moveX;
    private Vector2 ManeyPos;
    public double maney;
    private Rigidbody2D rigid;
    private BattleManager bt_manager;
    // Use this for initialization
    void Awake()
    {
        rigid = this.GetComponent<Rigidbody2D>();
        ManeyPos = new Vector2(0,0.3f);
        // The launch velocity is picked once in Awake, so a pooled instance reuses the same launch
        // on every enable.
        moveY = Random.Range(10f, 15f);
        moveX = Random.Range(-2f, 2f);
        bt_manager = FindObjectOfType<BattleManager>();
    }

    void OnEnable()
    {
        this.rigid.velocity = new Vector2(moveX, moveY);
    }

    void OnDisable()
    {
        rigid.isKinematic = false;
        this.transform.position = new Vector3(0,0,0);
        rigid.velocity = Vector2.zero;
    }

	// Update is called once per frame
	void Update () 
    {
        // Once vertical speed reads exactly zero, the body turns kinematic and homing runs every
        // frame.
        if (rigid.velocity.y == 0)
        {
            rigid.isKinematic = true;
            dropmove();
        }
	}

    private void ShowGetManeyText(double value)
    {
        bt_manager.GetManeyText.transform.position = bt_manager.maneyIcon.transform.position;

        bt_manager.GetManeyText.GetComponent<Animator>().Play("text",0,0);
        bt_manager.GetManeyText.GetComponent<Text>().enabled = true;
        bt_manager.GetManeyText.GetComponent<Text>().text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(value);
    }

    private void MTextSet()
    {
        bt_manager.maneyTextIntarval = 0.2f;
    }
    private void dropmove()
    {
        Vector3 veloc = bt_manager.maneyIcon.transform.position- this.transform.position;

        if (veloc.magnitude < 3.0f)
        {
            Singleton<AudioManager>.Instance.PlaySE(SEIndex.GETMANEY);
            ShowGetManeyText(maney);
            MTextSet();
            bt_manager.ManeyAdd(maney);
            Singleton<ObjectPoolManager>.Instance.Destroy(gameObject);
        }
        veloc.Normalize();
        // Steps a fixed 5 units per frame toward the icon, not scaled by deltaTime.
        this.transform.position += veloc * 5;

        
    }
}
