/*
 * Implements the witch's attacks: a plain magic bullet and three skills that spawn prefabs and
 * give them a computed power. Status comes from DataManager in Awake, buffs come from
 * BattleManager, and skill powers come from skillData.
 */
using UnityEngine;
using UnityEngine.UI;

//魔法使いクラスの定義
public class Witch : BaseCharactor
{
    [SerializeField]
    private MagicSkill skill1;

    [SerializeField]
    private Thunder skill2;

    [SerializeField]
    private attackThunder atkThunder;

    [SerializeField]
    private GameObject skill3;

    [SerializeField]
    private GameObject bullet;//弾

    void Awake()
    {
        //DataManagerから魔法使いのステータスを取得
        status = new BattleStatus(Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus());

        // Skill multipliers passed to SkillCalcuation: 3 for Skill1, 2 for Skill2 and 4 for the
        // all-enemy hit of Skill3.
        skillData[0].Power = 3;
        skillData[1].Power = 2;
        skillData[2].Power = 4;
    }

    //魔法攻撃
    public override void Attack()
    {

    }

    //弾　//弾生成
    public void MagicAttack()
    {
        Vector3 pos = bullet.transform.position;
        pos.y -= 0.3f;
        pos.x += 0.3f;
        GameObject magic = Instantiate(bullet, pos, bullet.transform.rotation);

        // The two buffs compound: Power 10 with atkBuffPower1 0.5 and atkBuffPower2 0.2 gives 15,
        // then 18.
        double currentPower = status.Power + status.Power * bt_manager.atkBuffPower1 ;//現在の火力
        currentPower += currentPower * bt_manager.atkBuffPower2;//現在の火力

        //magicに火力を入れる
        magic.GetComponent<Magic>().power = currentPower;
    }

    //スキル１
    public override void Skill1()
    {

        var skillPower = skillData[0].Power;
        //スキルアニメーションONに
        isSkillActive = true;

        Vector3 pos = bullet.transform.position;
        pos.y += 0.3f;
        pos.x += 0.3f;
        // Skill1 also fires a plain bullet, 0.3 above and to the right of the bullet template, and
        // assigns it no power here.
        Instantiate(bullet, pos, bullet.transform.rotation);

        AnimationReset();//アニメーションセットいったんリセット
        animator.SetTrigger("skill1");//スキルアニメーション再生

        MagicSkill firebomb = Instantiate(skill1, pos, transform.rotation);
        firebomb.power = SkillCalcuation(skillPower);
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.WITCHSKILL1);

        
    }

    //スキル２落雷
    public override void Skill2()
    {
        var skillPower = skillData[1].Power;
        bt_manager.SkillPanelOn();//スキルパネルON
        Vector2 pos = transform.position;//生成時の位置
        // The thunder appears 2.25 left of the witch and 12.1 above her.
        float setX = pos.x - 2.25f;
        float setY = pos.y;
        setY = setY + 4.1f + 8;
        pos = new Vector2(setX, setY);

        AnimationReset();//アニメーションセットいったんリセット
        animator.SetTrigger("skill1");//スキルアニメーション再生

        Instantiate(skill2, pos, transform.rotation); // オブジェクトのコピー


        // Finds the thunder by its clone name to set its power; if none is found, the power is
        // left unset.
        var skill = GameObject.Find("Thunder(Clone)");
        if (skill == null) { return; }
        
        skill.GetComponent<Thunder>().power = SkillCalcuation( skillPower);
    }

    //スキル３
    public override void Skill3()
    {
        Vector2 pos = transform.position;//生成時の位置
        float setX = pos.x;
        float setY = pos.y;
        // Skill3's object spawns at world height 7, in line with the witch's x position.
        setY = 7;
        pos = new Vector2(setX, setY);

        AnimationReset();//アニメーションセットいったんリセット
        animator.SetTrigger("skill2");//スキルアニメーション再生

        Instantiate(skill3, pos, transform.rotation);
    }

    void Skill3Attack()
    {
        
        // Deals damage to every enemy using skill multiplier 4.
        bt_manager.PlayerToEnemyALLAttack(SkillCalcuation(skillData[2].Power));
    }
}
