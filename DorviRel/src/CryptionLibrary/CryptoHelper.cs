using System;
using System.Security.Cryptography;
using System.Text;

namespace DSS.CryptionLibrary
{
    /// <summary>
    /// Encrypts short texts that the program keeps in its own files (folder passwords, task ids,
    /// file names). The key is the current Windows user's data-protection key, so only the same
    /// user can read them back.
    /// </summary>
    public static class CryptoHelper
    {
        /// <summary>Extra entropy that ties the protected data to this use.</summary>
        private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("DSS.CryptionLibrary.CryptoHelper");

        /// <summary>Encrypts a text; null is taken as empty. The result is Base64.</summary>
        public static string EncryptString(string plainText)
        {
            byte[] data = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
            return Convert.ToBase64String(ProtectedData.Protect(data, Entropy, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Decrypts a text made by <see cref="EncryptString"/>. Null, empty or unreadable input
        /// gives an empty string.
        /// </summary>
        public static string DecryptString(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(cipherText), Entropy, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                return string.Empty;
            }
        }
    }
}
