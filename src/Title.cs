/*
 * Runs the title screen: caps the frame rate at 40, starts the title BGM and turns on panel taps
 * after one second. Update polls for the finished data download to start the pass connection
 * exactly once. It also shows the reconnect banner once, unless Login has already closed it. Login
 * closes any banner and picks the next scene from tutorial progress and saved temporary info.
 */
using UnityEngine;
using UnityEngine.UI;

public class Title : MonoBehaviour
{
   private Image panel;

   private bool isLogin = false;

   public bool mConnect = false;

   public bool mBanner = false;

   private bool isCloseBaner = false;

   // Use this for initialization
   void Awake()
   {
      Application.targetFrameRate = 40;
   }

   void Start()
   {
      // titleロゴコールと同時にBGMスタート
      Singleton<AudioManager>.Instance.PlayBGM(BGMIndex.TITLE);

      panel = GetComponent<Image>();
      // Calls PanelRay by name after one second, and only then does the panel begin receiving
      // taps.
      Invoke("PanelRay", 1.0f);

      Singleton<HttpManager>.Instance.IsRepair = false;
   }

   void Update()
   {
      // データダウンロード完了時
      if (Singleton<HttpManager>.Instance.CheckFile && !mConnect)
      {
         mConnect = true;
         Debug.Log("[NoahPass] せつぞく");

         // ノアパスの初期化開始
         Singleton<NoahPassController>.Instance.Connection();
      }

      // ノアパス再開時
      if (Singleton<NoahPassController>.Instance.Reconnect && !mBanner && !isCloseBaner)
      {
         Debug.Log("[NoahPass] バナー表示");
         mBanner = true;

         Singleton<NoahPassController>.Instance.StartRequestShowBanner();
      }
   }

   void PanelRay()
   {
      panel.raycastTarget = true;
   }

   /* ボタンイベント */
   /// <summary>
   /// タイトルからログインするイベント
   /// ログイン情報確認
   /// </summary>
   public void Login()
   {
      if (!isLogin)
      {
         // The loading display appears before the download check, so it shows even when the data
         // isn't ready and no scene change follows.
         Singleton<HttpManager>.Instance.ShortLoadShow();
         if (Singleton<HttpManager>.Instance.CheckFile)
         {
            if (Singleton<NoahPassController>.Instance.Reconnect && mBanner)
            {
               Debug.Log("[NoahPass] バナーを非表示に");
               NoahUnity.Noah.Instance.CloseBanner();
               mBanner = false;

               isCloseBaner = true;
            }
            Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);

            // チュートリアル最後までクリアしていたら
            if (PlayerPrefs.GetInt("Tutorial", 0) == (int)Tutorial.Name.DAY_2_END)
            {
               if (Singleton<DataManager>.Instance.TemporaryInfo.Exists)
               {
                  Singleton<SceneLoader>.Instance.SetLoadScene("Battle");
               }
               else
               {
                  Singleton<SceneLoader>.Instance.isTitleToTown = true;
                  Singleton<SceneLoader>.Instance.SetLoadScene("Town");
               }
            }
            else
            {
               // オープニングへ
               Singleton<SceneLoader>.Instance.SetLoadScene("Opeaning");
            }
         }
      }
   }
}
