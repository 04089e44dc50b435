/*
 * Spawns each battle wave under this transform and ends the wave once every spawned child is gone.
 * Update watches BattleManager.isEncount: on the first frame of an encounter, WaveCreate builds
 * either a single boss on the last wave or stageInfo.NumOfEnemy regular monsters. Once no children
 * remain, Update saves, resumes walking and may spawn a treasure carrier. Monster and
 * manager.Enemy share slot indices taken from enemyCount, which rises before each creation. Enemy
 * ids are built as decimal strings from area digits, the loop number and a type digit, then parsed
 * to int.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WaveManager : MonoBehaviour 
{
	[SerializeField]
	private TempMonster tempMonster;
    private TempMonster[] Monster;
    private enum EnemyType
    {
        Type1 = 1,
        Type2,
        Type3,
    };
	[SerializeField]
	private TempMonster tempBoss;
	
	public int enemyCount;				//現在の敵数
	private bool isSetEnemy;
	private int MaxEnemy;				//Waveの最大敵数
	[SerializeField]
	private StageInfo stageInfo;

    private int[] paternLeval;
    private int[] eWaveApperCount;
    private float[] offsetPosX;
    private float[] offsetPosY;

    /// <summary>
    /// Set in WaveCreate to ((stagecount-1) % 400) / 100, range 0–3, and appended as one digit to
    /// enemy and boss ids.
    /// </summary>
    private int loop;                   //今何週目か

    private EnemyType type;

    private BattleManager manager;
    public int GetNumEnmey()
    {
        return stageInfo.NumOfEnemy;
    }
    void Awake()
    {
        manager = FindObjectOfType<BattleManager>();
        enemyCount = 0;
        isSetEnemy = false;
        // Five fixed local offsets, one per regular enemy slot; the slot index is always
        // enemyCount-1.
        offsetPosX = new float[5];
        offsetPosY = new float[5];

        offsetPosX[0] = -0.12f;
        offsetPosY[0] = 0.20000002f;

        offsetPosX[1] = 0.23f;
        offsetPosY[1] = -0.13000001f;

        offsetPosX[2] = 0.87f;
        offsetPosY[2] = 0.00f;

        offsetPosX[3] = 1.61f;
	    offsetPosY[3] = 0.21000001f;

        offsetPosX[4] = 2f;
        offsetPosY[4] = -0.14f;

        Monster = new TempMonster[5];
        for (int i = 0; i < 5; i++)
        {
            Monster[i] = new TempMonster();
        }
    }

    // Use this for initialization
	void Start () 
    {
        type = EnemyType.Type1;
	}
	
	// Update is called once per frame
	void Update () 
    {
        //エンカウント出来るか否か
        if (manager.isEncount)
        {
            //出現させるか否か
            if (!isSetEnemy)
            {
                // isSetEnemy makes creation happen once per encounter; it resets only when
                // isEncount turns false.
                WaveCreate();
                isSetEnemy = true;
            }

            // The wave ends once no child transforms remain under this object.
            if (transform.childCount <= 0)
            {
                //一体消されたらWave終了
                manager.TemporaryDataSave();
                manager.encountIntarval = 0;
                manager.isEncount = false;
                manager.PlayersWalk();
                enemyCount = 0;
                if (manager.wavecount == 5)
                {
                    return;
                }
                if (PlayerPrefs.GetInt("Tutorial", 0) >= (int)Tutorial.Name.DAY_2_END)
                {
                    // Random.Range(0,100) yields 0–99, so a FairyAppear of 30 spawns boxCarry on
                    // 30 of 100 rolls, and only while treasureCount is below 10.
                    int ran = Random.Range(0, 100);
                    if (ran < Singleton<DataManager>.Instance.masterData.initTresureData.FairyAppear)
                    {
                        if (manager.treasureCount < 10)
                        {
                            Instantiate(manager.boxCarry);
                        }
                    }
                }
            }
            //出現させた瞬間ではないならreturn;
            else return;
        }
        else
        {
            //全滅したら敵が全消去されるので一度だけ通る
            isSetEnemy = false;
        }
	}	//update

    //Wave作成関数(エンカウントした瞬間に読んでいるため　敵自体はWaveCreateだけでは作成されない)
	private void WaveCreate()
	{
	    stageInfo = Singleton<DataManager>.Instance.masterData.initStageData.GetStageInfo(manager.GetDifficulty());
        //必要残量分敵を作成
            //現在の状態を確認

            int stagenum = manager.stagecount-1;
            // Example: stagecount 250 gives 249, then 249, then 2; stagecount 401 gives 400 % 400
            // = 0, so loop is 0.
            stagenum %= 400;
            stagenum /= 100;
            loop = stagenum;

            //ボスウェーブ→ボス作成
            if (manager.wavecount == Singleton<DataManager>.Instance.masterData.initStageData.MAXWAVE)
            {
                // Boss wave: it plays the sound and the intro animation from frame 0, counts one
                // enemy and builds no regular monsters.
                Singleton<AudioManager>.Instance.PlaySE(SEIndex.BOSSAPPER);
                manager.appear.SetActive(true);
                manager.appear.GetComponent<Animator>().Play("appear", 0, 0);
                enemyCount++;
                manager.countEnemy++;
                BossCreate();
                return;
            }

            // enemyCount rises before each EnemyCreate, which fills slot enemyCount-1; NumOfEnemy
            // must not exceed the five slots.
            for (int cnt = 0; cnt < stageInfo.NumOfEnemy; cnt++)
            {
                enemyCount++;
                
                EnemyCreate();
            }
		    manager.countEnemy = stageInfo.NumOfEnemy;
	}

    //enemy作成関数
    private void EnemyCreate()
    {
        // DecideEnemyStatus runs before MonsterIdSelect because it sets type, which the id choice
        // reads.
        Monster[enemyCount - 1] = Instantiate(tempMonster);

        Monster[enemyCount - 1].SetStatus(DecideEnemyStatus());
        Monster[enemyCount-1].LevelToStatus(manager.stagecount);
        Monster[enemyCount - 1].EnemyId = MonsterIdSelect(type);
        Monster[enemyCount-1].SpriteInit(MonsterFilePath.Monster);
		//つぶしたものから見えていく
        if (enemyCount == 2 || enemyCount == 5)
		    Monster[enemyCount-1].GetComponent<SpriteRenderer>().sortingOrder = 2;
        else if(enemyCount == 3)
		    Monster[enemyCount-1].GetComponent<SpriteRenderer>().sortingOrder = 1;
		//後ろに敵が続くように変更
        Monster[enemyCount - 1].transform.parent = transform;

		//オフセット第２弾
		Monster[enemyCount-1].transform.localPosition = new Vector3(offsetPosX[enemyCount-1], offsetPosY[enemyCount-1]);
        Monster[enemyCount - 1].InitPosSet();
       
        //ダメージを参照
        Monster[enemyCount - 1].SendMessage("SetdamageText", "EnemyDamage" + enemyCount.ToString());
		//アタッチ
        Monster[enemyCount-1].name = "enemy" + enemyCount.ToString();
        manager.Enemy[enemyCount - 1] = Monster[enemyCount-1];
    }

    //ステータスを決定する関数
    private EnemyStatus DecideEnemyStatus()
    {
        // Cumulative percentage pick: with TypeOfEnemy1 = 50 and TypeOfEnemy2 = 30, rolls 0–49
        // give type 1, rolls 50–79 give type 2 (0–29 after the subtraction), and rolls 80–99 give
        // type 3.
        int num = Random.Range(0, 100);
        //１種類
        if (num < stageInfo.TypeOfEnemy1)
        {
            type = EnemyType.Type1;
            return Singleton<DataManager>.Instance.masterData.initEnemyData.Enemy1;
        }
        
        num -= stageInfo.TypeOfEnemy1;
        //２種類
        if (num < stageInfo.TypeOfEnemy2)
        {
            type = EnemyType.Type2;
            return Singleton<DataManager>.Instance.masterData.initEnemyData.Enemy2;
        }

        type = EnemyType.Type3;
        //３種類
        return Singleton<DataManager>.Instance.masterData.initEnemyData.Enemy3;           
    }

    //ボスのステータスを決定する関数
    private EnemyStatus DecideBossStatus()
    {
        // Every tenth stage (10, 20, …) uses Boss2 stats, and all others use Boss1.
        if (manager.stagecount % 10 == 0)
        {
            return Singleton<DataManager>.Instance.masterData.initEnemyData.Boss2;
        }
        return Singleton<DataManager>.Instance.masterData.initEnemyData.Boss1;
    }

    //ボス生成
    private void BossCreate()
    {
        float offSetX = 0.00f;
        float offSetY = 1.12f;

        Vector2 pos = new Vector2(offSetX, offSetY);
        // WaveCreate has just raised enemyCount, so starting from a count of 0 the boss fills slot
        // 0.
        Monster[enemyCount-1] = Instantiate(tempBoss, pos, this.transform.rotation);
		Monster[enemyCount-1].transform.parent = transform;

        Monster[enemyCount - 1].SendMessage("SetdamageText", "EnemyDamage" + enemyCount.ToString());
        Monster[enemyCount - 1].name = "enemy" + enemyCount.ToString();
        Monster[enemyCount-1].transform.localPosition = pos;

        Monster[enemyCount - 1].EnemyId = BossIdSelect();


        Monster[enemyCount-1].SpriteInit(MonsterFilePath.Boss);
        Monster[enemyCount - 1].SetStatus(DecideBossStatus());
        Monster[enemyCount - 1].LevelToStatus(manager.stagecount);
        manager.Enemy[enemyCount - 1] = Monster[enemyCount-1];
    }


    /// <summary>
    /// Builds a three- or four-digit id from the area digits, the loop and a type digit: 3 on every
    /// tenth stage, 2 on other even stages, 1 on odd stages. Example: stage 25 gives area 3, loop 0
    /// and type 1, so 301; stage 30 gives 303.
    /// </summary>
    private int BossIdSelect()
    {
        int stageNum = manager.stagecount;

        //0n→1
        int num = stageNum % 10;
        stageNum /= 10;
        //n0→0
        num = stageNum % 10;

        num++;

        string str = string.Empty;

        //0n→10
        if (manager.stagecount%100 == 0)
        {
            // Multiples of 100 map to area 10; stage 100 would otherwise get area 0.
            str += "10";
        }
        //n9→10
        else if (num == 10)
        {
            str += "10";
        }
        else
        {
            //n0→n-1
            if (manager.stagecount % 10 == 0)
            {
                // Stage n0 joins the nine stages before it: stage 30 gives 4, which is reduced to
                // 3 like stages 21–29.
                num -= 1;
            }
            str += num.ToString();
        }

        //何週目か
        str += loop.ToString();

        //Id割り振り
        if (manager.stagecount % 10 == 0)
        {
            num = 3;
        }
        else if (manager.stagecount % 2 == 0)
        {

            num = 2;
        }
        else
        {
            num = 1;
        }
        str += num.ToString();

        return int.Parse(str);
    }

    //Type毎のIdの割り振り
    private int MonsterIdSelect(EnemyType type)
    {
        int id = 0;
        switch (type)
        {
            case EnemyType.Type1:
                // Integer Random.Range excludes the upper bound, so each type picks one of two
                // ids: 1–2, 3–4 or 5–6.
                id = Random.Range(1, 3);
                break;

            case EnemyType.Type2:
                id = Random.Range(3, 5);
                break;

            case EnemyType.Type3:
                id = Random.Range(5, 7);
                break;
        }


        // Uses the same area and loop digits as BossIdSelect, then the type id: stage 25 with loop
        // 0 and id 4 gives 304.
        int stageNum = manager.stagecount;
        //0n→1
        int num = stageNum % 10;
        stageNum /= 10;
        //n0→0
        num = stageNum % 10;

        num++;

        string str = string.Empty;

        //0n→10
        if (manager.stagecount%100 == 0)
        {
            str += "10";
        }
        //n9→10
        else if (num == 10)
        {
            str += "10";
        }
        else
        {
            //n0→n-1
            if (manager.stagecount % 10 == 0)
            {
                num -= 1;
            }
            str += num.ToString();
        }

        //何週目か
        str += loop.ToString();

        str += id.ToString();

        return int.Parse(str);
    }

    //ワープ用
    public void ContinueSet()
    {
        // Forwards ContinueSet to each of the five slots, skipping null ones.
        for (int i = 0; i < 5; i++)
        {
            if (Monster[i] == null)
            {
                continue;
            }
            Monster[i].ContinueSet();
        }
    }
}  //class
