/*
 * Holds a transcription task's id, voice file name, dictation file path and dictation mode as
 * encrypted strings, and these serialize as stored. Typed getters and setters convert each value,
 * encrypting on write and decrypting on read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using DSS.CryptionLibrary;

namespace DorviRel.Utility
{
    [System.Serializable]
    public class TranscribeInfo
    {
        public string EncryptedTaskId { get; set; }        = string.Empty;
        public string EncryptedVoiceFileName { get; set; } = string.Empty;
        public string EncryptedDictationFilePath { get; set; } = string.Empty;
        public bool IsConvertFinished { get; set; }
        public string EncryptedDictationMode { get; set; }

        public decimal GetTaskId()
        {
            // Text that does not parse as a decimal after decryption yields 0, the same value a
            // null id is stored as.
            if (decimal.TryParse(CryptoHelper.DecryptString(EncryptedTaskId), out decimal result))
            {
                return result;
            }
            else
            {
                return 0;
            }
        }

        public void SetTaskId(decimal? taskId)
        {
            // A null id is stored as 0, and invariant culture keeps the decimal point independent
            // of the current culture.
            string target = taskId.GetValueOrDefault().ToString(CultureInfo.InvariantCulture);
            EncryptedTaskId = CryptoHelper.EncryptString(target);
        }

        public string GetVoiceFileName()
        {
            return CryptoHelper.DecryptString(this.EncryptedVoiceFileName);
        }

        public void SetVoiceFileName(string voiceFileName)
        {
            this.EncryptedVoiceFileName = CryptoHelper.EncryptString(voiceFileName);
        }

        public string GetDictationFilePath()
        {
            return CryptoHelper.DecryptString(EncryptedDictationFilePath);
        }

        public void SetDictationFileName(string dictationFileName)
        {
            // The given name is written to the path property and read back by
            // GetDictationFilePath.
            this.EncryptedDictationFilePath = CryptoHelper.EncryptString(dictationFileName);
        }

        public bool GetDictationMode()
        {
            // Text that does not parse yields false, which is also what a null mode passed to
            // SetDictationMode is stored as.
            if (bool.TryParse(CryptoHelper.DecryptString(EncryptedDictationMode), out bool result))
            {
                return result;
            }
            else
            {
                return false;
            }
        }

        public void SetDictationMode(bool? isDictationMode)
        {
            string target = isDictationMode.GetValueOrDefault().ToString(CultureInfo.InvariantCulture);
            EncryptedDictationMode = CryptoHelper.EncryptString(target);
        }
    }
}
