/*
 * Drives one party member in a side-scrolling battle. Each frame Update advances the attack timer,
 * refills MP and refreshes the HP and MP gauges; in the battle state it walks right until an enemy
 * trigger is entered, then attacks every AtkInterval seconds through the shared BattleManager.
 * Damage, healing and death go through the BattleStatus in status and are mirrored on the
 * BattleCharUi. SetSkill claims the skill flag, spends MP and calls the virtual Skill1 to Skill3
 * that subclasses override; SkillActiveReset must follow to clear the flag and pick the next
 * animation. Start needs status already built, which subclasses do in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BaseCharactor : MonoBehaviour {
    /// <summary>
    /// STAY leaves Update doing only the gauge work; BATTLE runs BattleUpdate every frame.
    /// </summary>
    private enum STATE {
        STAY,
        BATTLE,
    }

    // スキルのカットインクラス
    [SerializeField]
    protected SkillCutIn skillCut;
    // スキル発動中のフラグ
    protected bool isSkillActive;
    // バトルステータス
    [SerializeField]
    protected BattleStatus status;
    // 戦闘UIクラス
    [SerializeField]
    BattleCharUi ui;
    // 攻撃圏内に入っているか
    bool isAttackArea;
    // 自プレイヤーに対する攻撃までの時間
    [SerializeField]
    float atkTime;
    // 初期位置
    [SerializeField]
    protected Vector2 InitPos;
    // 移動速度
    public float movespeed;
    // 生存確認フラグ
    bool isAlive;
    // 回復エフェクト用のアニメーター  
    [SerializeField]
    Animator recover;
    // アニメーター変数
    protected Animator animator;
    // 頭の位置
    [SerializeField]
    RectTransform head;
    /// <summary>
    /// Prefab spawned at the character's position when it dies.
    /// </summary>
    [SerializeField]
    CharactorDead dead;
    // スキル発動がアニメーションで行われたかのフラグ
    bool isSkill;
    // バトルマネージャークラス
    protected BattleManager bt_manager;
    // 攻撃中かのフラグ
    bool isAtkAnim;
    // 現在の状態フラグ
    STATE state;

    // スキルそれぞれの威力データ
    [SerializeField]
    protected SkillData[] skillData = new SkillData[3];
    /// <summary>
    /// MP gained per second while the stage is not cleared; from 0 it takes about 33 seconds to
    /// reach the cap of 100 set in BattleStatus.
    /// </summary>
    private float mpRise = 3f;

    // スキル発動フラグ取得
    public bool GetSkillActive() {
        return isSkillActive;
    }

    /// <summary>
    /// Passes straight through to status; setting it does not refresh the gauge or the alive flag
    /// until the next HpGaugeUpdate.
    /// </summary>
    public double HP {
        set { status.Hp = value; }
        get { return status.Hp; }
    }

    public float MP {
        set { status.Mp = value; }
        get { return status.Mp; }
    }

    /// <summary>
    /// type is a zero-based index into skillData, so 0 to 2 with the default three-slot array.
    /// </summary>
    public float GetBuffSkillTime(int type) {
        return skillData[type].Time;
    }

    // 生存確認メソッド.
    public bool IsAlive() {
        return isAlive;
    }

    // Use this for initialization.
    public void Start() {
        isAlive = true;
        isAttackArea = false;
        // The MP slider range must be set before MpGaugeUpdate below calls MpSet.
        ui.Init(status.MaxMp);
        animator = GetComponent<Animator>();
        // bt_manager must be found here, before HpSet on the next line and the gauge updates,
        // which all read it.
        bt_manager = FindObjectOfType<BattleManager>();
        ui.CharInfoSet(status.Name, status.Level);
        ui.HpSet(status.Hp, status.HpRatio(), bt_manager);
        // Start position used by Resurrection and ReturnInitPos, and by BattleUpdate to stop the
        // retreat once the character is left of it.
        InitPos = transform.position;

        MpGaugeUpdate();
        HpGaugeUpdate();
        // Begins in STAY with the wait animation; Battle must be called before the character
        // moves.
        Wait();
    }

    void Update() {
        // The timer runs in every state, including while dead or using a skill, so the first
        // attack after entering range can fire at once if AtkInterval has already passed.
        atkTime += Time.deltaTime;

        // 生きていなければ処理を飛ばす
        if (!isAlive) { return; }

        HpGaugeUpdate();
        MpGaugeUpdate();

        // While a skill runs, movement and normal attacks pause but the gauges keep updating.
        if (isSkillActive) { return; }

        switch (state) {
            case STATE.STAY:
                break;
            case STATE.BATTLE:
                BattleUpdate();
                break;
        }
    }

    /// <summary>
    /// Does nothing when layer 0 is already in the named state, so the same trigger is not queued
    /// every frame; otherwise clears the trigger of the current clip first.
    /// </summary>
    private void AnimationUpdate(string animName) {
        // すでにそのアニメーションでないとき、アニメーションを更新する
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animName)) {
            AnimationReset();
            animator.SetTrigger(animName);
        }
    }

    /// <summary>
    /// Resets the trigger whose name equals the clip now playing on layer 0, so triggers and clips
    /// are expected to share names; it reads the first clip, so layer 0 must be playing one.
    /// Skipped when dead.
    /// </summary>
    protected void AnimationReset() {
        if (isAlive) {
            AnimatorClipInfo info = animator.GetCurrentAnimatorClipInfo(0)[0];
            animator.ResetTrigger(info.clip.name);
        }
    }

    /// <summary>
    /// 更新ステートがバトルの時
    /// </summary>
    private void BattleUpdate() {
        // During an encounter the character walks right until OnTriggerEnter2D marks it in range,
        // then attacks each time atkTime exceeds AtkInterval and restarts the timer.
        if (bt_manager.isEncount) {
            if (isAttackArea) {
                // 攻撃
                if (atkTime > status.AtkInterval) {
                    Attack();
                    atkTime = 0;
                }
                return;
            }
            Move();
        } else {
            // With no encounter it moves left each frame while its x is at or right of the start
            // x, so it stops just past InitPos.
            if (InitPos.x <= transform.position.x) {
                Remove();
            }
        }
    }

    public void Wait() {
        state = STATE.STAY;
        AnimationUpdate("wait");
    }

    public void Battle() {
        state = STATE.BATTLE;
    }

    /// <summary>
    /// Clearing the in-range flag makes the next BattleUpdate move the character again until
    /// another enemy trigger.
    /// </summary>
    public void Walk() {
        AnimationUpdate("walk");
        isAtkAnim = false;
        isAttackArea = false;
    }

    /// <summary>
    ///　移動処理の記述
    /// </summary>
    private void Move() {
        // Moves right at movespeed units per second; movespeed 2 over a 0.02 second frame moves
        // 0.04 units.
        Vector2 dir = new Vector2(1, 0).normalized;
        Vector2 pos = transform.position;
        pos += dir * movespeed * Time.deltaTime;
        transform.position = pos;
    }

    /// <summary>
    /// 画面外に出て行くときの
    /// </summary>
    private void Remove() {
        Vector2 dir = new Vector2(-1, 0).normalized;
        Vector2 pos = transform.position;
        pos += dir * movespeed * Time.deltaTime;
        transform.position = pos;
    }

    // 攻撃
    public virtual void Attack() {
        // Both attack buffs apply in turn and compound: Power 100 with buffs 0.5 and 1.0 gives
        // 150, then 300.
        double power = status.Power;
        power += power * bt_manager.atkBuffPower1;
        power += power * bt_manager.atkBuffPower2;
        bt_manager.PlayerToEnemyAttack(power);
    }

    // ダメージ処理
    public void Damage(double value) {
        Debug.Log(bt_manager.countEnemy);
        // Hits are ignored once the manager counts no enemies.
        if (bt_manager.countEnemy == 0) { return; }
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.HIT);
        // Defence buff 1 removes its fraction of the hit: 200 damage with defBuffPower1 0.5
        // becomes 100.
        value -= value * bt_manager.defBuffPower1;
        // 被ダメージがゼロの場合の処理
        if (bt_manager.isDefBuff2) { value = 0; }

        // HP may drop below zero here; HpGaugeUpdate clamps it to 0 and handles death.
        status.Damage(value);
        TextCreate("CharDamage1", value);
        HpGaugeUpdate();
    }

    // テキスト生成
    void TextCreate(string name, double value) {
        GameObject popup = Singleton<ObjectPoolManager>.Instance.GetPoolObj(name, "_Temporary/Battle", null);
        GameObject textParent =  gameObject.transform.parent.gameObject.transform.parent.gameObject;
        popup.transform.SetParent(textParent.transform);
        popup.transform.localScale = Vector3.one;
        Vector3 pos = gameObject.transform.position;
        // The object named Char_witch gets its popup shifted 2.3 units left.
        if(gameObject.name == "Char_witch") {
            Debug.Log(pos);
            pos.x -= 2.3f;
        }
        popup.transform.position = pos;
        popup.GetComponent<Text>().text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(value);
        popup.GetComponent<Animator>().Play("text", 0, 0);
    }

    // HP Heal
    public void UseHealPotion() {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.RECOVERY);

        recover.SetTrigger("heal");
        double healed = status.Heal();
        bt_manager.SubBattlePotion(1);

        TextCreate("CharRecovar1", healed);
        // ゲージの更新
        HpGaugeUpdate();
    }

    // 体力ゲージ更新用のメソッド
    public void HpGaugeUpdate() {
        // Update stops calling this after death because it returns early once isAlive is false.
        float ratio = status.HpRatio();

        // 死亡判定
        if (ratio <= 0) {
            isAlive = false;
            status.Hp = 0;
        }
        ui.HpSet(status.Hp, ratio, bt_manager);

        if (!isAlive) {
            Dead();
        }
    }

    // プレイヤーが死んだ時の処理
    void Dead() {
        Instantiate(dead, transform.position, transform.rotation);
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.PLAYERDEAD);
        ui.Alive(isAlive);
        AnimationUpdate("wait");
        ui.ButtonsOff();
        foreach (Transform child in transform) {
            child.gameObject.SetActive(false);
        }
    }

    // マナゲージ更新用メソッド
    private void MpGaugeUpdate() {
        // 上限に達するまで値を上昇する
        if (!bt_manager.isStageClear) {
            // The BattleStatus Mp setter caps the result at MaxMp.
            status.Mp += mpRise * Time.deltaTime;
        }
        // The UI receives the MP still missing, MaxMp minus MP: with MP 40 it gets 60, which
        // unlocks skill 1 only.
        ui.MpSet(status.MaxMp - status.Mp);
    }

    // animationで行う、音再生 　攻撃の
    private void SoundSetSkill1() {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.SKILLCHANT);
    }
    private void SoundSetSkill2() {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ATTACKUP);
    }
    private void SoundSetSkill3() {
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ATTACKUP);
    }

    /// <summary>
    /// 攻撃範囲用のcol衝突処理
    /// </summary>
    /// <param name="c">Col2d</param>
    private void OnTriggerEnter2D(Collider2D c) {
        // Only colliders tagged enemy count; entering one stops movement in BattleUpdate and
        // switches to the attack animation. The flag stays set until Walk or Resurrection clears
        // it.
        if (c.tag == "enemy") {
            isAttackArea = true;
            AnimationUpdate("attack");
        }
    }

    /// <summary>
    /// スキルを使用後、慣性で動かないようにする処理
    /// </summary>
    public void SkillActiveReset() {
        if (gameObject.name == "Char_spear") {
            Debug.Log("スキルのリセッと処理");
        }

        isSkillActive = false;
        if (bt_manager.isStageClear) {
            if (gameObject.name == "Char_spear") {
                Debug.Log("wait処理");
            }
            animator.Play("wait", 0, 0);
        } else {
            if (isAttackArea) {
                if (gameObject.name == "Char_spear") {
                    Debug.Log("attack処理");
                }
                animator.Play("attack", 0, 0);
            } else {
                if (gameObject.name == "Char_spear") {
                    Debug.Log("walk処理");
                }
                animator.Play("walk", 0, 0);
            }
        }
    }

    // スキルを使えるかどうか
    public bool CheckSkillActive() {
        if (isSkillActive) {
            return false;
        }
        // スキルが使用可能な状態であったら使用しているためにフラグを立てる
        isSkillActive = true;

        return true;
    }

    // 復活処理
    public void Resurrection() {
        // 子オブジェクトのアクティブを元に戻す.
        foreach (Transform child in transform) {
            child.gameObject.SetActive(true);
        }
        gameObject.transform.parent.gameObject.SetActive(true);

        status.Hp = status.MaxHp; // HPを最大値に
        isAlive = true;            // 生存フラグを戻す.
        isAttackArea = false;
        transform.position = InitPos; // 初期位置にする.
        ui.Alive(isAlive);
        HpGaugeUpdate();

        // 攻撃範囲にいる場合
        if (isAttackArea) {
            AnimationUpdate("attack");
        } else {
            AnimationUpdate("walk");
        }
    }

    // 当たり判定用
    public void ReturnInitPos() {
        // Dead characters stay where they fell.
        if (!isAlive) {
            return;
        }
        gameObject.transform.position = InitPos;
    }

    /// <summary>
    /// Empty defaults; subclasses override them to start animations and buffs.
    /// </summary>
    public virtual void Skill1() {
    }
    public virtual void Skill2() {

    }
    public virtual void Skill3() {

    }
    /// <summary>
    /// value is 1 to 3, costing 30, 65 and 100 MP, which matches the unlock thresholds in
    /// BattleCharUi.MpSet. Any other value still claims the skill flag and starts the cut-in but
    /// spends no MP.
    /// </summary>
    public void SetSkill(int value) {
        if (!CheckSkillActive()) {
            return;
        }

        bt_manager.isSkillActive = true;
        skillCut.CutInStart(value);
        switch (value) {
            case 1:
                // MP is not checked here; the skill buttons only become interactable once enough
                // MP is held.
                status.Mp -= 30;
                Skill1();
                break;
            case 2:
                status.Mp -= 65;
                Skill2();
                break;
            case 3:
                status.Mp -= 100;
                Skill3();
                break;
            default: break;
        }
    }

    /// <summary>
    /// Scales Power by skillpower, then compounds both attack buffs as Attack does: Power 100,
    /// skillpower 3 and buffs 0.5 and 0 give 450.
    /// </summary>
    public double SkillCalcuation(double skillpower) {
        double atk = status.Power * skillpower;
        atk += atk * bt_manager.atkBuffPower1;
        atk += atk * bt_manager.atkBuffPower2;
        return atk;
    }
}
