using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using DSS.CryptionLibrary;

namespace OptionManagement
{
    /// <summary>
    /// The decryption passwords the user has entered, one per author ID, so an encrypted dictation
    /// of that author opens without asking again. They are kept encrypted (CryptoHelper) in
    /// "UserPassword.xml" in the user's profile folder.
    /// </summary>
    public class UserPasswordManager
    {
        private const string cFileName = "UserPassword.xml";

        private static UserPasswordManager instance;
        private static readonly object instanceSync = new object();

        private readonly string folderPath;
        private readonly string filePath;

        private UserPasswordManager(string folderPath)
        {
            this.folderPath = folderPath;
            this.filePath = folderPath + cFileName;
        }

        /// <summary>The one instance.</summary>
        public static UserPasswordManager GetInstance()
        {
            lock (instanceSync)
            {
                if (instance == null)
                {
                    instance = new UserPasswordManager(OptionManager.GetMinozaProfileBasePath("DORVETRODesktopApp"));
                }
                return instance;
            }
        }

        /// <summary>The password kept for the author; empty when there is none.</summary>
        public string GetPassword(string authorId)
        {
            lock (instanceSync)
            {
                string password;
                return Load().TryGetValue(authorId ?? string.Empty, out password) ? password : string.Empty;
            }
        }

        /// <summary>Keeps the password for the author (an empty one removes it).</summary>
        public void UpdatePassword(string authorId, string password)
        {
            lock (instanceSync)
            {
                Dictionary<string, string> passwords = Load();
                if (string.IsNullOrEmpty(password))
                {
                    passwords.Remove(authorId ?? string.Empty);
                }
                else
                {
                    passwords[authorId ?? string.Empty] = password;
                }

                Directory.CreateDirectory(folderPath);
                new XDocument(new XElement("UserPasswords",
                    passwords.Select(p => new XElement("User", new XAttribute("authorId", p.Key), CryptoHelper.EncryptString(p.Value))))).Save(filePath);
            }
        }

        private Dictionary<string, string> Load()
        {
            Dictionary<string, string> passwords = new Dictionary<string, string>();
            if (!File.Exists(filePath))
            {
                return passwords;
            }
            try
            {
                foreach (XElement user in XDocument.Load(filePath).Root.Elements("User"))
                {
                    passwords[(string)user.Attribute("authorId") ?? string.Empty] = CryptoHelper.DecryptString(user.Value);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
            {
                // An unreadable file keeps no passwords; the user is asked again.
            }
            return passwords;
        }
    }
}
