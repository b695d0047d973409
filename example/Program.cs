/*
 * Registers an install folder in the machine-wide registry when one is given, then reads it back
 * through AppSettings and stops if none is registered. Otherwise it loads GameSettings and prints
 * the loaded values. If a second argument is given, it sets the game language from that argument,
 * saves, and prints the values again.
 */
using System;
using System.IO;
using Microsoft.Win32;
using NorsaVik.Settings;
using NorsaVik.Settings.Enums;

namespace Example
{
    /// <summary>
    /// Usage: Example.exe [install-folder] [language]
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                // Registers the install folder as the game's installer does on Windows.
                using RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WOW6432Node\GameCapital\QPang\InstallPathList");
                // Path.GetFullPath makes a relative argument absolute against the current
                // directory, so "game" run from C:\x is stored as C:\x\game.
                registryKey.SetValue("QPangNL.main", Path.GetFullPath(args[0]));
            }

            string installationDirectory = AppSettings.InstallationDirectory;
            Console.WriteLine($"Install folder: {installationDirectory ?? "(none registered)"}");
            // GameSettings keeps its file under this folder, so without a registered folder there
            // is nothing to load.
            if (installationDirectory is null)
            {
                return;
            }

            GameSettings.Load();
            PrintSettings();

            if (args.Length > 1)
            {
                // Enum.Parse takes a case-sensitive member name or a numeric string, so "German"
                // and "2" both work here. An unknown name throws before anything is saved.
                GameSettings.Instance.GameLanguage = (GameLanguage)Enum.Parse(typeof(GameLanguage), args[1]);
                GameSettings.Save();
                Console.WriteLine("Saved.");
                PrintSettings();
            }
        }

        private static void PrintSettings()
        {
            GameSettings settings = GameSettings.Instance;
            Console.WriteLine($"GameLanguage: {settings.GameLanguage}");
            Console.WriteLine($"DisplayMode: {settings.DisplayMode}");
            Console.WriteLine($"ForceVSync: {settings.ForceVSync}");
            Console.WriteLine($"IsQpangTweakToolEnabled: {settings.IsQpangTweakToolEnabled}");
            Console.WriteLine($"IsIncreasedFovEnabled: {settings.IsIncreasedFovEnabled}");
        }
    }
}
