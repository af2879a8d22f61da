// Stand-in for Xam.Plugins.Settings (not served here): values kept in a JSON file in the data
// folder (MYDEALER_DATA), so a restart keeps them.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);
        bool AddOrUpdateValue<T>(string key, T value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static readonly Lazy<ISettings> _current = new Lazy<ISettings>(() => new FileSettings(Path.Combine(DataFolder.Path, "settings.json")));

        public static ISettings Current => _current.Value;
    }

    /// <summary>The folder of the settings, the database and the cache: MYDEALER_DATA, else one under local application data.</summary>
    public static class DataFolder
    {
        public static string Path
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("MYDEALER_DATA");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MyDealer");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public class FileSettings : ISettings
    {
        readonly string _file;
        readonly Dictionary<string, string> _values;

        /// <summary>Reads the file once; each change is written through to it.</summary>
        public FileSettings(string file)
        {
            _file = file;
            _values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            lock (_values)
                return _values.TryGetValue(key, out var json) ? JsonConvert.DeserializeObject<T>(json) : defaultValue;
        }

        public bool AddOrUpdateValue<T>(string key, T value)
        {
            lock (_values)
            {
                _values[key] = JsonConvert.SerializeObject(value);
                File.WriteAllText(_file, JsonConvert.SerializeObject(_values));
                return true;
            }
        }
    }
}
