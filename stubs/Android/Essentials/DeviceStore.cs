// Stand-in for the phone's key-value storage behind Xamarin.Essentials (Preferences, SecureStorage, VersionTracking): a JSON file in the device folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// A string-to-string store kept in a JSON file under the device folder (<c>shared_prefs/&lt;name&gt;.json</c>).
    /// The file is read again when it changed on disk, so a fresh device folder starts empty.
    /// </summary>
    internal sealed class DeviceStore
    {
        #region Members
        private readonly object m_Lock = new object();
        private readonly string m_FileName;
        private Dictionary<string, string> m_Values;
        private string m_LoadedPath;
        private DateTime m_LoadedStamp;
        #endregion

        public DeviceStore(string _Name)
        {
            m_FileName = _Name + ".json";
        }

        private string FilePath => Path.Combine(global::Android.App.Application.DeviceFolder("shared_prefs"), m_FileName);

        private Dictionary<string, string> Load(out string _Path)
        {
            _Path = FilePath;
            DateTime stamp = File.Exists(_Path) ? File.GetLastWriteTimeUtc(_Path) : DateTime.MinValue;
            if (m_Values == null || _Path != m_LoadedPath || stamp != m_LoadedStamp)
            {
                m_Values = stamp == DateTime.MinValue
                    ? new Dictionary<string, string>()
                    : JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_Path)) ?? new Dictionary<string, string>();
                m_LoadedPath = _Path;
                m_LoadedStamp = stamp;
            }
            return m_Values;
        }

        private void Save(string _Path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_Path));
            File.WriteAllText(_Path, JsonConvert.SerializeObject(m_Values, Formatting.Indented));
            m_LoadedStamp = File.GetLastWriteTimeUtc(_Path);
        }

        public string Get(string _Key)
        {
            lock (m_Lock)
            {
                return Load(out _).TryGetValue(_Key, out var value) ? value : null;
            }
        }

        public void Set(string _Key, string _Value)
        {
            lock (m_Lock)
            {
                Load(out var path)[_Key] = _Value;
                Save(path);
            }
        }

        public bool Remove(string _Key)
        {
            lock (m_Lock)
            {
                bool removed = Load(out var path).Remove(_Key);
                if (removed)
                    Save(path);
                return removed;
            }
        }

        public void Clear()
        {
            lock (m_Lock)
            {
                Load(out var path).Clear();
                Save(path);
            }
        }
    }
}
