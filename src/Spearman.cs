/*
 * Spearman's skills 1 and 2 start animations, while SkillAttack1 and SkillAttack2 deal 0.5 and 5
 * times power with attack buffs applied. Skill 3 turns on the manager's defence buff 2, which
 * makes Damage take zero, for 5 seconds and spawns its effect.
 */
using UnityEngine;

public class Spearman:BaseCharactor{
    [SerializeField]
    GameObject skill1;
    [SerializeField]
    GameObject skill2;
    [SerializeField]
    BuffSkill skill3;

    /// <summary>
    /// Only the fields these skills read are set: power for skills 1 and 2, time for skill 3.
    /// </summary>
    private void Awake() {
        status = new BattleStatus(Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus());
        skillData[0].Power = 0.5f;
        skillData[1].Power = 5.0f;
        skillData[2].Time =  5.0f;
    }

    public override void Skill1() {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.SPEARSKILL1);
        AnimationReset();
        animator.SetTrigger("skill1");
    }
    public override void Skill2() {
        AnimationReset();
        animator.SetTrigger("skill2");
    }
    public override void Skill3() {
        bt_manager.SkillPanelOn();
        bt_manager.isDefBuff2 = true;
        bt_manager.buffUI4.Show();

        bt_manager.DefbuffTime2 = skillData[2].Time;
        AnimationReset();
        animator.SetTrigger("skill3");
        Vector2 pos = transform.position;
        pos.Set(pos.x, pos.y + 1.7f);
        Instantiate(skill3, pos, transform.rotation);
    }

    /// <summary>
    ///  Animatorで呼び出す用　SkillAttack1
    /// </summary>
    private void SkillAttack1() {
        bt_manager.PlayerToEnemyAttack(SkillCalcuation(skillData[0].Power));
    }

    private void SetSoundSkill1() {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.SPEARSKILL1);
    }

    private void SkillAttack2() {
        bt_manager.PlayerToEnemyAttack(SkillCalcuation(skillData[1].Power));
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.SPEARSKILL2);
    }

    private void SkillSpiral() {
        Vector3 pos = transform.position;
        pos.x += 0.75f;
    }


    private void SkillWave() {
        Vector2 pos = transform.position;
        float y = 3.0f;
        pos.Set(pos.x, y);
        // Moves the spearman to y 3 while keeping x.
        transform.position = pos;
    }
}
