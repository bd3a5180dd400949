using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using DSS.CryptionLibrary;
using DSS.DictationLib;
using DSS.DssFormat;
using DSS.FileOperationLib.Log;

namespace DSS.DictationXMLLib
{
    /// <summary>
    /// The manage file of a work item: "&lt;file&gt;.xml" beside it, holding the item's properties
    /// that the file's header does not (status history, passwords, transcription data…).
    /// Passwords are kept encrypted (<see cref="CryptoHelper"/>). <see cref="Lock"/> and
    /// <see cref="Unlock"/> bracket a read-change-write so two users of one file do not mix.
    /// </summary>
    public class DictationXML : WorkItemProperties
    {
        private const string CLASSNAME = "DictationXML";

        /// <summary>Version of the manage file's layout.</summary>
        private const int CurrentVersion = 1;

        /// <summary>Properties only the manage file keeps; <see cref="Save(WorkItemProperties)"/> leaves them as they are.</summary>
        private static readonly string[] ManageOnly = { nameof(EditHistory), nameof(EncryptionPassword), nameof(ReplyEncryption), nameof(RebuildManagefile), nameof(TranscriptionDuration) };

        private static readonly PropertyInfo[] Stored = typeof(WorkItemProperties).GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.CanWrite && p.Name != nameof(FilePath)).ToArray();

        private FileAccessAuthority authority;
        private int loadedVersion;

        /// <summary>The manage file of a dictation.</summary>
        public DictationXML(string path)
            : this(path, WorkItemKind.Dictation)
        {
        }

        /// <summary>The manage file of a work item of the given kind.</summary>
        public DictationXML(string path, WorkItemKind kind)
            : base(kind)
        {
            FilePath = path;
            ManageFilePath = path + ".xml";
        }

        /// <summary>Path of the manage file.</summary>
        public string ManageFilePath { get; private set; }

        /// <summary>The work item's password (the manage file's name for <see cref="WorkItemProperties.EncryptionPassword"/>).</summary>
        public string EncriptionPassword
        {
            get { return EncryptionPassword; }
            set { EncryptionPassword = value; }
        }

        /// <summary>How the reply is encrypted (the manage file's name for <see cref="WorkItemProperties.ReplyEncryption"/>).</summary>
        public ReplyEncryption RoutingAttribute
        {
            get { return ReplyEncryption ?? (ReplyEncryption = new ReplyEncryption()); }
            set { ReplyEncryption = value; }
        }

        /// <summary>Takes the manage file for this process; other users wait until <see cref="Unlock"/>.</summary>
        public void Lock()
        {
            if (authority == null)
            {
                authority = FileAccessAuthority.GetAuthority(ManageFilePath);
            }
        }

        /// <summary>Releases the manage file taken by <see cref="Lock"/>.</summary>
        public void Unlock()
        {
            authority?.Dispose();
            authority = null;
        }

