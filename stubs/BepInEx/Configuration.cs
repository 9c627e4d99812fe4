// Stands in for BepInEx's configuration API (BepInEx.Configuration): a small working replacement
// that keeps settings in a plain text file of [Section] headers and "Key = Value" lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BepInEx.Configuration
{
    /// <summary>
    /// Text the file can't parse for the bound type silently leaves the default value, with no
    /// warning; BepInEx logs a warning in that case.
    /// </summary>
    public class ConfigFile
    {
        readonly string _path;
        readonly List<string> _ids = new List<string>();                                   // "section\nkey", file order then bind order
        readonly Dictionary<string, string> _saved = new Dictionary<string, string>();      // id -> text read from the file
        readonly Dictionary<string, ConfigEntryBase> _bound = new Dictionary<string, ConfigEntryBase>();
        string _lastSection;   // the section the file on disk ends in, null when unknown

        public event EventHandler<SettingChangedEventArgs> SettingChanged;

        public ConfigFile(string path, bool saveOnInit, BepInPlugin ownerMetadata)
        {
            _path = path;
            if (File.Exists(path))
            {
                string section = "";
                foreach (string raw in File.ReadAllLines(path))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    if (line.StartsWith("[") && line.EndsWith("]")) { section = _lastSection = line.Substring(1, line.Length - 2).Trim(); continue; }
                    int eq = line.IndexOf('=');
                    if (eq <= 0) continue;
                    string id = section + "\n" + line.Substring(0, eq).Trim();
                    if (!_saved.ContainsKey(id)) _ids.Add(id);
                    _saved[id] = line.Substring(eq + 1).Trim();
                }
            }
            if (saveOnInit) Save();
        }

        /// <summary>Returns the entry for section/key, holding the saved value if the file has one,
        /// else the default. A key the file lacks is added to the end of the file at once.</summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription)
        {
            string id = section + "\n" + key;
            if (_bound.TryGetValue(id, out ConfigEntryBase old)) return (ConfigEntry<T>)old;
            T value = defaultValue;
            bool saved = _saved.TryGetValue(id, out string text);
            if (saved)
            {
                try { value = (T)Parse(text, typeof(T)); }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException) { }
            }
            var entry = new ConfigEntry<T>(this, value, configDescription);
            _bound[id] = entry;
            if (!saved)
            {
                _ids.Add(id);
                CreateFolder();
                string header = section == _lastSection ? "" : "\n[" + section + "]\n";
                // A new key is appended to the file as a bare "key = value" line; BepInEx instead
                // rewrites the whole file, adding comments that give each setting's description,
                // type and default value.
                File.AppendAllText(_path, header + key + " = " + entry.Text + "\n");
                _lastSection = section;
            }
            return entry;
        }

        /// <summary>Writes every key, bound or only read from the file, grouped by section.</summary>
        public void Save()
        {
            var sections = new List<string>();
            foreach (string id in _ids)
            {
                string s = id.Substring(0, id.IndexOf('\n'));
                if (!sections.Contains(s)) sections.Add(s);
            }
            var sb = new StringBuilder();
            foreach (string s in sections)
            {
                sb.Append("\n[").Append(s).Append("]\n");
                foreach (string id in _ids)
                {
                    int nl = id.IndexOf('\n');
                    if (id.Substring(0, nl) != s) continue;
                    string text = _bound.TryGetValue(id, out ConfigEntryBase e) ? e.Text : _saved[id];
                    sb.Append(id.Substring(nl + 1)).Append(" = ").Append(text).Append('\n');
                }
            }
            CreateFolder();
            File.WriteAllText(_path, sb.ToString());
            _lastSection = sections.Count > 0 ? sections[sections.Count - 1] : null;
        }

        void CreateFolder()
        {
            string dir = Path.GetDirectoryName(_path);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        }

        static object Parse(string text, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, text, true);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        internal void OnSettingChanged(ConfigEntryBase entry)
        {
            SettingChanged?.Invoke(this, new SettingChangedEventArgs(entry));
        }
    }

    public abstract class ConfigEntryBase
    {
        internal abstract string Text { get; }
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        readonly ConfigFile _file;
        readonly AcceptableValueBase _acceptable;
        T _value;

        public event EventHandler SettingChanged;

        internal ConfigEntry(ConfigFile file, T value, ConfigDescription description)
        {
            _file = file;
            _acceptable = description?.AcceptableValues;
            _value = Clamp(value);
        }

        /// <summary>Setting a value clamps it to the entry's range; the entry and the file raise
        /// SettingChanged only when the stored value actually changes.</summary>
        public T Value
        {
            get { return _value; }
            set
            {
                T v = Clamp(value);
                if (EqualityComparer<T>.Default.Equals(v, _value)) return;
                _value = v;
                SettingChanged?.Invoke(this, EventArgs.Empty);
                // Setting a value only raises the two events and never writes the file; BepInEx
                // also saves the file here while SaveOnConfigSet is on, which is its default.
                _file.OnSettingChanged(this);
            }
        }

        internal override string Text { get { return Convert.ToString(_value, CultureInfo.InvariantCulture); } }

        T Clamp(T v) { return _acceptable == null ? v : (T)_acceptable.Clamp(v); }
    }

    public class ConfigDescription
    {
        internal readonly AcceptableValueBase AcceptableValues;

        public ConfigDescription(string description, AcceptableValueBase acceptableValues = null, params object[] tags)
        {
            // The description text and the tags are dropped; BepInEx's ConfigDescription keeps
            // them as its Description and Tags properties.
            AcceptableValues = acceptableValues;
        }
    }

    public abstract class AcceptableValueBase
    {
        internal abstract object Clamp(object value);
    }

    public class AcceptableValueRange<T> : AcceptableValueBase where T : IComparable
    {
        public T MinValue { get; }
        public T MaxValue { get; }

        public AcceptableValueRange(T minValue, T maxValue)
        {
            // There is no check that minValue is below maxValue; BepInEx throws ArgumentException
            // when it isn't.
            MinValue = minValue; MaxValue = maxValue;
        }

        internal override object Clamp(object value)
        {
            T v = (T)value;
            if (v.CompareTo(MinValue) < 0) return MinValue;
            if (v.CompareTo(MaxValue) > 0) return MaxValue;
            return v;
        }
    }

    public sealed class SettingChangedEventArgs : EventArgs
    {
        public ConfigEntryBase ChangedSetting { get; }

        public SettingChangedEventArgs(ConfigEntryBase changedSetting) { ChangedSetting = changedSetting; }
    }
}
