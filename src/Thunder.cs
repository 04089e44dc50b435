/*
 * Lightning skill effect that freezes game time on Start and strikes every enemy at once.
 * SetAtkThunder damages each enemy named enemy1 to enemyN with power and spawns an attackThunder
 * above it. It then closes the skill panel and resumes at SpeedUp's speed. Timescaler freezes time
 * again and switches the Animator to unscaled time, so the effect keeps playing while timeScale is
 * 0.
 */
using UnityEngine;

public class Thunder : MonoBehaviour {

    public double power;
    private WaveManager  Emanager;                             // 敵マネージャー
    public  attackThunder atk;
    private Animator animator;
    private BattleManager bt_Manager;
    private float time;
	
	// Use this for initialization
	void Start () {
        Emanager = FindObjectOfType<WaveManager>();                        // シーン中のWaveManager(変更する場合があるかも)をインスタンス化して状態を取得出来るように
        bt_Manager = FindObjectOfType<BattleManager>();
        animator = GetComponent<Animator>();
        Time.timeScale = 0;
	}
    void ChargePos()
    {
        Vector2 pos = transform.position;
        float posY = 2.3f;
        pos.Set(pos.x, posY);
        // Assigning a Vector2 to position keeps x, sets y and sets z to 0.
        transform.position = pos;
    }
    void Fall()
    {
        Vector3 pos = transform.localPosition;
        // Subtracting -2.5 raises local y by 2.5.
        pos.y -= -2.5f;
        transform.localPosition = pos;
    }
    void StayPos()
    {
        Vector2 pos = transform.position;
        float posY = 2.9f;
        pos.Set(pos.x, posY);
        transform.position = pos;
    }
    void SetAtkThunder()
    {
        // The upper bound is inclusive, and names with no object are skipped. With 3 enemies and
        // enemy2 gone, only enemy1 and enemy3 are hit.
        for (int i = 1; i <= Emanager.GetNumEnmey();i++)
        {
            GameObject EnemyObj;
            EnemyObj = GameObject.Find("enemy" + i);
            if (EnemyObj == null)
            {
                continue;
            }
            TempMonster enemy = EnemyObj.GetComponent<TempMonster>();
            Vector2 pos = enemy.transform.position;
            float posX = pos.x;
            float posY = pos.y;
            // The strike always spawns at y 5 above the enemy's x, whatever the enemy's own
            // height.
            posY = 5.0f;
            pos = new Vector2(posX,posY);
            Instantiate(atk,pos,transform.rotation);
            enemy.Damage(power);
        }
        bt_Manager.SkillPanelOff();
        Time.timeScale = Singleton<SpeedUp>.Instance.GetSpeed();
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.WITCHSKILL2HIT);
    }
    public void Timescaler()
    {
        Time.timeScale = 0;
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
    }
    public void SetSound()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.WITCHSKILL2);
    }
    void ThunderDestroy()
    {
        Destroy(this.gameObject); 
    }
}
