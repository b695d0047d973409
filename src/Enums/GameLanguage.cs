/*
 * Languages the game can run in; settings default to English.
 */
namespace NorsaVik.Settings.Enums
{
    public enum GameLanguage
    {
        Dutch,
        English,
        German
    }
}