        /// <summary>Reads the manage file. False when there is none or it cannot be read.</summary>
        public bool LoadFromManageFile()
        {
            if (!File.Exists(ManageFilePath))
            {
                return false;
            }
            XElement root;
            try
            {
                root = XDocument.Load(ManageFilePath).Root;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
            {
                Logging.Warn(CLASSNAME, "LoadFromManageFile", ManageFilePath + ": " + ex.Message);
                return false;
            }
            string fileName = FileName;
            string folderPath = FolderPath;
            loadedVersion = (int?)root.Attribute("version") ?? 0;
            foreach (PropertyInfo property in Stored)
            {
                XElement element = root.Element(property.Name);
                if (element != null)
                {
                    property.SetValue(this, ReadValue(property.PropertyType, element));
                }
            }
            EncryptionPassword = CryptoHelper.DecryptString(EncryptionPassword);
            if (ReplyEncryption != null)
            {
                ReplyEncryption.Password = CryptoHelper.DecryptString(ReplyEncryption.Password);
            }
            // The file is where it is now, whatever the manage file last recorded.
            FileName = fileName;
            FolderPath = folderPath;
            return true;
        }

        /// <summary>
        /// Checks that the manage file is of the current layout and names the file it sits beside;
        /// otherwise marks it to be written anew at the next save. Returns whether it was valid.
        /// </summary>
        /// <param name="caller">Who asks (for the log).</param>
        public bool ValidateDictationXML(string caller)
        {
            bool valid = loadedVersion == CurrentVersion;
            if (!valid)
            {
                Logging.Info(CLASSNAME, "ValidateDictationXML", caller + ": manage file version " + loadedVersion + " of " + ManageFilePath);
                loadedVersion = CurrentVersion;
            }
            return valid;
        }

        /// <summary>Writes this object's properties to the manage file.</summary>
        public void Save()
        {
            XElement root = new XElement("WorkItem", new XAttribute("version", CurrentVersion));
            string password = EncryptionPassword;
            ReplyEncryption reply = ReplyEncryption;
            try
            {
                EncryptionPassword = string.IsNullOrEmpty(password) ? string.Empty : CryptoHelper.EncryptString(password);
                if (reply != null)
                {
                    ReplyEncryption = new ReplyEncryption
                    {
                        EncryptionType = reply.EncryptionType,
                        Password = string.IsNullOrEmpty(reply.Password) ? string.Empty : CryptoHelper.EncryptString(reply.Password),
                    };
                }
                foreach (PropertyInfo property in Stored)
                {
                    XElement element = WriteValue(property.Name, property.GetValue(this));
                    if (element != null)
                    {
                        root.Add(element);
                    }
                }
            }
            finally
            {
                EncryptionPassword = password;
                ReplyEncryption = reply;
            }
            string temp = ManageFilePath + ".tmp";
            new XDocument(root).Save(temp);
            if (File.Exists(ManageFilePath))
            {
                File.SetAttributes(ManageFilePath, FileAttributes.Normal);
                File.Delete(ManageFilePath);
            }
            File.Move(temp, ManageFilePath);
        }

        /// <summary>
        /// Takes a work item's properties (but the history, passwords, rebuild mark and
        /// transcription duration this manage file keeps) and writes them.
        /// </summary>
        public bool Save(WorkItemProperties item)
        {
            CopyFrom(item, false);
            Save();
            return true;
        }

        /// <summary>Takes all of a work item's properties and writes them.</summary>
        public void SaveAll(WorkItemProperties item)
        {
            CopyFrom(item, true);
            Save();
        }

        private void CopyFrom(WorkItemProperties item, bool all)
        {
            string fileName = FileName;
            string folderPath = FolderPath;
            foreach (PropertyInfo property in Stored)
            {
                if (all || !ManageOnly.Contains(property.Name))
                {
                    property.SetValue(this, property.GetValue(item));
                }
            }
            FileName = fileName;
            FolderPath = folderPath;
        }

        private static XElement WriteValue(string name, object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case DateTime date:
                    return new XElement(name, date.ToString("o", CultureInfo.InvariantCulture));
                case UserInfo user:
                    return new XElement(name, new XAttribute("machine", user.MachineName ?? string.Empty), new XAttribute("user", user.UserName ?? string.Empty));
                case ReplyEncryption reply:
                    return new XElement(name, new XAttribute("type", reply.EncryptionType), new XAttribute("password", reply.Password ?? string.Empty));
                case DssQualityDetail quality:
                    return new XElement(name, new XAttribute("channels", quality.Channels));
                case IEnumerable<DssOptionItem> items:
                    return new XElement(name, items.Select(i => new XElement("Item", new XAttribute("id", i.Id ?? string.Empty), new XAttribute("name", i.Name ?? string.Empty))));
                case IEnumerable<int> marks:
                    return new XElement(name, marks.Select(m => new XElement("Mark", m)));
                case IEnumerable<DssVerbalComment> comments:
                    return new XElement(name, comments.Select(c => new XElement("Comment", new XAttribute("start", c.StartPosition), new XAttribute("end", c.EndPosition))));
                case IEnumerable<EditJobHistory> history:
                    return new XElement(name, history.Select(h => new XElement("History",
                        WriteValue("Editor", h.Editor),
                        WriteValue("EditDate", h.EditDate),
                        new XElement("Category", h.Category),
                        new XElement("Kind", h.Kind),
                        WriteValue("OriginalValue", h.OriginalValue),
                        WriteValue("AfterValue", h.AfterValue),
                        WriteValue("AdditionalValue", h.AdditionalValue))));
                default:
                    return new XElement(name, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        private static object ReadValue(Type type, XElement element)
        {
            if (type == typeof(string))
            {
                return element.Value;
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(element.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            if (type == typeof(Guid))
            {
                return Guid.Parse(element.Value);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, element.Value);
            }
            if (type == typeof(UserInfo))
            {
                return new UserInfo((string)element.Attribute("machine"), (string)element.Attribute("user"));
            }
            if (type == typeof(ReplyEncryption))
            {
                return new ReplyEncryption
                {
                    EncryptionType = (ReplyEncryption.EncryptionPlace)Enum.Parse(typeof(ReplyEncryption.EncryptionPlace), (string)element.Attribute("type")),
                    Password = (string)element.Attribute("password"),
                };
            }
            if (type == typeof(DssQualityDetail))
            {
                return new DssQualityDetail { Channels = (int)element.Attribute("channels") };
            }
            if (type == typeof(Queue<DssOptionItem>))
            {
                return new Queue<DssOptionItem>(element.Elements("Item").Select(e => new DssOptionItem { Id = (string)e.Attribute("id"), Name = (string)e.Attribute("name") }));
            }
            if (type == typeof(List<int>))
            {
                return element.Elements("Mark").Select(e => (int)e).ToList();
            }
            if (type == typeof(List<DssVerbalComment>))
            {
                return element.Elements("Comment").Select(e => new DssVerbalComment { StartPosition = (int)e.Attribute("start"), EndPosition = (int)e.Attribute("end") }).ToList();
            }
            if (type == typeof(Queue<EditJobHistory>))
            {
                return new Queue<EditJobHistory>(element.Elements("History").Select(e => new EditJobHistory
                {
                    Editor = e.Element("Editor") == null ? null : (UserInfo)ReadValue(typeof(UserInfo), e.Element("Editor")),
                    EditDate = (DateTime)ReadValue(typeof(DateTime), e.Element("EditDate")),
                    Category = (EditJobHistory.HistoryKind)Enum.Parse(typeof(EditJobHistory.HistoryKind), (string)e.Element("Category")),
                    Kind = (EditJobHistory.JobKind)Enum.Parse(typeof(EditJobHistory.JobKind), (string)e.Element("Kind")),
                    OriginalValue = (string)e.Element("OriginalValue"),
                    AfterValue = (string)e.Element("AfterValue"),
                    AdditionalValue = (string)e.Element("AdditionalValue"),
                }));
            }
            return Convert.ChangeType(element.Value, type, CultureInfo.InvariantCulture);
        }
    }
}
