/*
 * Name-entry screen that plays BGM 5 on Start. SceneTownChange writes the four input fields into
 * the hero, sword, spear and witch statuses and saves them. It then stops the music and requests
 * the Town scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameInputCheck : MonoBehaviour {

    private bool isCheckName;                           // ネーム入力チェック用
    [SerializeField]
    private InputField NameSword;                    // 名前入力欄欄の参照
    [SerializeField]
    private InputField NameWitch;                    // 名前入力欄欄の参照
    [SerializeField]
    private InputField NameHero;                    // 名前入力欄欄の参照
    [SerializeField]
    private InputField NameSpear;                    // 名前入力欄欄の参照

	void Start () {
        Singleton<AudioManager>.Instance.PlayBGM(BGMIndex.RESULT);
    }
    public void SceneTownChange()
    {
        //スターとステータスにテキスト代入
        Singleton<DataManager>.Instance.clientData.statuses.getHeroStatus().CharName = NameHero.text;
        Singleton<DataManager>.Instance.clientData.statuses.getSwordStatus().CharName = NameSword.text;
        Singleton<DataManager>.Instance.clientData.statuses.getSpearStatus().CharName = NameSpear.text;
        Singleton<DataManager>.Instance.clientData.statuses.getWitchStatus().CharName = NameWitch.text;
        // The save happens before the scene change is requested, so the names are stored before
        // Town loads.
        Singleton<DataManager>.Instance.clientData.Save(Singleton<DataManager>.Instance.clientData.statuses);

        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<SceneLoader>.Instance.SetLoadScene("Town");
    }
}
