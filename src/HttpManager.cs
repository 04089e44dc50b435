/*
 * Keeps one persistent game-server client across scenes. On first start it makes a random uuid and
 * password in PlayerPrefs. It then signs in, stores the returned member id as TMemberId, and has
 * the save data loaded a frame later. Upload and Restore copy the three save files to and from
 * /app/member/{id}/{file}, using the local file name plus ".json". Restore finishes by repairing
 * and reloading the client data. CheckFile is copied from IsRepair after each load, and isUpload
 * is false while an upload runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Persistent link to the game server (Title scene): signs the member in, has the save data loaded
/// once DataManager has started, uploads and restores the save files, hands out presents and posts
/// receipts. The server is GAME_SERVER_URL when set, else GameSettings.HOST_URL.
/// </summary>
public class HttpManager : Singleton<HttpManager>
{
    public NoahPathPresent noahPresent;

    [SerializeField]
    ShortLoad loading;

    public bool CheckFile { get; set; }
    public bool IsRepair { get; set; }
    /// <summary>
    /// Starts true, so callers that wait on it do not block before the first upload.
    /// </summary>
    public bool isUpload { get; private set; } = true;

    static readonly string[] saveFiles = { "UserInfo", "Status", "EquipsData" };
    static readonly Dictionary<string, string> jsonHeader = new Dictionary<string, string> { { "Content-Type", "application/json" } };

    public string HostUrl
    {
        // If GAME_SERVER_URL is set but empty, ?? does not fall back and the host becomes empty.
        // The trailing slash is trimmed because every path appended here starts with "/".
        get { return (System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? GameSettings.HOST_URL).TrimEnd('/'); }
    }

    void Awake()
    {
        // The reload is started on the kept instance, because this copy is destroyed right away
        // and its own coroutines would stop with it.
        if (this != Instance)
        {
            // Back on Title after the save data was wiped: load it again.
            if (!instance.CheckFile) instance.StartCoroutine(instance.LoadData());
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        // First start: the member's account, first day of play and ad clock.
        if (PlayerPrefs.GetString("TMemberUuid") == string.Empty)
        {
            // PlayDays and AdvTime get the same moment, written in the current culture's date
            // format.
            string now = System.DateTime.Now.ToString();
            PlayerPrefs.SetString("TMemberUuid", System.Guid.NewGuid().ToString());
            PlayerPrefs.SetString("TMemberPw", System.Guid.NewGuid().ToString());
            PlayerPrefs.SetString("PlayDays", now);
            PlayerPrefs.SetString("AdvTime", now);
            // Saved at once, so a crash before Unity's normal save cannot produce a second account
            // on the next start.
            PlayerPrefs.Save();
        }
        StartCoroutine(SignIn());
    }

    IEnumerator SignIn()
    {
        var account = new AccountData { uuid = PlayerPrefs.GetString("TMemberUuid"), pw = PlayerPrefs.GetString("TMemberPw") };
        var www = Post(HostUrl + "/app/member", JsonUtility.ToJson(account));
        yield return www;
        if (www.error == null)
        {
            // On failure, TMemberId keeps any earlier value or stays empty. Loading still goes
            // ahead below.
            PlayerPrefs.SetString("TMemberId", JsonUtility.FromJson<MemberIdData>(www.text).id.ToString());
            PlayerPrefs.Save();
        }
        else
        {
            Debug.Log("sign-in failed: " + www.error);
        }
        // Yielding the IEnumerator runs LoadData as a nested coroutine, so SignIn ends only after
        // it.
        yield return LoadData();
    }

    IEnumerator LoadData()
    {
        // A frame on, DataManager has run its Start.
        yield return null;
        // Cleared first, so CheckFile reflects only what this load sets.
        IsRepair = false;
        DataManager.Instance.clientData.LoadAll();
        // With a save file missing, GetServerData sets CheckFile once the data is back.
        CheckFile = IsRepair;
    }

    public string LoadAuthTMemberIdData()
    {
        return PlayerPrefs.GetString("TMemberId");
    }

    public void UploadMember()
    {
        StartCoroutine(Upload());
    }

    IEnumerator Upload()
    {
        // The flag is reset on every exit path below, including a failed file.
        isUpload = false;
        string id = LoadAuthTMemberIdData();
        foreach (string file in saveFiles)
        {
            string path = DataManager.Instance.PathSetting(file + ".json");
            // An empty member id skips every file, as does a missing file. Nothing is sent in
            // either case.
            if (id == string.Empty || !File.Exists(path)) continue;
            // Passing a body makes WWW send a POST with the raw file bytes.
            var www = new WWW(HostUrl + "/app/member/" + id + "/" + file, File.ReadAllBytes(path), null);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("upload failed: " + www.error);
                // The first failed file stops the rest of the upload.
                break;
            }
        }
        isUpload = true;
    }

    public void GetServerData()
    {
        StartCoroutine(Restore());
    }

    IEnumerator Restore()
    {
        // i only advances on success, at the write below. A file that keeps failing is retried
        // every 5 seconds without limit, and the later files wait behind it.
        for (int i = 0; i < saveFiles.Length;)
        {
            var www = new WWW(HostUrl + "/app/member/" + LoadAuthTMemberIdData() + "/" + saveFiles[i]);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("restore failed: " + www.error);
                yield return new WaitForSeconds(5f);
                continue;
            }
            string path = DataManager.Instance.PathSetting(saveFiles[i++] + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, www.bytes);
        }
        // Runs only after all three files are written. The fresh ClientData replaces the old
        // object before the files are read again.
        DataManager.Instance.UserDataRepair();
        DataManager.Instance.clientData = new ClientData();
        DataManager.Instance.clientData.LoadAll();
        CheckFile = IsRepair;
    }

    public void GetPresent()
    {
        StartCoroutine(Present());
    }

    IEnumerator Present()
    {
        string id = LoadAuthTMemberIdData();
        if (id == string.Empty) yield break;
        // int.Parse throws if the stored id is not a number.
        var www = Post(HostUrl + "/app/present", JsonUtility.ToJson(new MemberIdData { id = int.Parse(id) }));
        yield return www;
        if (www.error != null)
        {
            Debug.Log("present failed: " + www.error);
            yield break;
        }
        var items = JsonUtility.FromJson<GetItems>(www.text);
        // When nothing is pending, the user data is left unchanged and not saved.
        if (items.Ruby + items.Stone + items.Potion == 0) yield break;
        var user = DataManager.Instance.clientData.userInfo;
        user.AddRuby(items.Ruby);
        user.AddStone(items.Stone);
        user.AddPotion(items.Potion);
        DataManager.Instance.clientData.Save(user);
        // Only rubies bring up the popup, even when stones or potions were also given.
        if (items.Ruby > 0) noahPresent.Show(items.Ruby);
    }

    /// <summary>
    /// The callback gets the WWW even on failure, so the caller must check its error.
    /// </summary>
    public IEnumerator purchaseWWW(string url, string json, System.Action<WWW> callback)
    {
        var www = Post(url, json);
        yield return www;
        callback(www);
    }

    WWW Post(string url, string json)
    {
        return new WWW(url, Encoding.UTF8.GetBytes(json), jsonHeader);
    }

    public void ShowLoading()
    {
        loading.Show();
    }

    public void HideLoading()
    {
        // Cancels a pending timed hide from ShortLoadShow. Otherwise a later ShowLoading could be
        // hidden early by a leftover one-second timer.
        CancelInvoke("HideLoading");
        loading.Hide();
    }

    // A tap before the data is ready: the loader shows for a moment.
    public void ShortLoadShow()
    {
        loading.Show();
        Invoke("HideLoading", 1f);
    }
}
