/*
 * Drives the level-select lobby. On Start it shows a lock over each level past the unlocked count.
 * A level button opens a panel filled with that level's challenge progress from ResourceManager,
 * and the back button closes that panel or leaves the scene.
 */
using Pathfinding;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelLobbyManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private GameObject[] levelLocks;
    [SerializeField] private GameObject levelPanel;
    [SerializeField] private GameObject[] challengeStars;
    [SerializeField] private Text[] challengeTexts;
    [SerializeField] private GameObject bossFight;
    [SerializeField] private GameObject[] totalStars;
    [SerializeField] private Text levelNo;
    [SerializeField] private GameObject homeBack;
    [SerializeField] private GameObject levelBack;
    [SerializeField] private Text[] challengeRewards;

    private int level;
    [SerializeField] private bool LorvoTia;

    [SerializeField] private GameObject[] levelBtns;

    private void Start()
    {
        configureLevels();
    }

    private void configureLevels()
    {
        lockLevels();
    }

    /// <summary>
    /// _level is used directly as an index into ResourceManager.instance.levelData, so it must be a
    /// valid index there.
    /// </summary>
    public void showLevelData(int _level)
    {
        level = _level;
        levelPanel.SetActive(true);
        homeBack.SetActive(false);
        levelBack.SetActive(true);

        configureData();
    }

    public void clickSFX()
    {
    }

    public void hideLevelData()
    {
        // Acts as a two-step back action: with the panel open it only closes it, and otherwise it
        // loads the levelMenu scene.
        if (levelPanel.activeSelf)
        {
            levelPanel.SetActive(false);
            homeBack.SetActive(true);
            levelBack.SetActive(false);
        }
        else
        {
            SceneManager.LoadScene("levelMenu");
        }
    }

    private void configureData()
    {
        levelNo.text = level.ToString();
        Challenge[] challenges = ResourceManager.instance.levelData[level].challenges;
        // The challenge count sets the loop, so challengeTexts, challengeRewards and
        // challengeStars each need at least that many entries. A challenge at 3 of 5 shows "3/5"
        // and no star, and at 5 of 5 the star appears.
        for (int i = 0; i < challenges.Length; i++)
        {
            challengeTexts[i].text = challenges[i].completion + "/" + challenges[i].requiredCompletion;
            challengeRewards[i].text = challenges[i].reward.ToString();
            challengeStars[i].SetActive(challenges[i].completion >= challenges[i].requiredCompletion);
        }
    }

    public void SceneChanger(string _scene)
    {
        SceneManager.LoadScene(_scene);
    }

    private void lockLevels()
    {
        for (int i = 0; i < levelLocks.Length; i++)
        {
            // A lock is visible only when its index exceeds unlockedLevels; with unlockedLevels 2,
            // locks 0 to 2 hide and locks from 3 onward show.
            levelLocks[i].SetActive(i > ResourceManager.instance.unlockedLevels);
        }
    }

    public void loadLevel()
    {
    }
}
