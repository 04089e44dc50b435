/*
 * Moves a thunder effect down in one-unit steps and pins its height at 2 with a hit sound. It then
 * restores the time scale from SpeedUp, closes the skill panel and destroys itself.
 */
using UnityEngine;

public class attackThunder : MonoBehaviour
{
    private BattleManager manager;
	// Use this for initialization
	void Start () {
        manager = FindObjectOfType<BattleManager>();
	}
	
    private void Fall()
    {
        Vector2 pos = this.transform.position;
        pos = pos + new Vector2(0, -1.0f);
        this.transform.position = pos;
    }

    private void StayPos()
    {
        Vector2 pos = this.transform.position;
        pos.Set(pos.x, 2.0f);
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.WITCHSKILL2HIT);
        this.transform.position = pos;
    }

    private void ThunderDestroy()
    {
        Time.timeScale = Singleton<SpeedUp>.Instance.GetSpeed();
        manager.SkillPanelOff();
        Destroy(this.gameObject);

    }
}
