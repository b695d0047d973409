/*
 * Window modes for the game settings; Bordered is the default.
 */
namespace NorsaVik.Settings.Enums
{
    public enum DisplayMode
    {
        Bordered,
        Fullscreen
    }
}
