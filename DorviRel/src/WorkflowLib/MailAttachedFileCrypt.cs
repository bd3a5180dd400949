/*
 * Encrypts and decrypts mail attachments with a password. Encrypt writes a header (magic, version,
 * salt, IV, password check) followed by the AES-CBC ciphertext. Decrypt reads that header back,
 * derives the key and check again from the password and the stored salt, and compares the checks
 * before decrypting. DeriveKey and CreateAes are shared, so both directions use the same
 * derivation and cipher settings. The "_OLMENC" file name suffix marks an encrypted file: Encrypt
 * adds it and Decrypt removes it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using DSS;

namespace DSS.WorkflowLib
{
    /// <summary>
    /// Password encryption of files sent as mail attachments. An encrypted attachment is named
    /// "&lt;name&gt;_OLMENC&lt;extension&gt;" and holds: "OLMENC" and a version byte, a salt (16), an IV (16),
    /// a password check (32), then the file encrypted with AES-256 (CBC) under a key derived from
    /// the password (PBKDF2).
    /// </summary>
    public class MailAttachedFileCrypt
    {
        private const string Suffix = "_OLMENC";
        /// <summary>
        /// PBKDF2 round count; Decrypt must use the same count as Encrypt, or the derived check
        /// differs and every existing file fails to open.
        /// </summary>
        private const int Iterations = 10000;
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("OLMENC");
        private const byte Version = 1;

        /// <summary>Whether a file name is that of an encrypted attachment.</summary>
        public bool IsOLMENC(string fileName)
        {
            string name = Path.GetFileNameWithoutExtension(fileName ?? string.Empty);
            // Requiring more than the suffix keeps a bare "_OLMENC.pdf" from counting.
            // "memo_OLMENC.pdf" gives "memo_OLMENC" and matches; the comparison ignores case.
            return name.Length > Suffix.Length && name.EndsWith(Suffix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Encrypts <paramref name="src"/>. <paramref name="dest"/> names the output; it comes back
        /// as the path written, with "_OLMENC" added to the file name.
        /// </summary>
        public ResultCode Encrypt(ref string dest, string src, string password)
        {
            if (string.IsNullOrEmpty(password) || !File.Exists(src))
            {
                return string.IsNullOrEmpty(password) ? ResultCode.InvalidArgument : ResultCode.FileNotFound;
            }
            // Example: "C:\out\memo.pdf" becomes "C:\out\memo_OLMENC.pdf". A dest that already
            // carries the suffix is kept, so the suffix is never doubled.
            string output = IsOLMENC(dest) ? dest : Path.Combine(Path.GetDirectoryName(dest), Path.GetFileNameWithoutExtension(dest) + Suffix + Path.GetExtension(dest));
            byte[] salt = new byte[16];
            byte[] iv = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                // A fresh salt and IV are made for each call, so the same file and password give
                // different output each time.
                random.GetBytes(salt);
                random.GetBytes(iv);
            }
            byte[] key;
            byte[] check;
            DeriveKey(password, salt, out key, out check);
            try
            {
                using (FileStream input = new FileStream(src, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (FileStream stream = new FileStream(output, FileMode.Create, FileAccess.Write))
                {
                    // The header is 6 + 1 + 16 + 16 + 32 = 71 bytes. The field order must match
                    // the offsets Decrypt reads.
                    stream.Write(Magic, 0, Magic.Length);
                    stream.WriteByte(Version);
                    stream.Write(salt, 0, salt.Length);
                    stream.Write(iv, 0, iv.Length);
                    stream.Write(check, 0, check.Length);
                    using (Aes aes = CreateAes(key, iv))
                    using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        // Disposing the CryptoStream writes the final PKCS7-padded block before
                        // the file stream is closed.
                        input.CopyTo(crypto);
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return ResultCode.Failure;
            }
            dest = output;
            return ResultCode.Success;
        }

        /// <summary>
        /// Decrypts an encrypted attachment. <paramref name="dest"/> names the output; it comes
        /// back as the path written, with "_OLMENC" taken off the file name. A wrong password or a
        /// file that is not an encrypted attachment fails and writes nothing.
        /// </summary>
        public ResultCode Decrypt(ref string dest, string src, string password)
        {
            if (!File.Exists(src))
            {
                return ResultCode.FileNotFound;
            }
            string output = dest;
            if (IsOLMENC(output))
            {
                string name = Path.GetFileNameWithoutExtension(output);
                // Example: "memo_OLMENC.pdf" becomes "memo.pdf". A dest without the suffix is used
                // unchanged.
                output = Path.Combine(Path.GetDirectoryName(output), name.Substring(0, name.Length - Suffix.Length) + Path.GetExtension(output));
            }
            string temp = output + ".tmp";
            try
            {
                using (FileStream input = new FileStream(src, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // This is the same 71-byte header Encrypt writes. A shorter file, a different
                    // magic or a different version byte is rejected as InvalidArgument.
                    byte[] head = new byte[Magic.Length + 1 + 16 + 16 + 32];
                    if (input.Read(head, 0, head.Length) < head.Length || Encoding.ASCII.GetString(head, 0, Magic.Length) != "OLMENC" || head[Magic.Length] != Version)
                    {
                        return ResultCode.InvalidArgument;
                    }
                    byte[] salt = new byte[16];
                    byte[] iv = new byte[16];
                    byte[] stored = new byte[32];
                    Buffer.BlockCopy(head, Magic.Length + 1, salt, 0, 16);
                    Buffer.BlockCopy(head, Magic.Length + 17, iv, 0, 16);
                    // Offsets after the magic: the version byte at 0, the salt at 1, the IV at 17
                    // and the check at 33.
                    Buffer.BlockCopy(head, Magic.Length + 33, stored, 0, 32);
                    byte[] key;
                    byte[] check;
                    // A null password is treated as empty, so it fails the check rather than
                    // throwing.
                    DeriveKey(password ?? string.Empty, salt, out key, out check);
                    int diff = 0;
                    for (int i = 0; i < check.Length; i++)
                    {
                        // OR-ing the XOR of every byte compares all 32 bytes without stopping at
                        // the first difference.
                        diff |= check[i] ^ stored[i];
                    }
                    if (diff != 0)
                    {
                        // A wrong password returns here, before the temporary file exists, so
                        // nothing is written.
                        return ResultCode.Failure;
                    }
                    // Decrypting into "<output>.tmp" keeps a corrupt ciphertext from leaving a
                    // broken output. Bad padding throws CryptographicException, and the catch then
                    // deletes the temporary file.
                    using (Aes aes = CreateAes(key, iv))
                    using (FileStream stream = new FileStream(temp, FileMode.Create, FileAccess.Write))
                    using (CryptoStream crypto = new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        input.CopyTo(crypto);
                    }
                }
                if (File.Exists(output))
                {
                    // File.Move throws when the target exists, so an existing output is deleted
                    // first.
                    File.Delete(output);
                }
                File.Move(temp, output);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is CryptographicException)
            {
                if (File.Exists(temp))
                {
                    File.Delete(temp);
                }
                return ResultCode.Failure;
            }
            dest = output;
            return ResultCode.Success;
        }

        private static void DeriveKey(string password, byte[] salt, out byte[] key, out byte[] check)
        {
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                // The key is the first 32 bytes of the PBKDF2 stream and the check the next 32, so
                // the check stored in the file is not the key itself.
                key = derive.GetBytes(32);
                check = derive.GetBytes(32);
            }
        }

        private static Aes CreateAes(byte[] key, byte[] iv)
        {
            Aes aes = Aes.Create();
            // The 256-bit key size matches the 32-byte key from DeriveKey.
            aes.KeySize = 256;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = key;
            aes.IV = iv;
            return aes;
        }
    }
}
