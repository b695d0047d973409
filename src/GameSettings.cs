/*
 * Game options that the generic settings manager stores as GameSettings.json, with these values as
 * defaults for a new file.
 */
using NorsaVik.Settings.Enums;

namespace NorsaVik.Settings
{
    public class GameSettings : SettingsManager<GameSettings>
    {
        public GameLanguage GameLanguage { get; set; } = GameLanguage.English;
        public DisplayMode DisplayMode { get; set; }
        public byte ForceVSync { get; set; }

        public bool IsQpangTweakToolEnabled { get; set; }
        public bool IsIncreasedFovEnabled { get; set; }
    }
}
