using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the challenge stars, six per level for six levels, across runs, and the rewards the level
/// scene gives for them. The static values are what StateMachine reads.
/// </summary>
public class AchievementController : MonoBehaviour
{
    public static AchievementController _instance;

    public static int[] _level0Stars = new int[6];
    public static int[] _level1Stars = new int[6];
    public static int[] _level2Stars = new int[6];
    public static int[] _level3Stars = new int[6];
    public static int[] _level4Stars = new int[6];
    public static int[] _level5Stars = new int[6];

    // All 36 stars in level order, and the values they are compared against after a run.
    public static int[] _challengeCompletion = new int[36];
    public static int[] _previousCompletion = new int[36];

    public static int[] _singleShotReward = new int[3];
    public static bool _tutorialLevel;

    [Header("Game Data")]
    [SerializeField] private int[] singleShotReward = new int[3];
    [SerializeField] private bool tutorialLevel;

    [Header("UI")]
    [SerializeField] private Text levelText;
    [SerializeField] private Text rewardText;

    [Serializable]
    private class Stars
    {
        public int[] stars;
    }

    private static string path
    {
        get { return Application.persistentDataPath + "/stars.json"; }
    }

    private static int[][] levels
    {
        get { return new[] { _level0Stars, _level1Stars, _level2Stars, _level3Stars, _level4Stars, _level5Stars }; }
    }

    private void Awake()
    {
        _instance = this;
        _singleShotReward = singleShotReward;
        _tutorialLevel = tutorialLevel;
        // Stars saved by an earlier run come back, and count as already completed.
        if (File.Exists(path))
        {
            int[] stars = JsonUtility.FromJson<Stars>(File.ReadAllText(path)).stars;
            for (int i = 0; i < levels.Length; i++)
            {
                Array.Copy(stars, i * 6, levels[i], 0, 6);
            }
            _challengeCompletion = stars;
        }
    }

    public static void SaveToFile()
    {
        Stars data = new Stars();
        data.stars = levels.SelectMany(level => level).ToArray();
        File.WriteAllText(path, JsonUtility.ToJson(data));
    }

    public static void CompletedTutorial(bool firstTime)
    {
        // The tutorial's challenge is level 0's first star, earned the first time it is left.
        if (firstTime)
        {
            _level0Stars[0] = 1;
        }
    }

    public static void ResetCooldowns()
    {
        // The next entry into the level takes a fresh completion snapshot.
        SceneEntityTracking._hasEntered = false;
    }

    public void ShowReward(StateMachine _stateMachine)
    {
        rewardText.text = _stateMachine.score.ToString();
    }

    public void ShowLevel(int _level)
    {
        levelText.text = _level.ToString();
    }
}
