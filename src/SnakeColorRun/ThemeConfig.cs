/*
 * Visual theme asset: maps color tags to colors and gives, per game mode and state, a prefab with
 * its height, plus a prefab per item type. Lookup methods scan the arrays in order and return the
 * first match. Unknown entries yield white or null rather than an error, so callers must handle
 * null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SnakeColorRun
{
    [CreateAssetMenu(menuName = "Theme Conifg", fileName = "ThemeConfig.asset")]
    public class ThemeConfig : ScriptableObject
    {
        public ColorTag[] blockColors;
        public GameObject backgroundPrefab;
        public GameObject snakeNodePrefab;
        public GameObject gameSoundPrefab;
        /// <summary>
        /// Several entries may share a mode; GetStateSetting searches all of them in order.
        /// </summary>
        public GameModeStateSetting[] modeSetting;
        public ItemSetting[] itemSetting;

        [System.Serializable]
        public sealed class StateSetting
        {
            [HideInInspector]
            public string stateName;
            public GameState state;
            public GameObject prefab;
            public float prefabHeight;
        }

        [System.Serializable]
        public sealed class GameModeStateSetting
        {
            [HideInInspector]
            public string gameMode;
            public GameMode mode;
            public StateSetting[] stateSetting;
        }

        /// <summary>
        /// Editor context-menu action that copies enum names into the hidden name fields; every
        /// mode entry needs a non-null stateSetting array.
        /// </summary>
        [ContextMenu("UpdateSettingNames")]
        public void UpdateSettingNames()
        {
            for (int i = 0; i < modeSetting.Length; i++)
            {
                modeSetting[i].gameMode = modeSetting[i].mode.ToString();
                for (int j = 0; j < modeSetting[i].stateSetting.Length; j++)
                {
                    modeSetting[i].stateSetting[j].stateName = modeSetting[i].stateSetting[j].state.ToString();
                }
            }

            for (int i = 0; i < itemSetting.Length; i++)
            {
                itemSetting[i].itemName = itemSetting[i].item.ToString();
            }
        }

        [System.Serializable]
        public sealed class ItemSetting
        {
            [HideInInspector]
            public string itemName;
            public ItemType item;
            public GameObject prefab;
        }

        public Color GetColor(string tag)
        {
            foreach (ColorTag colorItem in blockColors)
                if (tag == colorItem.tag) return colorItem.color;
            // A tag missing from blockColors comes back as white.
            return Color.white;
        }
        public StateSetting GetStateSetting(GameMode mode, GameState state)
        {
            foreach (GameModeStateSetting modeSetting in this.modeSetting)
            {
                if (modeSetting.mode == mode)
                {
                    foreach (StateSetting stateSetting in modeSetting.stateSetting)
                    {
                        if (stateSetting.state == state) return stateSetting;
                    }
                }
            }
            // Null when no entry for the mode has the state.
            return null;
        }
        public GameObject ItemPrefab(ItemType itemType)
        {
            foreach (ItemSetting item in itemSetting)
            {
                if (item.item == itemType) return item.prefab;
            }
            // Null when the item type has no prefab entry.
            return null;
        }
    }

    /// <summary>
    /// Pairs a color tag string with the color GetColor returns for it.
    /// </summary>
    [System.Serializable]
    public sealed class ColorTag
    {
        public string tag;
        public Color color;
    }
}
