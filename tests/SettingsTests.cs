/*
 * Tests AppSettings and GameSettings against a fresh temporary install folder that is registered
 * in HKLM before each test. The tests cover the registry lookup, three Load cases (first use, an
 * existing file with a property missing, and a corrupt file) and three Save cases (overwrite, a
 * locked file and a read-only file).
 */
using System;
using System.IO;
using System.Text.Json;
using Microsoft.Win32;
using NorsaVik.Settings.Enums;
using Xunit;

namespace NorsaVik.Settings.Tests
{
    // Instance is static and the registry machine-wide: one class, so no test runs in parallel.
    public class SettingsTests : IDisposable
    {
        private const string InstallPathKey = @"SOFTWARE\WOW6432Node\GameCapital\QPang\InstallPathList";
        private const string InstallPathValue = "QPangNL.main";

        /// <summary>
        /// The GUID in "N" format makes a unique folder name for each test. The folder itself only
        /// appears once Load writes the settings file.
        /// </summary>
        private readonly string installFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is the path where GameSettings is expected to read and write its JSON.
        /// </summary>
        private string SettingsFile => Path.Combine(installFolder, "Launcher", "Settings", "GameSettings.json");

        /// <summary>
        /// xUnit builds a new instance for every test, so each test re-points the registry value at
        /// its own folder.
        /// </summary>
        public SettingsTests()
        {
            using RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(InstallPathKey);
            registryKey.SetValue(InstallPathValue, installFolder);
        }

        /// <summary>
        /// Only the folder is removed; the registry value still points at it until the next
        /// constructor overwrites it.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(installFolder))
            {
                Directory.Delete(installFolder, true);
            }
        }

        /// <summary>
        /// Reads the file into a separate object, so assertions check what is on disk rather than
        /// the shared Instance.
        /// </summary>
        private GameSettings ReadFile() => JsonSerializer.Deserialize<GameSettings>(File.ReadAllText(SettingsFile));

        [Fact]
        public void InstallationDirectory_ReadsRegisteredValue_NullWhenMissing()
        {
            Assert.Equal(installFolder, AppSettings.InstallationDirectory);

            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(InstallPathKey, true))
            {
                registryKey.DeleteValue(InstallPathValue);
            }

            Assert.Null(AppSettings.InstallationDirectory);
        }

        [Fact]
        public void Load_FirstUse_WritesFileMatchingInstance()
        {
            GameSettings.Load();

            Assert.True(File.Exists(SettingsFile));
            // Comparing the serialized forms checks every property without relying on GameSettings
            // equality.
            Assert.Equal(JsonSerializer.Serialize(GameSettings.Instance), JsonSerializer.Serialize(ReadFile()));
        }

        [Fact]
        public void Load_ExistingFile_ReadsValues_MissingPropertyKeepsDefault()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            // GameLanguage is omitted here, so English is expected as its default, and DisplayMode
            // 1 is expected to read as Fullscreen.
            File.WriteAllText(SettingsFile, "{ \"DisplayMode\": 1, \"ForceVSync\": 2, \"IsIncreasedFovEnabled\": true }");

            GameSettings.Load();

            Assert.Equal(GameLanguage.English, GameSettings.Instance.GameLanguage);
            Assert.Equal(DisplayMode.Fullscreen, GameSettings.Instance.DisplayMode);
            Assert.Equal(2, GameSettings.Instance.ForceVSync);
            Assert.True(GameSettings.Instance.IsIncreasedFovEnabled);
        }

        [Fact]
        public void Load_CorruptFile_RewritesFromInstanceAndLoads()
        {
            GameSettings.Load();
            // The instance is changed in memory only; after the corrupt file is detected, Load
            // rewrites it from this instance, so 3 shows up on disk and in memory.
            GameSettings.Instance.ForceVSync = 3;
            File.WriteAllText(SettingsFile, "{ not json");

            GameSettings.Load();

            Assert.Equal(3, ReadFile().ForceVSync);
            Assert.Equal(3, GameSettings.Instance.ForceVSync);
        }

        [Fact]
        public void Save_WritesChangedInstance()
        {
            GameSettings.Load();
            GameSettings.Instance.GameLanguage = GameLanguage.German;

            GameSettings.Save();

            Assert.Equal(GameLanguage.German, ReadFile().GameLanguage);
            // Checks for two-space indentation and that the enum is written as a number (German is
            // 2).
            Assert.Contains("\n  \"GameLanguage\": 2", File.ReadAllText(SettingsFile));
        }

        [Fact]
        public void Save_FileOpenElsewhere_Throws()
        {
            GameSettings.Load();

            // Opening the file with FileShare.None blocks Save's write, which must fail with an
            // IOException or a subtype.
            using (File.Open(SettingsFile, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.ThrowsAny<IOException>(() => GameSettings.Save());
            }
        }

        [Fact]
        public void Save_ReadOnlyFile_IsMadeWritableAndOverwritten()
        {
            GameSettings.Load();
            File.SetAttributes(SettingsFile, FileAttributes.ReadOnly);
            GameSettings.Instance.IsQpangTweakToolEnabled = !GameSettings.Instance.IsQpangTweakToolEnabled;

            GameSettings.Save();

            Assert.False(new FileInfo(SettingsFile).IsReadOnly);
            Assert.Equal(GameSettings.Instance.IsQpangTweakToolEnabled, ReadFile().IsQpangTweakToolEnabled);
        }
    }
}
