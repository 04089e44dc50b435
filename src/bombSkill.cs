/*
 * Drops nine bombs at fixed positions, one per 0.1 seconds of scaled time once SetSkill is called,
 * then destroys itself along with all its children. Update accumulates time and, while isSkillSet
 * is true, lets BombSet spawn the next bomb. After the ninth bomb, skillend makes the next Update
 * tear everything down.
 */
using UnityEngine;

public class bombSkill : MonoBehaviour 
{
    private bool skillend;
    private bool isSkillSet;

    public float power;
    private float time;
    /// <summary>
    /// Nine x/y pairs are filled in Start, and count indexes them in spawn order.
    /// </summary>
    private float[] bombX = new float[9];
    private float[] bombY = new float[9];

    private int count = 0;

    public GameObject bomb;
    public GameObject skill;
    // Use this for initialization
	void Start () 
    {
        bombX[0] = 0.00f; bombY[0] = 3.74f;

        bombX[1] = -1.74f; bombY[1] = 2.81f;

        bombX[2] = 2.05f; bombY[2] = 2.81f;

        bombX[3] = 1.13f; bombY[3] = 1.24f;

        bombX[4] = -1.08f; bombY[4] = 1.29f;

        bombX[5] = -0.14f; bombY[5] = 2.31f;

        bombX[6] = 1.67f; bombY[6] = 3.81f;

        bombX[7] = 1.62f; bombY[7] = 1.68f;

        bombX[8] = -2.16f; bombY[8] = 3.91f;
	}
	
	// Update is called once per frame
	void Update () 
    {
        time += Time.deltaTime;
        if (skillend)
        {
            foreach (Transform n in this.gameObject.transform)
            {
                Destroy(n.gameObject);
            }
            Destroy(this.gameObject);
        }
        if (isSkillSet)
        {
            BombSet();
        }
	}

    private void BombSet()
    {
        // Resetting time to 0 rather than subtracting discards the excess, so each gap is at least
        // 0.1 s and depends on frame timing.
        if (time > 0.1f)
        {
            time = 0;
            
            Vector2 pos = new Vector2(bombX[count], bombY[count]);
            skill = Instantiate(bomb, pos, this.transform.rotation);
            skill.transform.parent = this.gameObject.transform;
            Singleton<AudioManager>.Instance.PlaySE(SEIndex.WITCHSKILL3);
            count++;
            if (count >= 9)
            {
                skillend = true;
                count = 0;
            }
        }
        
    }

    private void SetSkill()
    {
        isSkillSet = true;
    }

    private void CanePosSet()
    {
        // Shifts the object by (0.2, -0.1) in world space on each call.
        Vector2 pos = this.transform.position;
        Vector2 moving = new Vector2(0.2f, -0.1f);

        pos += moving;
        this.transform.position = pos;
    }

}
