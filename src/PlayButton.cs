/*
 * Drives a rewarded-video button. Start initializes AdstirVideoReward for one spot, points its
 * callbacks at this component and requests a video. loaded records whether a video is ready:
 * OnLoad sets it; completion, cancel and load failure clear it; failure and close request the next
 * video. Update redraws the icon every frame from loaded and DataManager.MovieAdvActive. A
 * finished video sends MovieReward to the AdvManager object and stores the time it was watched.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayButton : MonoBehaviour
{
    private const string media = "YOUR_ADSTIR_MEDIA_ID";
    /// <summary>
    /// Spot ID passed to Init, Load and Show; the callbacks receive it back but do not use it.
    /// </summary>
    private const int spot = 5;

    private AdstirVideoReward videoReward;
    private bool loaded;
    /// <summary>
    /// Set on pause so that the next Update, which runs once the app is running again, sends
    /// AndroidResume a single time.
    /// </summary>
    private bool was_paused;
    [SerializeField]private Text TimeText;
    [SerializeField]private Image tex;

    public void Start()
    {
        if(Singleton<DataManager>.Instance.MovieAdvActive())
        {
            ActiveMovieIcon();
        }
        else
        {
            NonActiveMovieIcon();
        }

        var userId = Singleton<HttpManager>.Instance.LoadAuthTMemberIdData();
        AdstirVideoReward.SetMediaUserID(userId);
        AdstirVideoReward.Init(media, new int[] { spot });

        // The callbacks are assigned after Init and before Load, so the first load result reaches
        // OnLoad or OnFailToLoad.
        AdstirVideoReward.OnLoad = OnLoad;
        AdstirVideoReward.OnStart = OnStart;
        AdstirVideoReward.OnFailToLoad = OnFailToLoad;
        AdstirVideoReward.OnComplete = OnComplete;
        AdstirVideoReward.OnCancel = OnCancel;
        AdstirVideoReward.OnClose = OnClose;

        Load();
    }

    public void Load()
    {
        if (!loaded) {
            Debug.Log("動画がロードされていないのでロード[ADSTIR] Loaded.");
            AdstirVideoReward.Load(spot);
        }
    }

    /// <summary>
    /// Plays only when a video is ready; otherwise it shows a retry dialog whose callback does
    /// nothing.
    /// </summary>
    public void Show()
    {
      if (loaded == true) {
          Debug.Log("[debug Adv]動画を再生しました");
          AdstirVideoReward.Show(spot);
      }else{
          Debug.Log("[debug Adv]動画再生できませんでした");
          DialogManager.Instance.SetLabel("Yes","No","Close");
          DialogManager.Instance.ShowSubmitDialog("動画が再生できませんでした。しばらく経ってからリトライしてください。", result => { return; });
      }
    }

    public void OnLoad(int spot)
    {
        Debug.Log("[ADSTIR] Loaded.");
        loaded = true;
    }

    public void OnStart(int spot)
    {
        Debug.Log("[ADSTIR] Start.");
        Singleton<AudioManager>.Instance.PauseBGM();
    }

    public void OnFailToLoad(int spot)
    {
        Debug.Log("[ADSTIR] Failed to load.");
        loaded = false;
        // Requests a new video at once, since loaded is now false.
        Load();
    }

    public void OnComplete(int spot)
    {
        Debug.Log("[ADSTIR] Rewarded");
        loaded = false;
        // Find returns null when no active object is named AdvManager, and SendMessage needs a
        // MovieReward method on that object.
        GameObject.Find("AdvManager").SendMessage("MovieReward");
        SavePushTime();
    }

    public void OnCancel(int spot)
    {
        Debug.Log("[ADSTIR] Canceld.");
        loaded = false;
    }

    public void OnClose(int spot)
    {
        Debug.Log("[ADSTIR] Interstitial Closed.");
        Singleton<AudioManager>.Instance.RestartBGM();
        Load();
    }

    public void OnApplicationPause()
    {
        Debug.Log("[ADSTIR] AndroidPause.");
        was_paused = true;
        AdstirVideoReward.AndroidPause();
    }

    public void Update()
    {
        if (was_paused) {
            Debug.Log("[ADSTIR] AndroidResume.");
            was_paused = false;
            AdstirVideoReward.AndroidResume();
        }
        // Only a loaded video with MovieAdvActive true enables the icon; every other case greys it
        // out and shows either the wait time or the loading label.
        if (loaded)
        {
            if(Singleton<DataManager>.Instance.MovieAdvActive())
            {
                ActiveMovieIcon();
            }
            else
            {
                TimeText.text = Singleton<DataManager>.Instance.WaitAdvTime();
                NonActiveMovieIcon();
            }
        }
        else
        {
            TimeText.text = "ロード中";
            NonActiveMovieIcon();
        }
    }

    /// <summary>
    /// The active style makes the icon clickable and hides TimeText; NonActiveMovieIcon reverses
    /// all three settings.
    /// </summary>
    public void ActiveMovieIcon()
    {
        tex.raycastTarget = true;
        tex.color = Color.white;
        TimeText.color = Color.clear;
    }

    public void NonActiveMovieIcon()
    {
        tex.raycastTarget = false;
        tex.color = Color.gray;
        TimeText.color = Color.white;
    }
    
    private void SavePushTime()
    {
        DataManager.Instance.startTime = System.DateTime.Now;
        // DateTime.ToString uses the current culture's format, so code that parses AdvTime has to
        // use the same culture.
        PlayerPrefs.SetString("AdvTime",System.DateTime.Now.ToString());
    }
    
}
