/*
 * Holds the player's save data and moves it between memory and disk. Save turns an object into
 * JSON, packs that string with MsgPack and writes it under the UserData folder, named by the
 * object's ToString; LoadAll expects those names to be "UserInfo", "Status" and "EquipsData". Load
 * reverses this, or reads the starting JSON from Resources. LoadAll picks the source from the
 * tutorial step in PlayerPrefs, seeds character stats on a fresh start, then either asks
 * HttpManager for server data when a save file was missing or initialises equipment sprites. The
 * remaining methods format large double amounts for display.
 */
using UnityEngine;

[System.Serializable]
public class ClientData
{
    public UserInfo userInfo;
    public Status statuses;
    public EquipsData equips;

    public BattleInfo battleInfo;

    /// <summary>
    /// Set only by Load when an expected save file does not exist, which makes LoadAll fetch from
    /// the server instead of initialising sprites. Nothing in this class resets it, so once set it
    /// stays true for this instance.
    /// </summary>
    private bool isFileRepair;
    public ClientData()
    {
        userInfo = new UserInfo();
        statuses = new Status();
        equips = new EquipsData();

        battleInfo = new BattleInfo();
    }


    /// <summary>
    /// 指定したデータのセーブ
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="data"></param>
    public void Save<T>(T data)
    {
        //JSON化
        string jsonstr = JsonUtility.ToJson(data, true);
        //Dataフォルダー下にList.jsonで保存
        var savePath = DataManager.Instance.PathSetting(data.ToString() + ".json");
        var packer = new MsgPack.ObjectPacker();

        // The JSON string itself is packed, so the file holds MsgPack bytes rather than readable
        // JSON, and Load must unpack it as a string before parsing.
        var packed = packer.Pack(jsonstr);
        using (System.IO.FileStream fs = new System.IO.FileStream(savePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
        using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(fs)) writer.Write(packed);

    }

    //全てのデータを保存する
    public void AllSave()
    {
        Save(userInfo);

        Save(statuses);

        Save(equips);
    }

    /// <summary>
    /// Fills value by ref from one of two sources. With init true it reads the bundled TextAsset
    /// Resources/Text/&lt;filename&gt;; otherwise it reads the packed file written by Save. A
    /// missing file only flags isFileRepair and leaves rawdata empty before the parse at the end.
    /// </summary>
    public void Load<T>(string filename, ref T value, bool init = false)
    {
        var packer = new MsgPack.ObjectPacker();
        string filePath = DataManager.Instance.PathSetting(filename + ".json");
        string rawdata = string.Empty;

        //初期化のロードなら
        if (init == true)
        {
            TextAsset text = Resources.Load("Text/" + filename) as TextAsset;
            rawdata = text.text;
        }
        else
        {
            if (!System.IO.File.Exists(filePath))
            {
                Debug.Log("ファイルが破損しているよ");
                isFileRepair = true;
            }
            else
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fs))
                {
                    byte[] data = reader.ReadBytes((int)reader.BaseStream.Length);

                    rawdata = packer.Unpack<string>(data);
                }
            }
        }

        value = JsonUtility.FromJson<T>(rawdata);

    }

    //全てのロードを行う
    public void LoadAll()
    {
        // Only a stored step exactly equal to DAY_2_END loads the saved files. Any other value,
        // including the default 0, resets progress and starts from the bundled initial data.
        if (PlayerPrefs.GetInt("Tutorial", 0) == (int)Tutorial.Name.DAY_2_END)
        {
            Debug.Log("チュートリアルは終わっている");

            Load("UserInfo", ref userInfo, false);

            Load("Status", ref statuses, false);

            Load("EquipsData", ref equips, false);


        }
        else
        {
                       // Resetting the stored step to 0 means an unfinished tutorial always
                       // restarts from its first step.
                       PlayerPrefs.SetInt("Tutorial", 0);
            PlayerPrefs.Save();
            Debug.Log("チュートリアルは終わってない！");

            Load("UserInfo", ref userInfo, true);

            Load("Status", ref statuses, true);

            Load("EquipsData", ref equips, true);

            InitCharStatus();
        }



        // This is true only if one of the non-init loads above found its file missing.
        if (isFileRepair)
        {
            HttpManager.Instance.GetServerData();
        }
        else
        {
            HttpManager.Instance.IsRepair = true;
            DataManager.Instance.clientData.equips.EquipSpriteInit();
        }
    }

    /// <summary>
    /// Runs only on a fresh start, after the init loads have filled statuses. It levels each of the
    /// four characters to 1 from the master data's origin hp and power, then calls SetBattleStatus
    /// with that character's number and armour slot.
    /// </summary>
    private void InitCharStatus()
    {
        statuses.getHeroStatus().InitLevalUp(1, DataManager.Instance.masterData.initCharData.Hero.originHp, DataManager.Instance.masterData.initCharData.Hero.originPower);
        statuses.getSwordStatus().InitLevalUp(1, DataManager.Instance.masterData.initCharData.Sword.originHp, DataManager.Instance.masterData.initCharData.Sword.originPower);
        statuses.getSpearStatus().InitLevalUp(1, DataManager.Instance.masterData.initCharData.Spear.originHp, DataManager.Instance.masterData.initCharData.Spear.originPower);
        statuses.getWitchStatus().InitLevalUp(1, DataManager.Instance.masterData.initCharData.Witch.originHp, DataManager.Instance.masterData.initCharData.Witch.originPower);

        statuses.getHeroStatus().SetBattleStatus(61, (int)EqIndex.HERO_ARMOR);
        statuses.getSwordStatus().SetBattleStatus(71, (int)EqIndex.SWORD_ARMOR);
        statuses.getSpearStatus().SetBattleStatus(81, (int)EqIndex.SPEAR_ARMOR);
        statuses.getWitchStatus().SetBattleStatus(91, (int)EqIndex.WITCH_ARMOR);
    }

    /// <summary>
    /// Chooses a format by size: values above 10^16 use the scientific form below, values below
    /// 99999999 print as whole digits, and everything between goes through JapanManey. For example,
    /// 12345.6 gives "12346", and exactly 99999999 gives "9999万9999".
    /// </summary>
    public string doubleToDungeonString(double value)
    {
        //1*10^16
        if (value > 10000000000000000)
        {
            // Formatting with "#" gives just the integer digits, so the exponent is the digit
            // count minus one. For 2.5e17 the string has 18 digits, so digit is 17 and the result
            // is "2.500*10^17".
            string check = value.ToString("#");

            int digit = check.Length - 1;

            double OnePower = 1;

            for (int i = 0; i < digit; i++)
            {
                OnePower *= 10;
            }

            return (value / OnePower).ToString("f3") + "*10^" + digit;
        }

        //9999万以下は
        if (value < 99999999)
        {
            return value.ToString("f0");

        }
        else
        {
            return JapanManey(value);
        }
    }

    /// <summary>
    /// Splits the value into four-digit groups starting from the lowest, labels them with nothing,
    /// 万, 億 and 兆, and drops groups that are zero. For 123400005678 the groups are 5678, 0 and
    /// 1234, giving "1234億5678". The four labels cover values below 10^16, which is the range
    /// doubleToDungeonString sends here. A value of 0 returns an empty string.
    /// </summary>
    public string JapanManey(double value)
    {

        double val = value;
        string str = string.Empty;



        string[] unitlabel = { "", "万", "億", "兆" };

        for (int i = 0; i < unitlabel.Length; i++)
        {
            // Floor discards any fraction in the lowest group, so 5678.9 contributes 5678.
            double c = System.Math.Floor(val % 10000);
            val = System.Math.Floor(val / 10000);

            if (c > 0)
            {
                str = c + unitlabel[i] + str;
            }


            if (val <= 0) break;
        }

        return str;
    }
}
