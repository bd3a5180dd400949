using System;
using System.IO;
using System.Security.Cryptography;

using DSS.DssFormat.IO;

namespace DSS.DssFormat
{
    /// <summary>
    /// Password encryption of DSS and DS2 files. The header stays readable; the audio data after it
    /// is encrypted with AES-256 (CBC) under a key derived from the password (PBKDF2, a random salt
    /// per file). The header keeps the salt, the IV and a password check, so a password can be
    /// tested without decrypting the audio.
    /// </summary>
    public static class DssCryptMulti
    {
        private const int Iterations = 10000;
        private const int BlockSize = 64 * 1024;

        /// <summary>
        /// Encrypts <paramref name="src"/> into <paramref name="dest"/> with a password.
        /// Returns 0 on success, otherwise the <see cref="DssHeaderResult"/> value of the failure.
        /// </summary>
        /// <param name="progress">Called with the percent done; may be null.</param>
        /// <param name="progressStep">Percent between two progress calls (0: after every block).</param>
        /// <param name="deleteSource">Delete the source file once the result is written.</param>
        public static int EncryptFile(string dest, string src, string password, DssProgressFunc progress, int progressStep, bool deleteSource)
        {
            DssFileHeader header;
            DssHeaderResult check = Open(src, out header);
            if (check != DssHeaderResult.Success)
            {
                return (int)check;
            }
            if (header.EncryptionStatus == DssEncryptStatus.Valid || string.IsNullOrEmpty(password))
            {
                return (int)DssHeaderResult.SaveHeaderFailed;
            }

            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(header.Salt);
                random.GetBytes(header.IV);
            }
            byte[] key;
            DeriveKey(password, header.Salt, out key, out header.PasswordCheck);
            header.EncryptionStatus = DssEncryptStatus.Valid;

            using (Aes aes = CreateAes(key, header.IV))
            {
                return Transform(dest, src, header, aes.CreateEncryptor(), progress, progressStep, deleteSource);
            }
        }

        /// <summary>
        /// Decrypts <paramref name="src"/> into <paramref name="dest"/>. Returns 0 on success,
        /// otherwise the <see cref="DssHeaderResult"/> value of the failure
        /// (<see cref="DssHeaderResult.InvalidPassword"/> for a wrong password).
        /// </summary>
        /// <param name="progress">Called with the percent done; may be null.</param>
        /// <param name="progressStep">Percent between two progress calls (0: after every block).</param>
        /// <param name="deleteSource">Delete the source file once the result is written.</param>
        public static int DecryptFile(string dest, string src, string password, DssProgressFunc progress, int progressStep, bool deleteSource)
        {
            DssFileHeader header;
            byte[] key;
            DssHeaderResult check = OpenEncrypted(src, password, out header, out key);
            if (check != DssHeaderResult.Success)
            {
                return (int)check;
            }

            byte[] iv = header.IV;
            header.EncryptionStatus = DssEncryptStatus.Invalid;
            header.Salt = new byte[16];
            header.IV = new byte[16];
            header.PasswordCheck = new byte[32];
            using (Aes aes = CreateAes(key, iv))
            {
                return Transform(dest, src, header, aes.CreateDecryptor(), progress, progressStep, deleteSource);
            }
        }

        /// <summary>
        /// Tests whether a password opens an encrypted file.
        /// </summary>
        /// <param name="fullCheck">Also decrypt the whole audio data (not only the password check).</param>
        /// <returns><see cref="DssHeaderResult.Success"/> when it does.</returns>
        public static DssHeaderResult DecryptTest(string path, string password, bool fullCheck)
        {
            DssFileHeader header;
            byte[] key;
            DssHeaderResult check = OpenEncrypted(path, password, out header, out key);
            if (check != DssHeaderResult.Success || !fullCheck)
            {
                return check;
            }
            try
            {
                using (Aes aes = CreateAes(key, header.IV))
                using (FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (CryptoStream crypto = new CryptoStream(Stream.Null, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    input.Position = DssFileHeader.Size;
                    input.CopyTo(crypto);
                }
                return DssHeaderResult.Success;
            }
            catch (CryptographicException)
            {
                return DssHeaderResult.InvalidPassword;
            }
        }

        private static DssHeaderResult Open(string path, out DssFileHeader header)
        {
            header = null;
            try
            {
                header = DssFileHeader.Read(path);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                return DssHeaderResult.FileAccessError;
            }
            return header == null ? DssHeaderResult.NotDssFile : DssHeaderResult.Success;
        }

        private static DssHeaderResult OpenEncrypted(string path, string password, out DssFileHeader header, out byte[] key)
        {
            key = null;
            DssHeaderResult result = Open(path, out header);
            if (result != DssHeaderResult.Success)
            {
                return result;
            }
            if (header.EncryptionStatus != DssEncryptStatus.Valid)
            {
                return DssHeaderResult.NotEncrypted;
            }
            byte[] check;
            DeriveKey(password ?? string.Empty, header.Salt, out key, out check);
            int diff = 0;
            for (int i = 0; i < check.Length; i++)
            {
                diff |= check[i] ^ header.PasswordCheck[i];
            }
            return diff == 0 ? DssHeaderResult.Success : DssHeaderResult.InvalidPassword;
        }

        private static void DeriveKey(string password, byte[] salt, out byte[] key, out byte[] check)
        {
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                key = derive.GetBytes(32);
                check = derive.GetBytes(32);
            }
        }

        private static Aes CreateAes(byte[] key, byte[] iv)
        {
            Aes aes = Aes.Create();
            aes.KeySize = 256;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = key;
            aes.IV = iv;
            return aes;
        }

        /// <summary>Writes the new header and the transformed audio data to a temporary file, then moves it to dest.</summary>
        private static int Transform(string dest, string src, DssFileHeader header, ICryptoTransform transform, DssProgressFunc progress, int progressStep, bool deleteSource)
        {
            string temp = dest + ".tmp";
            try
            {
                using (FileStream input = new FileStream(src, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (FileStream output = new FileStream(temp, FileMode.Create, FileAccess.Write))
                {
                    byte[] block = header.ToBytes();
                    output.Write(block, 0, block.Length);
                    input.Position = DssFileHeader.Size;
                    long total = Math.Max(1, input.Length - DssFileHeader.Size);
                    long done = 0;
                    int reported = 0;
                    byte[] buffer = new byte[BlockSize];
                    using (CryptoStream crypto = new CryptoStream(output, transform, CryptoStreamMode.Write))
                    {
                        int read;
                        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            crypto.Write(buffer, 0, read);
                            done += read;
                            int percent = (int)(done * 100 / total);
                            if (progress != null && percent - reported >= progressStep)
                            {
                                reported = percent;
                                progress(percent);
                            }
                        }
                        crypto.FlushFinalBlock();
                    }
                }
                if (File.Exists(dest))
                {
                    File.Delete(dest);
                }
                File.Move(temp, dest);
                if (deleteSource && !string.Equals(Path.GetFullPath(src), Path.GetFullPath(dest), StringComparison.OrdinalIgnoreCase))
                {
                    File.Delete(src);
                }
                return (int)DssHeaderResult.Success;
            }
            catch (CryptographicException)
            {
                File.Delete(temp);
                return (int)DssHeaderResult.InvalidPassword;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                if (File.Exists(temp))
                {
                    File.Delete(temp);
                }
                return (int)DssHeaderResult.FileAccessError;
            }
        }
    }
}
