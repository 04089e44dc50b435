/*
 * Hero's three skills are buffs on the shared BattleManager: skill 1 adds 0.5 to attack, skill 2
 * cuts damage taken by 0.5, and skill 3 adds 1.0 to attack, each lasting 5 seconds as set in
 * Awake. Each one sets the manager's flag, shows its buff icon, writes the buff time and power,
 * and spawns an effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hero : BaseCharactor {
    [SerializeField]
    BuffSkill skill1;
    [SerializeField]
    BuffSkill skill2;
    [SerializeField]
    HeroSkill skill3;
    [SerializeField]
    BuffSkill Receive; // 被弾エフェクト

    /// <summary>
    /// Runs before BaseCharactor.Start, which reads status.
    /// </summary>
    private void Awake() {
        status = new BattleStatus(Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus());
        skillData[0].Power = 0.5f;
        skillData[0].Time = 5.0f;
        skillData[1].Power = 0.5f;
        skillData[1].Time = 5.0f;
        skillData[2].Power = 1.0f;
        skillData[2].Time = 5.0f;
    }

    public override void Skill1() {
        AnimationReset();
        animator.SetTrigger("skill1");
        bt_manager.SkillPanelOn();
        bt_manager.isAtkBuff1 = true;
        bt_manager.buffUI1.Show();

        bt_manager.atkbuffTime1 = skillData[0].Time;
        bt_manager.atkBuffPower1 = (float)skillData[0].Power;

        Vector2 pos = transform.position;
        pos.Set(pos.x, pos.y + 1.7f);
        Instantiate(skill1, pos, transform.rotation);
    }
    public override void Skill2() {
        AnimationReset();
        animator.SetTrigger("skill1");
        bt_manager.SkillPanelOn();
        bt_manager.isDefBuff1 = true;
        bt_manager.buffUI2.Show();

        bt_manager.DefbuffTime1 = skillData[1].Time;
        bt_manager.defBuffPower1 = (float)skillData[1].Power;

        Vector2 pos = transform.position;
        pos.Set(pos.x, pos.y + 1.7f);
        Instantiate(skill2, pos, transform.rotation);
    }
    public override void Skill3() {
        AnimationReset();
        animator.SetTrigger("skill3");
        bt_manager.SkillPanelOn();
        bt_manager.isAtkBuff2 = true;
        bt_manager.buffUI3.Show();

        bt_manager.atkbuffTime2 = skillData[2].Time;
        bt_manager.atkBuffPower2 = (float)skillData[2].Power;

        Vector2 pos = transform.position;
        // The skill 3 effect is placed at y 0 instead of above the hero.
        pos.Set(pos.x, 0);
        Instantiate(skill3, pos, transform.rotation);
    }

    public void SetSkillSound() {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ATTACKUP);
    }
}
