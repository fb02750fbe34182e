/*
 * Inspector-edited asset holding run settings: per-state timing and item weights, snake speed,
 * scoring and item spawn odds. SwitchState looks up a state's setting and rebuilds a private slot
 * table from its item weights. RandomItem samples that table, so it returns None until SwitchState
 * has built one. The color helpers pick tags from colorTags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SnakeColorRun
{
    [CreateAssetMenu(menuName = "Game Play Conifg", fileName = "GamePlayConfig.asset")]
    public class GamePlayConfig : ScriptableObject
    {
        [Header("General Setting")]
        public int numRunningLanes = 5;
        /// <summary>
        /// Snake and food colors come only from the first numColors entries of colorTags, so it
        /// must not exceed colorTags.Length.
        /// </summary>
        public int numColors = 6;
        public string[] colorTags; // in sequence

        [Header("Game State Setting")]
        public StateSetting[] stateSettings;

        public int bossTimePeriod;

        [Header("Snake Setting")]
        public int initialSnakeLength = 4;
        public float speedUpPeriod = 5;
        public float speedMultiplier = 1.2f;

        [Header("Scoring Setting")]
        public int blockBreakScore = 1;

        [Header("Settings for item generations")]
        public float rainbowFoodProbability = 0.1f;
        public float itemDensity = 0.5f;
        public float itemDensityUpPeriod = 5;
        public float itemDensityMultiplier = 1.05f;
        private ItemType[] itemSlots;

        public StateSetting this[GameState state]
        {
            get
            {
                foreach (StateSetting s in stateSettings)
                    if (s.state == state) return s;
                // Falls back to the first setting when no entry matches the state.
                return stateSettings[0];
            }
        }

        public StateSetting SwitchState(GameState state)
        {
            StateSetting setting = this[state];
            ItemWeight[] itemWeights = setting.itemWeights;
            if (itemWeights == null || itemWeights.Length == 0)
            {
                itemSlots = null;
                return setting;
            }

            int weightSum = 0;
            foreach (var item in itemWeights)
                weightSum += item.weight;

            // Each item fills as many slots as its weight, so a uniform slot pick in RandomItem is
            // a weighted pick. With weights A=2, B=0, C=3, s starts at 2 and slots 0-1 get A. At
            // i=2 the while loop steps past B, where s stays 2, to C, where s becomes 5, so slots
            // 2-4 get C.
            itemSlots = new ItemType[weightSum];
            int current = 0;
            int s = itemWeights[0].weight;
            for (int i = 0; i < itemSlots.Length; i++)
            {
                while (i == s)
                {
                    current++;
                    s += itemWeights[current].weight;
                }
                itemSlots[i] = itemWeights[current].item;
            }

            return setting;
        }

        public string RandomBlockColor()
        {
            // Integer Random.Range excludes the upper bound, so any index of colorTags can come
            // out, including those past numColors.
            int i = Random.Range(0, colorTags.Length);
            return colorTags[i];
        }
        public string RandomSnakeColor()
        {
            int i = Random.Range(0, numColors);
            return colorTags[i];
        }
        public string RandomFoodColor()
        {
            // Rainbow is tried first, so it comes up with about rainbowFoodProbability and the
            // plain colors share the rest.
            if (MyUtils.RandomBool(rainbowFoodProbability)) return RainbowTag;

            int i = Random.Range(0, numColors);
            return colorTags[i];
        }
        public ItemType RandomItem()
        {
            if (itemSlots == null) return ItemType.None;
            int i = Random.Range(0, itemSlots.Length);
            return itemSlots[i];
        }

        private static string RainbowTag = "Rainbow";
        [System.Serializable]
        public sealed class StateSetting
        {
            [HideInInspector]
            public string stateName;
            public GameState state;
            public float minRunningTime;
            public float maxRunningTime;
            public ItemWeight[] itemWeights;

            public float RandomRunningTime()
            {
                return Random.Range(minRunningTime, maxRunningTime);
            }
        }

        [System.Serializable]
        public sealed class ItemWeight
        {
            [HideInInspector]
            public string itemName;
            public ItemType item;
            public int weight;
        }

        [ContextMenu("UpdateSettingNames")]
        public void UpdateSettingNames()
        {
            // Copies enum names into the hidden name fields; every state needs a non-null
            // itemWeights array.
            for (int i = 0; i < stateSettings.Length; i++)
            {
                stateSettings[i].stateName = stateSettings[i].state.ToString();
                for (int j = 0; j < stateSettings[i].itemWeights.Length; j++)
                {
                    stateSettings[i].itemWeights[j].itemName = stateSettings[i].itemWeights[j].item.ToString();
                }
            }
        }

    }
}
