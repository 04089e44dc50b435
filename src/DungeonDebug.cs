/*
 * Debug controls for saved progress. StageMath shifts the highest reached stage with a floor of 1,
 * and TutorialClear writes a fixed post-tutorial state; both persist through clientData.AllSave.
 * DateDelete wipes preferences and save files, then quits.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class DungeonDebug : MonoBehaviour
{
    [SerializeField]
    Text stagetext;

    private void Start()
    {
        stagetext.text = "下記のボタンをどれか押して!";
    }

    public void StageMath(int value)
    {
        // Example: at MaxStage 3, value -5 gives -2, so the stage becomes 1, and value +2 gives 5.
        // A sum of exactly 1 also takes the else branch.
        if(Singleton<DataManager>.Instance.clientData.userInfo.MaxStage + value > 1)
        {
            Singleton<DataManager>.Instance.clientData.userInfo.MaxStage += value;
        }
        else
        {
            Singleton<DataManager>.Instance.clientData.userInfo.MaxStage = 1;
        }

        stagetext.text = "現在の最大到達ステージ\n" + Singleton<DataManager>.Instance.clientData.userInfo.MaxStage;
        Singleton<DataManager>.Instance.clientData.AllSave();
    }

    public void TutorialClear()
    {
     

        // Marks the tutorial as reached DAY_2_END, then sets stage 2, levels the hero from master
        // initial values, marks equip 61 bought and adds 500 money.
        PlayerPrefs.SetInt("Tutorial", (int)Tutorial.Name.DAY_2_END);
        PlayerPrefs.Save();

        Singleton<DataManager>.Instance.clientData.userInfo.MaxStage = 2;
        Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().LevalUp(1,
            Singleton<DataManager>.Instance.masterData.initCharData.Hero.originHp,
            Singleton<DataManager>.Instance.masterData.initCharData.Hero.power);
        Singleton<DataManager>.Instance.clientData.equips.GetData(61).isBuy = true;
        Singleton<DataManager>.Instance.clientData.userInfo.AddManey(500);
        Singleton<DataManager>.Instance.clientData.AllSave();
    }

    public void DateDelete()
    {
        Debug.Log("ユーザーデータの削除");
        PlayerPrefs.DeleteAll();
        // Files that are not present are skipped.
        if (File.Exists(Application.persistentDataPath + "/UserData/UserInfo.json"))
        {
            File.Delete(Application.persistentDataPath + "/UserData/UserInfo.json");
        }
        if(File.Exists(Application.persistentDataPath + "/UserData/Status.json"))
        {
            File.Delete(Application.persistentDataPath + "/UserData/Status.json");
        }
        if(File.Exists(Application.persistentDataPath + "/UserData/EquipsData.json"))
        {
            File.Delete(Application.persistentDataPath + "/UserData/EquipsData.json");
        }
        if (File.Exists(Application.temporaryCachePath + "Temporary.json"))
        {
            File.Delete(Application.temporaryCachePath + "Temporary.json");
        }
        // The app quits so that no data still held in memory is written back; with CheckFile
        // cleared, DataManager's quit hook saves nothing.
        Singleton<HttpManager>.Instance.CheckFile = false;
        Application.Quit();
    }
}
