/*
 * Keeps one static instance per settings type and stores it as indented JSON, named after the
 * type, in the install folder's Launcher\Settings directory. Load reads the file and writes
 * defaults first when it is absent or unreadable. Save and Create both write the current instance
 * and create a default one first if none exists. Each closed type T has its own Instance and file.
 */
using System.IO;
using System.Text.Json;

namespace NorsaVik.Settings
{
    /// <summary>
    /// T must derive from this class with itself as the argument, so Instance and the file name
    /// belong to the subclass.
    /// </summary>
    public class SettingsManager<T> where T : SettingsManager<T>, new()
    {
        public static T Instance { get; private set; }

        private static string SettingsFolderPath => Path.Combine(AppSettings.InstallationDirectory, "Launcher", "Settings");
        private static string SettingsFilePath => Path.Combine(SettingsFolderPath, $"{typeof(T).Name}.json");

        public static void Load()
        {
            Directory.CreateDirectory(SettingsFolderPath);

            if (!File.Exists(SettingsFilePath))
            {
                CreateOrSaveSettingsFile();
            }

            try
            {
                // Malformed JSON or a read error goes to the catch below.
                Instance = JsonSerializer.Deserialize<T>(File.ReadAllText(SettingsFilePath));
            }
            catch
            {
                // Instance may still be null here, so this writes defaults; a failed write leaves
                // the old file and throws.
                CreateOrSaveSettingsFile();

                if (File.Exists(SettingsFilePath))
                {
                    Instance = JsonSerializer.Deserialize<T>(File.ReadAllText(SettingsFilePath));
                }
            }
        }

        public static void Create()
        {
            CreateOrSaveSettingsFile();
        }

        public static void Save()
        {
            CreateOrSaveSettingsFile();
        }

        /// <summary>
        /// Creates default Instance if none, clears read-only so the write can succeed, and
        /// throws when the write fails.
        /// </summary>
        private static void CreateOrSaveSettingsFile()
        {
            if (Instance is null)
            {
                Instance = new T();
            }

            var options = new JsonSerializerOptions
            {
                WriteIndented = true
            };

            var contents = JsonSerializer.Serialize(Instance, options);

            if (File.Exists(SettingsFilePath) && new FileInfo(SettingsFilePath).IsReadOnly)
            {
                File.SetAttributes(SettingsFilePath, File.GetAttributes(SettingsFilePath) & ~FileAttributes.ReadOnly);
            }

            // Repeated here so Save or Create works even when Load never ran.
            Directory.CreateDirectory(SettingsFolderPath);

            File.WriteAllText(SettingsFilePath, contents);
        }
    }
}
