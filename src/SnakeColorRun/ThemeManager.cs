/*
 * Holds the selectable themes and the current one by name, and tells GameManager to rebuild its
 * sound manager whenever the name changes; Start selects the first theme.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace SnakeColorRun
{
    public class ThemeManager : MonoBehaviour
    {
        [System.Serializable]
        public sealed class ThemeSetting
        {
            public ThemeConfig theme;
            public int unlockPrice;
        }

        public ThemeSetting[] themeSettings;

        private string currentTheme;
        public ThemeConfig CurrentTheme
        {
            get
            {
                foreach (var setting in themeSettings)
                {
                    // Themes are matched by asset name; with no match, including before Start
                    // runs, the first setting's theme is returned.
                    if (setting.theme.name == currentTheme)
                    {
                        return setting.theme;
                    }
                }

                return themeSettings[0].theme;
            }

            set
            {
                // Assigning a theme with the current name does nothing, so OnThemeChanged runs
                // only on a real change.
                if (value.name != currentTheme)
                {
                    currentTheme = value.name;
                    GameManager.instance.OnThemeChanged();
                }
            }
        }

        void Start()
        {
            CurrentTheme = themeSettings[0].theme;
        }
    }
}
