/*
 * Holds the player's persistent state as a scene singleton. Awake publishes it as instance and
 * fills its fields through the SaveSystem on the same GameObject, and quitting writes them back
 * unless loading failed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
  [Header("References")]
  private static ResourceManager _instance;
  [Header("Data")]
  public List<PlayerSO> boughtC;
  public PlayerSO equippedC;
  public int unlockedLevels = 0;
  public LevelData[] levelData;
  public PlayerSO oldPrimary;
  public float trialReset;
  public string exitTime;

  public DateTime _exitTime;
  public int currency;
  private bool canLoad = true;

  public PlayerSO[] robots;
  public AudioManager audioManager;
  public bool played = false;

  public static ResourceManager instance
  {
    get
    {
      return _instance;
    }
  }

  private void Awake()
  {
    _instance = this;
    loadData();
  }

  private void OnApplicationQuit()
  {
    if (canLoad)
      saveData();
    else
      Debug.Log("Couldn't save due to no valid 'canLoad' state.");
  }

  /// <summary>
  /// Every frame the equipped robot has trial cleared and trialUsed set, so trial flags set
  /// elsewhere on that robot last at most until the next Update.
  /// </summary>
  private void Update()
  {
    if (equippedC != null)
    {
      equippedC.trial = false;
      equippedC.trialUsed = true;
    }
  }

  public void saveData()
  {
    GetComponent<SaveSystem>().saveData(this);
  }
  public void loadData()
  {
    // A save that can't be read leaves canLoad false, so quitting won't overwrite it.
    try
    {
      GetComponent<SaveSystem>().loadData(this);
    }
    catch (Exception e)
    {
      canLoad = false;
      Debug.LogError("Couldn't load save: " + e.Message);
    }
  }

  /// <summary>
  /// Saves right after adding, so a reward is kept even if the application doesn't quit normally.
  /// </summary>
  public void currencyReward(int increment)
  {
    currency += increment;
    saveData();
  }
}
