/*
 * Drives one enemy in a side-scrolling battle. It animates from a ten-frame sprite sheet, walks
 * left, and, once a player collider has touched it, attacks the party at a fixed interval. Update
 * runs the current state and, during an encounter, switches it between walking and attacking.
 * Damage updates the floating damage text and the HP gauge. Death pays out pooled money drops,
 * updates the kill and enemy counts in DataManager and BattleManager, and destroys the object.
 * ContinueSet returns the enemy to a recorded position.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

//キャラクターを覆うScriptsに
[RequireComponent(typeof(SpriteRenderer))]
public class TempMonster : SpriteAnimationBase
{

    //ステータス格納用クラス
    [SerializeField]
    private EnemyStatus status;
    //SpriteAnimSetterから取得したモンスター用SpriteSheetを格納
    [SerializeField]
    Sprite[] patern;

    /// <summary>
    /// Current HP, kept apart from status.MaxHp; the gauge shows hp / MaxHp.
    /// </summary>
    double hp;

    /// <summary>
    /// Seconds since the last attack, added up only in the attack state.
    /// </summary>
    float attackTime;

    [SerializeField]
    float movespeed;

    bool isAlive;

    [SerializeField]
    bool isAttackArea;

    public int EnemyId;

    public Slider hpGauge;

    DamageText damageText;

    [SerializeField]
    private int deadSoundIndex;

    [SerializeField]
    private CharactorDead dead;

    BattleManager bt_manager;

    string CharName;     //キャラ名

    Rigidbody2D rigid;   //Rigidbody2D を格納

    Vector3 initPos;

    /// <summary>
    /// Lets a caller load sprites from another folder before Start; otherwise Start loads them from
    /// MonsterFilePath.Monster.
    /// </summary>
    bool isSpriteInit=false;     //スプライトの初期化したか

    //状態格納用変数
    STATE state;
    //状態格納用Enum
    enum STATE
    {
        /// <summary>
        /// Wait uses frames 0 and 1 of patern, Walk uses frames 2 to 5, and Attack uses frames 6 to
        /// 9.
        /// </summary>
        Wait,   //待機
        Walk,   //歩き
        Attack,  //攻撃
    }

    void Awake()
    {
        //スプライトセット用変数配列作成
        patern = new Sprite[10];
        //ステータスの初期化
        hp = status.MaxHp;

        isAlive = true;
        isAttackArea = false;

        rigid = GetComponent<Rigidbody2D>();     //Rigidbody2Dコンポーネント取得
        initPos = transform.position; //開始位置設定
    }

    public void SetStatus(EnemyStatus value)
    {
        // Refills hp to the new MaxHp so the monster starts at full health.
        status = value.Clone();
        //ステータスの初期化
        hp = status.MaxHp;
    }

    public void SetStatus(double valueHp,double valuePower, float atkInter,double valuemaney)
    {
        // Overwrites the current status fields in place and refills hp to the new maximum.
        status.MaxHp = valueHp;
        hp = status.MaxHp;
        status.power = valuePower;
        status.AttackInterval = atkInter;
        status.maney = valuemaney;
        
    }

    public void LevelToStatus(int value)
    {
        status.LevalUp(value);
        hp = status.MaxHp;
        // hp was just set to MaxHp, so the gauge returns to full.
        hpGauge.value = (float)(hp / status.MaxHp);
    }

    // Use this for initialization
    public void SpriteInit(string filepath)
    {
        //SpriteRenderer取得
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        //SpriteTimeLine初期化
        Init(m_SpriteRenderer);
        //モンスター用Sprite取得　フォルダ/ファイル名
        Sprite[] sprites;
        // Pads the id to three digits: id 7 loads ...007, id 42 loads ...042 and id 123 loads
        // ...123.
        if (EnemyId < 10){
            sprites = ScriptCashe.LoadSprites(filepath+"00" + EnemyId.ToString());
        }
        else if (EnemyId < 100)
        {
            sprites = ScriptCashe.LoadSprites(filepath +"0" + EnemyId.ToString());
        }
        else
        {
            sprites = ScriptCashe.LoadSprites(filepath + EnemyId.ToString());
        }
        int i = 0;
        //格納
        foreach (var v in sprites)
        {
            // The sheet must hold at most ten sprites, the size that Awake gives patern.
            patern[i] = v;
            i++;
        }
        //初期化終わり
        isSpriteInit = true;
    }

    void Start()
    {
        if (isSpriteInit==false)
        {
            SpriteInit(MonsterFilePath.Monster);
        }
        // State is set to Walk before ChangeSprite(Wait) because ChangeSprite returns early when
        // the state is unchanged and the default state is already Wait; otherwise no frames would
        // be loaded.
        bt_manager = FindObjectOfType<BattleManager>();
        //モンスター生成時は歩く状態
        state = STATE.Walk;
        //待機状態に変更
        ChangeSprite(STATE.Wait);
        hpGauge.value = (float)(hp / status.MaxHp);

    }

    void Update()
    {
        // Keeps the Rigidbody2D awake every frame; sprite animation also keeps running after
        // death.
        rigid.WakeUp();
        SpriteUpdate();
        //生存していなかったらここまで
        if (!isAlive)
        {
            return;
        }

        //プレイヤー死んでいたらここまで
        if (!bt_manager.WitchAlive()) { return; }

        switch (state)
        {
            //待機状態
            case STATE.Wait:
                break;
            //歩き状態
            case STATE.Walk:
                Move();
                break;
            //攻撃状態
            case STATE.Attack:
                AttackUpdate();
                break;

        }

        //遭遇時の状態切り替え
        if (bt_manager.isEncount)
        {
            // Outside an encounter the state stays as it is. Inside one, touching the player
            // switches to attack, and otherwise to walking.
            if (isAttackArea)
            {
                ChangeSprite(STATE.Attack);
            }
            else
            {
                ChangeSprite(STATE.Walk);
            }
        }


    }

    //モンスター用Sprite切り替え
    private void ChangeSprite(STATE value)
    {
        //引数の状態が、現在の状態と同じだったらここまで
        if (value == state)
        {
            return;
        }
        //引数を現在の状態に格納
        state = value;

        switch (state)
        {
            //待機状態
            case STATE.Wait:
                //Sprite数が入る変数作成
                m_SpriteArr = new Sprite[2];
                //Max値設定
                m_iIndexMax = m_SpriteArr.Length;
                //待機状態Sprite格納
                for (int i = 0; i < 2; i++)
                {
                    m_SpriteArr[i] = patern[i];
                }

                break;
            //歩き状態
            case STATE.Walk:
                //Sprite数が入る変数作成
                m_SpriteArr = new Sprite[4];
                //Max値設定
                m_iIndexMax = m_SpriteArr.Length;
                //歩き状態Sprite格納
                for (int i = 0; i < 4; i++)
                {
                    m_SpriteArr[i] = patern[i + 2];
                }
                break;
            //攻撃状態
            case STATE.Attack:
                //Sprite数が入る変数作成
                m_SpriteArr = new Sprite[4];
                //Max値設定
                m_iIndexMax = m_SpriteArr.Length;
                //攻撃状態Sprite格納
                for (int i = 0; i < 4; i++)
                {
                    m_SpriteArr[i] = patern[i + 6];
                }
                break;
        }
    }

    //攻撃状態かどうか
    private void AttackUpdate()
    {
        //攻撃時間計算
        attackTime += Time.deltaTime;


        //コライダーに当たっていたらかつ攻撃間隔が過ぎたら
        if (isAttackArea && status.AttackInterval < attackTime)
        {
            //ここに攻撃を記載
            Attack();
            //攻撃時間リセット
            attackTime = 0;
        }
    }

    //モンスター歩き用
    void Move()
    {
        // Moves left at movespeed world units per second, whatever the frame rate.
        Vector2 direction = new Vector2(-1, 0).normalized;//移動方向の単位ベクトル

        Vector2 pos = transform.position;//現在の位置
        pos += direction * movespeed * Time.deltaTime;//movespeedの速さで方向に移動（斜めしようなら調整必要）
        transform.position = pos;


    }

    //攻撃処理用
    void Attack()
    {
        bt_manager.EnemyToPlayerAttack(status.power);
    }

    //ダメージテキスト
    void SetdamageText(string name)
    {
        // Looks the text object up by name across the scene; damageText must be set before
        // DTextSet or Dead use it.
        damageText = GameObject.Find(name).GetComponent<DamageText>(); // Textを取得（名前から検索する。全検索）
    }

    //ダメージ処理
    public void Damage(double value)
    {
        //プレイヤー死んでいたらここまで
        // A monster already dead (destroyed at the end of the frame) takes no further hit.
        if (!bt_manager.WitchAlive() || !isAlive) { return; }
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.HIT);

        hp -= value;

        DTextSet();
        ShowDamageText(value);
        GaugeUpdate();
    }

    void DTextSet()
    {
        Vector2 monsterPos = this.gameObject.transform.position;
        // Local x is the world x times 100, while y is copied unscaled.
        damageText.transform.localPosition = new Vector2(monsterPos.x * 100f, monsterPos.y); // Textの位置を設定
        damageText.enabled = true;
    }

    void ShowDamageText(double value)
    {
        damageText.GetComponent<Animator>().Play("text", 0, 0);
        damageText.GetComponent<Text>().text = Singleton<DataManager>.Instance.clientData.doubleToDungeonString(value);
    }
    void GaugeUpdate()
    {
        double per = hp / status.MaxHp;
        hpGauge.value = (float)per;
        //HPが０以上なら生存可能
        if (hp < 0)
        {
            // Death needs hp strictly below 0: a monster left at exactly 0 HP survives until the
            // next hit.
            isAlive = false;//生存できない
        }
        if (!isAlive)
        {
            Dead();
        }

    }

    //死亡処理
    void Dead()
    {
        // Splits the reward over five pooled drops: maney 100 gives five drops of 20.
        for (int i = 0; i < 5; i++)
        {
            var drop = Singleton<ObjectPoolManager>.Instance.GetPoolObj("dropmaney", "_Temporary/Battle", null).GetComponent<dropManey>();
            drop.maney = status.maney/5;
        }

        Singleton<DataManager>.Instance.clientData.battleInfo.EnemyKill++;

        // 死亡時のSE再生
        Singleton<AudioManager>.Instance.PlaySE(deadSoundIndex);

        // Lowers BattleManager's count of live enemies before the object is destroyed at the end
        // of the frame.
        bt_manager.countEnemy -= 1;
        Instantiate(dead, transform.position, transform.rotation);
        
        damageText.enabled = false;    
        Destroy(this.gameObject);

    }

    //何かが当たった時
    void OnTriggerEnter2D(Collider2D c)
    {
        //playerだったら
        if (c.tag == "player")
        {
            // Only ContinueSet clears this flag, so once it is set the monster keeps attacking
            // while the encounter lasts.
            isAttackArea = true;
        }

        //魔法だったら
        if (c.tag == "magic")
        {
            // The power is read from the magic that hit.
            bt_manager.PlayerToEnemyAttack(c.GetComponent<Magic>().power,c);
        }



    }

    //死亡しているかどうか
    public bool GetIsAlive()
    {
        return isAlive;
    }

    public void InitPosSet()
    {
        initPos = this.gameObject.transform.localPosition;
    }
    public void ContinueSet()
    {
        transform.localPosition = initPos;
        // Setting Wait first makes ChangeSprite(Walk) reload the walk frames even if the monster
        // was already walking.
        state = STATE.Wait;
        isAttackArea = false;
        ChangeSprite(STATE.Walk);
        bt_manager.targetPlayer = 0;
    }
}
