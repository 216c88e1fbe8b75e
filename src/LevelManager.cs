/*
 * Tracks each level's carrots and money in static fields behind a static instance set in Awake,
 * writes the HUD texts every frame, and moves to the next scene once the carrot target is met.
 * Pickups go through AddCarrots and AddMoney, which count after 0.33 s. The carrot path then
 * checks for a win, saves unlock progress to PlayerPrefs, and 0.6 s later loads the next scene and
 * commits this level's money to the saved total.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public static int points;
    public static int currentCarrots;
    public int maxLevelCarrots;

    public static int currentMoney;
    public static int allMoney;

    public Text[] carrots;
    public Text[] money;

    public Animator carrotHUD;
    public Animator moneyHUD;

    public static LevelManager instance;

    public Rect tutorialArea;
    public Rect playableArea;
    public Rect drawableArea;

    public List<GameObject> levels;

    public static Transform currentLevel;

    public bool lineTutorial;

    public int levelID, worldID;

    public static bool below;

    /// <summary>
    /// Statics outlive scene loads, so per-level counters are reset here. The last active entry in
    /// levels becomes currentLevel.
    /// </summary>
    private void Awake()
    {
        below = false;

        if (PlayerPrefs.HasKey("allMoney"))
            allMoney = PlayerPrefs.GetInt("allMoney");
        else { PlayerPrefs.SetInt("allMoney",0); allMoney = 0; }

        currentCarrots = 0;
        currentMoney = 0;
        instance = this;

        foreach(GameObject g in instance.levels)
        {
            if (g.activeSelf)
            {
                currentLevel = g.transform;
            }
        }
    }

    public static void ApplicationQuit()
    {
        PlayerPrefs.SetInt("allMoney", allMoney);
    }

    private void OnApplicationQuit()
    {
        ApplicationQuit();
    }

    public static void AddCarrots()
    {
        // Invoke finds the method by its name string, so the string and the method name must
        // match.
        instance.Invoke("AddCarrotsDelay",0.33f);
    }

    private void AddCarrotsDelay()
    {
        instance.carrotHUD.SetTrigger("bounce");
        currentCarrots++;
        CheckIfWin();
    }

    public static void AddMoney()
    {
        instance.Invoke("AddMoneyDelay", 0.33f);
    }

    private void AddMoneyDelay()
    {
        instance.moneyHUD.SetTrigger("bounce");
        currentMoney++;
    }

    public void Update()
    {
        foreach(Text t in carrots)
        {
            t.text = currentCarrots + "/" + maxLevelCarrots;
        }
        foreach(Text t in money)
        {
            // Shows the saved total plus this level's money, capped at 999 and zero-padded to
            // three digits, so 42 shows as 042.
            t.text = Mathf.Min(999, allMoney + currentMoney).ToString("000");
        }
    }

    public static float LevelCompletion()
    {
        return (float)currentCarrots / instance.maxLevelCarrots;
    }

    public static bool IsInPlayableArea(Vector2 v)
    {
        return instance.playableArea.Contains(v);
    }

    public static bool IsInDrawableArea(Vector2 v)
    {
        if (instance == null) return true;
        if (instance.lineTutorial)
            return instance.tutorialArea.Contains(v);
        else return instance.drawableArea.Contains(v);
    }

    /// <summary>
    /// Flips the active state of every level, then takes the last active one as currentLevel and
    /// toggles below.
    /// </summary>
    public static void SwitchLevel()
    {
        foreach(GameObject g in instance.levels)
        {
            g.SetActive(!g.activeSelf);
        }

        foreach (GameObject g in instance.levels)
        {
            if (g.activeSelf)
            {
                currentLevel = g.transform;
            }
        }

        below = !below;
    }

    public static void CheckIfWin()
    {
        if(currentCarrots >= instance.maxLevelCarrots)
        {
            MenuPanel.currentLevel = SceneManager.GetActiveScene().buildIndex + 1;

            // levelsUnlocked is only ever raised, to the next build index, never lowered.
            if (PlayerPrefs.HasKey("levelsUnlocked"))
            {
                if (PlayerPrefs.GetInt("levelsUnlocked") < SceneManager.GetActiveScene().buildIndex + 1)
                {
                    PlayerPrefs.SetInt("levelsUnlocked", SceneManager.GetActiveScene().buildIndex + 1);
                }
            }
            else
            {
                PlayerPrefs.SetInt("levelsUnlocked", SceneManager.GetActiveScene().buildIndex + 1);
            }

            instance.Invoke("LoadNextLevel",0.6f);
        }
    }

    private void LoadNextLevel()
    {
        AnalyticsManager.LevelCompleted();

        // Wraps past the last scene and skips index 0: with five scenes, leaving index 4 gives 5 %
        // 5 = 0, which becomes 1.
        int i = (SceneManager.GetActiveScene().buildIndex + 1) % SceneManager.sceneCountInBuildSettings;
        if (i == 0) i++;
        SceneManager.LoadScene(i);

        // LoadScene takes effect on a later frame, so these lines still run and add this level's
        // money to the saved total.
        allMoney += currentMoney;
        PlayerPrefs.SetInt("allMoney", allMoney);
    }
}
