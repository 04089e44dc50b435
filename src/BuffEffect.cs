/*
 * Sound and cleanup hooks for a buff effect. Each Sound method plays one sound effect.
 * EffectDestroy restores the time scale to SpeedUp's current speed, turns off BattleManager's
 * skill panel and destroys the effect.
 */
using UnityEngine;

public class BuffEffect : MonoBehaviour
{
    private BattleManager bt_Manager;

	// Use this for initialization
	void Start ()
    {
        bt_Manager = FindObjectOfType<BattleManager>();
    }
	
    private void SoundHeroSkill1Set()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ATTACKUP);
    }

    private void SoundHeroSkill2Set()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.GUARDUP);
    }

    private void SoundHeroSkill3Set()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.GUARDUP);
    }

    private void SoundSpearSet()
    {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.SPEARSKILL3);
    }

    private void EffectDestroy()
    {
        Time.timeScale = Singleton<SpeedUp>.Instance.GetSpeed();
        bt_Manager.SkillPanelOff();
        Destroy(gameObject);
    }
}
