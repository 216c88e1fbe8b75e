/*
 * Keeps one persistent analytics object that starts the AppsFlyer and Facebook SDKs, keeps play
 * time and a session count in PlayerPrefs, and sends gameplay events to both services. Awake loads
 * the stored values and raises the setup flag, and only then sends the start event; static calls
 * made before that are dropped. The static level and tutorial methods bump per-session counters
 * and go through LogEventgeneric, which attaches a snapshot of level, times and counters to each
 * event.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;


public class AnalyticsManager : MonoBehaviour
{
    public static AnalyticsManager instance;


    private static float totalPlay;
    private static int sessionCount;

    public static int victories;
    public static int losses;
    public static int skipped;

    private static bool setup=false;

    private static InitDelegate m;

    private void Awake()
    {

        // A second copy, such as one placed in a reloaded scene, removes itself, so the counters
        // and SDK setup happen once per run.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);


        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY","AppsFlyerTrackerCallbacks");

        // Initialize the Facebook SDK
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            //Handle FB.Init
            FB.Init(() => {
                FB.ActivateApp();
            });
        }

        // Play time from earlier runs; this run's Time.time is added to it whenever events are
        // built and again on quit.
        if(PlayerPrefs.HasKey("TotalPlay"))
        {
            totalPlay = PlayerPrefs.GetFloat("TotalPlay");
        }
        else
        {
            totalPlay = 0f;
        }

        // Each first Awake counts one more session, so a stored 4 becomes 5 and is saved straight
        // away.
        if(PlayerPrefs.HasKey("SessionCount"))
        {
            sessionCount = PlayerPrefs.GetInt("SessionCount") + 1;

            PlayerPrefs.SetInt("SessionCount", sessionCount);
        }
        else
        {
            sessionCount = 1;
            PlayerPrefs.SetInt("SessionCount", sessionCount);
        }

        victories = 0;
        losses = 0;
        skipped = 0;


        // Must come before ApplicationStart, whose event would otherwise be discarded by the setup
        // check.
        setup = true;

        ApplicationStart();
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    public static void LogEventgeneric(string eventName ,string description)
    {
        if (!setup) return;

        // Facebook gets typed values plus session time, while the AppsFlyer copy below carries the
        // same numbers as strings and has no session time.
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues["fb_description"] = description;
        eventValues["fb_level"] = SceneManager.GetActiveScene().buildIndex;
        eventValues["Session Time"] = Time.time;
        // Example: 120 s into this run with 3000 s stored from earlier runs reports 3120.
        eventValues["Total Play Time"] = Time.time + totalPlay;
        eventValues["Levels Won This Session"] = victories;
        eventValues["Levels Lost This Session"] = losses;
        eventValues["Levels Skipped This Session"] = skipped;

        FB.LogAppEvent(eventName,null,eventValues);


        Dictionary<string, string> afValues = new Dictionary<string, string>();
        afValues.Add("Description", description);
        afValues.Add("Level", (SceneManager.GetActiveScene().buildIndex) + "");
        afValues.Add("Total Play Time", (Time.time + totalPlay) + "");
        afValues.Add("Levels Won This Session", victories + "");
        afValues.Add("Levels Lost This Session", losses + "");
        afValues.Add("Levels Skipped This Session", skipped + "");

        AppsFlyer.trackRichEvent(eventName, afValues);
    }

    public static void LevelCompleted()
    {
        victories++;

        // A win sends two events: one named after the level, e.g. "Level 3 Completed" for build
        // index 3, and one standard achieved-level event.
        LogEventgeneric("Level "+ SceneManager.GetActiveScene().buildIndex+" Completed", "level won");
        LogEventgeneric("fb_mobile_level_achieved", "level won");
    }

    public static void LevelLost()
    {
        losses++;

        LogEventgeneric("LevelFail", "level lost");
    }

    public static void LevelSkip()
    {
        skipped++;

        LogEventgeneric("LevelSkip", "level skipped");
    }

    public static void TutorialComplete(int nr)
    {
        LogEventgeneric("fb_mobile_tutorial_completion", "tutorial #"+nr);
    }

    public static void ApplicationStart()
    {
        LogEventgeneric("fb_mobile_activate_app", "app started");
    }

    public static void ApplicationQuit()
    {
        LogEventgeneric("AppQuit", "app quitted");
    }

    private void OnApplicationQuit()
    {
        ApplicationQuit();

        // Time.time counts from this run's start, so adding the earlier total keeps a running sum
        // across runs.
        PlayerPrefs.SetFloat("TotalPlay", Time.time + totalPlay);
    }
}
