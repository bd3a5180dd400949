/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding, under a key derived on
 * every call from a fixed passphrase and salt. Encryption puts a fresh random 16-byte IV in front
 * of the cipher text and Base64-encodes the whole. Decryption splits the IV off again before
 * decrypting the rest. Both methods catch every exception and report failure as false with an
 * empty output string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace OptionManagement
{
    /// <summary>
    /// Encrypts the PINs and folder passwords kept in device option files, and decrypts them again.
    /// AES-256 in CBC mode; the text is the Base64 of a random IV followed by the cipher text.
    /// </summary>
    public class Cryptogram
    {
        private static readonly byte[] salt = Encoding.ASCII.GetBytes("OptionManagement.Cryptogram");
        private const string passphrase = "DeviceConfigPassword";
        /// <summary>
        /// This is the AES block and IV size. Decoded data must be longer than this to carry any
        /// cipher text.
        /// </summary>
        private const int ivLength = 16;

        /// <summary>Encrypts the text; false when it cannot.</summary>
        public bool ExecEncrypt(string strPlain, out string strEncrypted)
        {
            strEncrypted = string.Empty;
            try
            {
                using (Aes aes = CreateAes())
                {
                    aes.GenerateIV();
                    // Null is encrypted as the empty string. The result is then 16 IV bytes plus
                    // one full padding block, 32 bytes in all, which is 44 Base64 characters.
                    byte[] plain = Encoding.UTF8.GetBytes(strPlain ?? string.Empty);
                    using (MemoryStream ms = new MemoryStream())
                    {
                        ms.Write(aes.IV, 0, aes.IV.Length);
                        // Leaving the using block flushes the final padded block into ms before
                        // ToArray reads it. ToArray still works after the CryptoStream has closed
                        // the MemoryStream.
                        using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            cs.Write(plain, 0, plain.Length);
                        }
                        strEncrypted = Convert.ToBase64String(ms.ToArray());
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Decrypts text made by ExecEncrypt; false for anything else.</summary>
        public bool ExecDecrypt(string strEncrypted, out string strPlain)
        {
            strPlain = string.Empty;
            try
            {
                byte[] data = Convert.FromBase64String(strEncrypted ?? string.Empty);
                // Input that decodes to 16 bytes or fewer holds only an IV, or less, and is
                // refused before any decryption. Text that is not valid Base64 throws above and
                // ends in the catch.
                if (data.Length <= ivLength)
                {
                    return false;
                }
                using (Aes aes = CreateAes())
                {
                    byte[] iv = new byte[ivLength];
                    Array.Copy(data, iv, ivLength);
                    aes.IV = iv;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            // Decrypts from offset 16 to the end. Bad padding throws when the
                            // stream is disposed, which ends in the catch with false and an empty
                            // strPlain.
                            cs.Write(data, ivLength, data.Length - ivLength);
                        }
                        strPlain = Encoding.UTF8.GetString(ms.ToArray());
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            // PBKDF2 with 1000 iterations gives the 32-byte AES-256 key. The same passphrase and
            // salt always give the same key, which is what lets ExecDecrypt read ExecEncrypt's
            // output.
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(passphrase, salt, 1000))
            {
                aes.Key = kdf.GetBytes(32);
            }
            return aes;
        }
    }
}
