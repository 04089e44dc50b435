// Stand-in for the NoahPass SDK (NoahUnity): a reachable service; results go through NoahHandler's messages.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace NoahUnity
{
    public class Noah
    {
        public enum BannerSize { Size_320x480, Size_320x560 }
        public enum Orientation { Landscape }
        public enum RewardEffect { Line }
        public enum ResultState { Unconnected, Failure, Success, Ok, Close, Change, CommitOver }

        public static readonly Noah Instance = new Noah();
        readonly Dictionary<string, Action<Hashtable>> waiting = new Dictionary<string, Action<Hashtable>>();
        readonly HashSet<string> committed = new HashSet<string>();
        bool connected, debug;

        public static ResultState ConvertResultState(int result) { return (ResultState)result; }

        // The native side sends the result code to the handler object, which hands it to the waiting callback.
        void Answer(string message, Action<Hashtable> callBack, ResultState result)
        {
            waiting[message] = callBack;
            PluginRunner.Later(() => { if (NoahHandler.current != null) NoahHandler.current.gameObject.SendMessage(message, ((int)result).ToString()); });
        }

        internal void Deliver(string message, string arg)
        {
            if (!waiting.TryGetValue(message, out var callBack)) return;
            waiting.Remove(message);
            callBack?.Invoke(new Hashtable { { "result", arg } });
        }

        public void Connect(string consumerKey, string secretKey, Action<Hashtable> callBack)
        {
            // Keys are not checked and nothing is sent over the network, so the answer is Success
            // on a later frame, whereas the NoahPass SDK contacts its service to connect.
            Console.WriteLine("[Noah] Connect " + consumerKey);
            connected = true;
            Answer("OnConnect", callBack, ResultState.Success);
        }

        public void Connect(string consumerKey, string secretKey, string actionId, Action<Hashtable> callBack)
        {
            Console.WriteLine("[Noah] Connect " + consumerKey + " commit " + actionId);
            connected = true;
            Answer("OnConnect", callBack, committed.Add(actionId) ? ResultState.Success : ResultState.CommitOver);
        }

        public void Commit(string actionId, Action<Hashtable> callBack)
        {
            Console.WriteLine("[Noah] Commit " + actionId);
            Answer("OnCommit", callBack, !connected ? ResultState.Unconnected : committed.Add(actionId) ? ResultState.Success : ResultState.CommitOver);
        }

        public void SetGUID(string guid, Action<Hashtable> callBack)
        {
            Console.WriteLine("[Noah] SetGUID " + guid);
            Answer("OnGUID", callBack, connected ? ResultState.Success : ResultState.Unconnected);
        }

        public void Suspend() { Console.WriteLine("[Noah] Suspend"); }
        public void Resume() { Console.WriteLine("[Noah] Resume"); }
        public void SetDebugMode(bool mode) { Console.WriteLine("[Noah] SetDebugMode " + mode); debug = mode; }
        public bool GetDebugMode() { return debug; }
        public bool GetOfferFlag() { return connected; }

        public void ShowBannerView(BannerSize size, int x, int y, Action<Hashtable> callBack)
        {
            // Only prints; no banner is drawn, unlike the SDK, which shows a banner view on
            // screen.
            Console.WriteLine("[Noah] ShowBannerView " + size + " at " + x + "," + y);
            Answer("OnBannerView", callBack, connected ? ResultState.Success : ResultState.Unconnected);
        }

        public void GetBannerView(BannerSize size, int x, int y, Action<Hashtable> callBack)
        {
            Console.WriteLine("[Noah] GetBannerView " + size + " at " + x + "," + y);
            Answer("OnBannerView", callBack, connected ? ResultState.Success : ResultState.Unconnected);
        }

        public void CloseBanner() { Console.WriteLine("[Noah] CloseBanner"); }

        public void Offer(string guid, Orientation orientation, Action<Hashtable> callBack) { Offer(guid, orientation, null, callBack); }

        public void Offer(string guid, Orientation orientation, string tag, Action<Hashtable> callBack)
        {
            // Only prints; no offer wall opens, unlike the SDK, which shows its offer view.
            Console.WriteLine("[Noah] Offer " + guid + " " + orientation + (tag == null ? "" : " " + tag));
            Answer("OnOffer", callBack, connected ? ResultState.Success : ResultState.Unconnected);
        }

        public void SetRewardEffect(RewardEffect effect) { Console.WriteLine("[Noah] SetRewardEffect " + effect); }

        public void ShowRewardView(int x, int y, Action<Hashtable> callBack)
        {
            Console.WriteLine("[Noah] ShowRewardView at " + x + "," + y);
            Answer("OnRewardView", callBack, connected ? ResultState.Success : ResultState.Unconnected);
        }
    }

    // The object the SDK sends its messages to; hands each result to the callback waiting for it.
    public class NoahHandler : MonoBehaviour
    {
        public static string consumer_key, secret_key, action_id, app_name;
        public static bool NoahDebug;
        internal static NoahHandler current;

        public void Awake() { current = this; DontDestroyOnLoad(gameObject); }
        public void OnDestroy() { }
        public void On15minutes() { }
        public void OnCommit(string arg) { Noah.Instance.Deliver(nameof(OnCommit), arg); }
        public void OnConnect(string arg) { Noah.Instance.Deliver(nameof(OnConnect), arg); }
        public void OnDelete(string arg) { }
        public void OnGetPoint(string arg) { }
        public void OnGUID(string arg) { Noah.Instance.Deliver(nameof(OnGUID), arg); }
        public void OnPurchased(string arg) { }
        public void OnUsedPoint(string arg) { }
        public void OnBannerView(string arg) { Noah.Instance.Deliver(nameof(OnBannerView), arg); }
        public void OnReview(string arg) { }
        public void OnRewardView(string arg) { Noah.Instance.Deliver(nameof(OnRewardView), arg); }
        public void OnOffer(string arg) { Noah.Instance.Deliver(nameof(OnOffer), arg); }
        public void OnShop(string arg) { }
        public void NoahBannerWallViewControllerDidFnish(string arg) { }
        public void NoahOfferViewControllerDidDisappear(string arg) { }
    }
}
