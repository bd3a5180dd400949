// Stand-in for the memory of a recorder behind OlyAudComLib, the USB recorder SDK (COM): the
// settings file recorder.ini in the recorder folder, and the settings the project sets.
namespace OlyAudComLib
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    internal class OARecorderStore
    {
        /// <summary>
        /// What the recorder reports before the project sets anything: a recorder with internal
        /// memory only, seven dictation folders, DSS SP/QP recording, and no author list (so no
        /// active author: 0xFFFF).
        /// </summary>
        private static readonly Dictionary<string, long> Defaults = new Dictionary<string, long>
        {
            { "Menu_General_MediaType", 0x01 },
            { "Menu_General_MediaTypes_Supported", 0x01 },
            { "Menu_General_USBModes_Supported", 0x01 },
            { "Menu_General_USBMode", 0x01 },
            { "Menu_Recording_Formats_Supported", 0x06 },
            { "Menu_Recording_Format", 0x02 },
            { "Advanced_Dictation_DSSModes_Supported", 0x03 },
            { "Advanced_Dictation_DownloadFileTypes_Supported", 0x03 },
            { "Advanced_Dictation_RecordingOperations_Supported", 0x07 },
            { "Advanced_Security_FolderEncryption_Supported", 0x03 },
            { "Advanced_FolderPropertyList_FolderCount", 7 },
            { "Advanced_WorktypeList_MaxCount", 10 },
            { "Advanced_AuthorList_MaxCount", 10 },
            { "Advanced_AuthorList_ActiveEntryNo", 0xFFFF },
            { "Menu_General_File_FileMaxCount", 200 },
            { "Menu_General_PowerSaveMode", 0x01 },
            { "Menu_Recording_MicrophoneSensitivity", 0x01 },
            { "Menu_Display_Language", 0x02 },
            { "Advanced_Security_Authentication_PINAuthMode", 0x01 },
            { "Advanced_Dictation_DSSMode", 0x01 },
            { "Advanced_Dictation_RecordingOperation", 0x01 },
            { "Advanced_Dictation_DownloadFileType", 0x01 },
            { "Advanced_FunctionButton_SliderType", 0x01 },
            { "Advanced_FunctionButton_SlideSwitchMode", 0x01 },
        };

        private readonly object sync = new object();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly string settingsFile;

        internal OARecorderStore(string settingsFile)
        {
            this.settingsFile = settingsFile;
        }

        /// <summary>
        /// A value the project set, else what the recorder reports by default. Texts the recorder
        /// has no value for are empty, as are the texts of records it has no value for.
        /// </summary>
        internal T Get<T>(string key)
        {
            lock (this.sync)
            {
                object value;
                if (this.values.TryGetValue(key, out value))
                {
                    return (T)value;
                }
            }
            long number;
            if (Defaults.TryGetValue(key, out number))
            {
                return typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), number) : (T)Convert.ChangeType(number, typeof(T), CultureInfo.InvariantCulture);
            }
            return (T)EmptyValue(typeof(T));
        }

        /// <summary>Whether the project has set a value under this key.</summary>
        internal bool Has(string key)
        {
            lock (this.sync)
            {
                return this.values.ContainsKey(key);
            }
        }

        private static object EmptyValue(Type type)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (!type.IsValueType || type.IsPrimitive || type.IsEnum)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            object record = Activator.CreateInstance(type);
            foreach (System.Reflection.FieldInfo field in type.GetFields())
            {
                if (field.FieldType == typeof(string) || (field.FieldType.IsValueType && !field.FieldType.IsPrimitive && !field.FieldType.IsEnum))
                {
                    field.SetValue(record, EmptyValue(field.FieldType));
                }
            }
            return record;
        }

        internal void Set(string key, object value)
        {
            lock (this.sync)
            {
                this.values[key] = value;
            }
        }

        internal void Reset()
        {
            lock (this.sync)
            {
                this.values.Clear();
            }
        }

        /// <summary>Writes the settings set so far as "key=value" lines; structured values are left out.</summary>
        internal void Export(string path)
        {
            lock (this.sync)
            {
                File.WriteAllLines(path, this.values
                    .Where(v => v.Value is IConvertible)
                    .Select(v => v.Key + "=" + v.Value.GetType().FullName + "=" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
            }
        }

        internal void Import(string path)
        {
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(new[] { '=' }, 3);
                if (parts.Length != 3)
                {
                    continue;
                }
                Type type = Type.GetType(parts[1]) ?? typeof(OARecorderStore).Assembly.GetType(parts[1]);
                object value = type.IsEnum ? Enum.Parse(type, parts[2]) : Convert.ChangeType(parts[2], type, CultureInfo.InvariantCulture);
                this.Set(parts[0], value);
            }
        }

        /// <summary>A line of the settings file, or the fallback when it has none.</summary>
        internal string ReadSetting(string name, string fallback)
        {
            lock (this.sync)
            {
                string value;
                return this.ReadSettings().TryGetValue(name, out value) ? value : fallback;
            }
        }

        /// <summary>A number in the settings file, decimal or 0x hexadecimal.</summary>
        internal uint ReadNumber(string name, uint fallback)
        {
            string text = this.ReadSetting(name, null);
            if (text == null)
            {
                return fallback;
            }
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? uint.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : uint.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>Sets a line of the settings file, keeping the others.</summary>
        internal void WriteSetting(string name, string value)
        {
            lock (this.sync)
            {
                Dictionary<string, string> settings = this.ReadSettings();
                settings[name] = value;
                File.WriteAllLines(this.settingsFile, settings.Select(s => s.Key + "=" + s.Value));
            }
        }

        private Dictionary<string, string> ReadSettings()
        {
            Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (File.Exists(this.settingsFile))
            {
                foreach (string line in File.ReadAllLines(this.settingsFile))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && !line.TrimStart().StartsWith("#"))
                    {
                        settings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
            }
            return settings;
        }
    }
}
