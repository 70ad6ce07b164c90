// Stand-in for the Facebook SDK (Facebook.Unity.FB): Init succeeds and calls back at once,
// LogAppEvent writes the event, its value and its parameters to the log, and ShareLink answers
// cancelled (no Facebook here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public interface IShareResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    class ShareResult : IShareResult
    {
        public bool Cancelled => true;
        public string Error => null;
    }

    public static class FB
    {
        public static bool IsInitialized { get; internal set; }

        /// <summary>
        /// onHideUnity is never called here, unlike the SDK, which calls it when its own UI hides
        /// or shows the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("FB.ActivateApp");

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string args = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
            Debug.Log("FB.LogAppEvent " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + args);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("FB.ShareLink " + contentURL);
            callback?.Invoke(new ShareResult());
        }
    }
}
