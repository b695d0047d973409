/*
 * Fixed launcher constants plus a lookup of the game's install folder in the 32-bit local-machine
 * registry view.
 */
using Microsoft.Win32;

namespace NorsaVik.Settings
{
    public static class AppSettings
    {
        public const string ActiveLauncherVersion = "2.1.9";
        public static readonly string ApiBaseUrl = "https://launcher-api.example/api";

        public const string QpangTweakToolDllFileName = "qpang-tweak-tool.dll";

        public static string InstallationDirectory
        {
            get
            {
                using RegistryKey? registryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\GameCapital\QPang\InstallPathList");
                // Null when the key or value is missing; the key is reopened on every read.
                return registryKey?.GetValue("QPangNL.main")?.ToString();
            }
        }
    }
}
