/*
 * Keeps device folder passwords keyed by folder name and returns the plaintext password for a file
 * by its parent folder. Passwords are held only in encrypted form and decrypted on each lookup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DSS.CryptionLibrary;
using DSS.DeviceOperation;
using static DorviRel.Utility.DeviceManagerHelper;

namespace DorviRel.Utility
{
    [System.Serializable]
    public class CriptionInfo
    {
        // 暗号化フォルダ名と暗号化パスワードの辞書
        public Dictionary<string, string> EncriptDic { get; private set; } = new Dictionary<string, string>();

        public CriptionInfo()
        {
        }

        public CriptionInfo(FolderPropertyList folderPropertyList, DEVICE_FOLDER_NAMES[] deviceFolderNames)
        {
            // Taking the smaller count keeps i a valid index into deviceFolderNames even when the
            // list reports more entries.
            int maxCnt = System.Math.Min((int)folderPropertyList.numOfEntry, deviceFolderNames.Length);
            for (int i = 0; i < maxCnt; i++)
            {
                if (folderPropertyList.encryptionflgList[i] == OnOffSetting.OnOffSetting_ON)
                {
                    string folderName = deviceFolderNames[i].folderName;
                    string password = folderPropertyList.encryptionPasswardList[i];
                    // Dictionary.Add throws on a duplicate folder name.
                    EncriptDic.Add(folderName, CryptoHelper.EncryptString(password));
                }
            }
        }

        public string GetFolderPassword(string filePath)
        {
            // Only the immediate parent folder is matched, so for C:\Rec\FolderA\a.wav the key is
            // FolderA, and no match returns an empty string.
            DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(filePath));
            string directoryName = dir.Name;

            string password = string.Empty;

            if (EncriptDic.Count() > 0 && EncriptDic.ContainsKey(directoryName))
            {
                password = CryptoHelper.DecryptString(EncriptDic[directoryName]);
            }

            return password;
        }
    }
}
