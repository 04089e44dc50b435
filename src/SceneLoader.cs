/*
 * Persistent scene switcher. SetLoadScene records the target scene, or Title if DataManager
 * reports broken data, then opens the Loading scene; LoadSlider starts LoadScene by name.
 * LoadScene loads the target without activating it, optionally uploads member data and waits for
 * HttpManager's isUpload. It then activates the scene and frees unused assets.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SceneLoader : Singleton<SceneLoader>
{
    [SerializeField]
    AsyncOperation async;

    string oldSceneName;

    string scenename;

    public bool isTitleToTown;
    public bool isResultToTown;
    private bool isUpload = true;

    void Awake()
    {
        // One instance survives scene loads through the SceneLoader tag and DontDestroyOnLoad.
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("SceneLoader");
        // 起動中のシーンインスタンスが2以上なら、
        if (1 < gameObjects.Length)
        {
            //  新規インスタンスは自死する。
            Destroy(base.gameObject);
        }
        else
        {
            DontDestroyOnLoad(base.gameObject);
        }
    }

    public void SetLoadScene(string value)
    {
        if(Singleton<DataManager>.Instance.DataBreakCheck())
        {
            Singleton<DataManager>.instance.DirectoryDelete();
            Singleton<HttpManager>.instance.CheckFile = false;
            scenename = "Title";
            isUpload = false;
        }
        else
        {
            isUpload = true;
            scenename = value;
        }

        SceneManager.LoadScene("Loading");
    }

    IEnumerator LoadScene()
    {
        async = SceneManager.LoadSceneAsync(scenename);
        // Holding activation lets loading run during the upload; the scene cannot switch until
        // allowSceneActivation is true.
        async.allowSceneActivation = false;

        if (isUpload)
        {
            Singleton<HttpManager>.Instance.UploadMember();
        }

        while(!Singleton<HttpManager>.instance.isUpload)
        {
            yield return 0;
        }

        async.allowSceneActivation = true;
        Singleton<DataManager>.Instance.clientData.equips.EquipSpriteUnload();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        yield return async;
    }


    public float GetProgress()
    {
        return async.progress;
    }
}
