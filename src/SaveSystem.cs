/*
 * Serializes ResourceManager's state to save.json in the persistent data path through JsonUtility,
 * and reads it back. Robots are written as indexes and resolved against ResourceManager.robots on
 * load, so the order of that array must stay stable between saves.
 */
using System;
using System.IO;
using UnityEngine;

public class SaveSystem : MonoBehaviour
{
    private class Data
    {
        public int currency = 0;
        public int[] boughtC;
        public int equippedC;

        public LevelData[] levelData;
        public PlayerSO oldPrimary;
        public float trialReset;
        public string exitTime;
        public int unlockedLevels;
        public bool played;
    }

    public void saveData(ResourceManager resources)
    {
        // With boughtC null nothing is written, and any earlier save file is left as it was.
        if (resources.boughtC != null)
        {
            Data data = new Data();
            data.currency = resources.currency;
            data.boughtC = new int[resources.boughtC.Count];
            for (int i = 0; i < resources.boughtC.Count; i++)
            {
                // equippedC is stored as the position of the equipped robot in boughtC; if that
                // robot isn't in the list, the field keeps its default of 0.
                if (resources.boughtC[i] == resources.equippedC)
                    data.equippedC = i;
                // Stores each robot as its purchaseNo, its index in robots, rather than as a
                // direct reference, because JsonUtility cannot write ScriptableObject references
                // as plain ids.
                data.boughtC[i] = resources.boughtC[i].purchaseNo;
            }
            data.levelData = resources.levelData;
            data.oldPrimary = resources.oldPrimary;
            data.trialReset = resources.trialReset;
            // exitTime is always the moment of saving, formatted by Convert.ToString with the
            // current culture, not the value held on ResourceManager.
            data.exitTime = Convert.ToString(DateTime.Now);
            data.unlockedLevels = resources.unlockedLevels;
            data.played = resources.played;
            var json = JsonUtility.ToJson(data);
            File.WriteAllText(Application.persistentDataPath + "/save.json", json);
        }
    }
    public void loadData(ResourceManager resources)
    {
        string path = Application.persistentDataPath + "/save.json";
        // Without a file, the fields keep their inspector values. Read or parse errors are not
        // caught here and reach ResourceManager.loadData.
        if (!File.Exists(path))
        {
            return;
        }

        Data data = JsonUtility.FromJson<Data>(File.ReadAllText(path));

        if (data != null)
        {
            resources.boughtC.Clear();

            for (int i = 0; i < data.boughtC.Length; i++)
            {
                resources.boughtC.Add(resources.robots[data.boughtC[i]]);
            }
            Array.Sort(data.boughtC);
            // The saved position is checked against the rebuilt list; if it is out of range,
            // equippedC keeps whatever it held before.
            if (data.equippedC < resources.boughtC.Count)
                resources.equippedC = resources.boughtC[data.equippedC];
            resources.currency = data.currency;
            // The equipped robot is appended only when the saved list lacks it.
            if (!resources.boughtC.Contains(resources.equippedC))
                resources.boughtC.Add(resources.equippedC);
            resources.levelData = data.levelData;
            resources.trialReset = data.trialReset;
            resources.exitTime = data.exitTime;
            resources.oldPrimary = data.oldPrimary;
            resources.unlockedLevels = data.unlockedLevels;
            resources.played = data.played;
        }
    }
}
