// Stand-in for the Facebook SDK for Unity (written for this project, not the SDK's code): no network
// and no sign-in. Init calls back at once, app events are printed with their parameters, and a token
// refresh answers that no user is logged in.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface IAccessTokenRefreshResult : IResult { }

    class AccessTokenRefreshResult : IAccessTokenRefreshResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
    }

    public static class AppEventName
    {
        public const string UnlockedAchievement = "fb_mobile_achievement_unlocked";
    }

    public static class AppEventParameterName
    {
        public const string Description = "fb_description";
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>The app's id, as the SDK's settings would hold it.</summary>
        public static string AppId { get; set; } = "YOUR_FB_APP_ID";

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("FB: app activated");

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Debug.Log("FB event " + logEvent + (valueToSum.HasValue ? " " + valueToSum : "") + " {" +
                string.Join(", ", (parameters ?? new Dictionary<string, object>()).Select(p => p.Key + ": " + p.Value)) + "}");

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null) =>
                callback?.Invoke(new AccessTokenRefreshResult { Error = "No user is logged in: the access token can't be refreshed" });
        }
    }
}

namespace Facebook.Unity.Example
{
    /// <summary>A menu drawn with IMGUI: OnGUI calls GetGui, then shows the status.</summary>
    public abstract class MenuBase : MonoBehaviour
    {
        protected string Status { get; set; } = "Ready";

        protected abstract void GetGui();

        protected bool Button(string label) => GUILayout.Button(label);

        protected void HandleResult(IResult result)
        {
            Status = result == null ? "Null Response" : !string.IsNullOrEmpty(result.Error) ? "Error - Check log for details" : "Success - Check log for details";
            LogView.AddLog(result == null ? "Null Response" : "Result: " + (result.Error ?? result.RawResult));
        }

        void OnGUI()
        {
            GetGui();
            GUILayout.Label("Status: " + Status);
        }
    }

    public static class LogView
    {
        public static List<string> lines = new List<string>();

        public static void AddLog(string log)
        {
            lines.Add(log);
            Debug.Log("log: " + log);
        }
    }
}
