/*
 * Holds the list of unlocked themes and persists it as JSON in an encrypted PlayerPrefs entry
 * under a hashed key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SnakeColorRun
{
    [System.Serializable]
    public class PlayerInventory
    {
        public List<string> unlockedThemes = new List<string>();

        public void Load()
        {
            // When the entry is missing, UEncryptPrefs stores an empty value under the key and
            // returns it.
            string jsonData = UEncryptPrefs.GetString("PlayerInventory", string.Empty);
            JsonUtility.FromJsonOverwrite(jsonData, this);
        }

        public void Save()
        {
            string jsonData = JsonUtility.ToJson(this);
            UEncryptPrefs.SetString("PlayerInventory", jsonData);
            PlayerPrefs.Save();
        }
    }
}
