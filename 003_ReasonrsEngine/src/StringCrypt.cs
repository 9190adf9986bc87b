using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace Reason
{
    /// <summary>
    /// Encryption of stored and sent values (AES-256-CBC, key and IV derived from a passphrase
    /// with PBKDF2, text as Base64), and the checksum of a subscription code. es/ds use the
    /// engine's own passphrase, esc/dsc the caller's; the same text and passphrase always give
    /// the same result, so a value derived with esc can serve as a passphrase itself.
    /// </summary>
    public static class StringCrypt
    {
        private const string ENGINE_PASSPHRASE = "Reason.rsEngine.StringCrypt";
        private static readonly byte[] SALT = Encoding.UTF8.GetBytes("Reason.StringCrypt");
        private const string CODE_ALPHABET = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private static readonly Dictionary<string, byte[][]> keys = new Dictionary<string, byte[][]>();

        private static Aes create(string passphrase)
        {
            byte[][] keyIV;
            lock (keys)
            {
                if (!keys.TryGetValue(passphrase, out keyIV))
                {
                    using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(passphrase, SALT, 1000))
                    {
                        keyIV = new byte[][] { derive.GetBytes(32), derive.GetBytes(16) };
                    }
                    keys[passphrase] = keyIV;
                }
            }
            Aes aes = Aes.Create();
            aes.Key = keyIV[0];
            aes.IV = keyIV[1];
            return aes;
        }

        private static byte[] encrypt(byte[] data, string passphrase)
        {
            using (Aes aes = create(passphrase))
            using (ICryptoTransform transform = aes.CreateEncryptor())
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        /// <summary>Encrypts with the engine's passphrase.</summary>
        public static string es(string text)
        {
            return esc(text, ENGINE_PASSPHRASE);
        }

        /// <summary>Decrypts es text; "" when it does not decrypt.</summary>
        public static string ds(string text)
        {
            return dsc(text, ENGINE_PASSPHRASE);
        }

        public static string esc(string text, string passphrase)
        {
            return Convert.ToBase64String(encrypt(Encoding.UTF8.GetBytes(text ?? ""), passphrase));
        }

        /// <summary>Decrypts esc text; "" when it is not Base64 or the passphrase is wrong.</summary>
        public static string dsc(string text, string passphrase)
        {
            try
            {
                byte[] data = Convert.FromBase64String(text ?? "");
                using (Aes aes = create(passphrase))
                using (ICryptoTransform transform = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (FormatException)
            {
                return "";
            }
            catch (CryptographicException)
            {
                return "";
            }
        }

        /// <summary>A passphrase made from a value: the hex SHA-256 of its text.</summary>
        public static string cm(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        /// <summary>
        /// Checks a subscription code: 16 characters of 0-9/A-Z whose Luhn mod 36 checksum holds
        /// (the last character is the check character of the fifteen before it).
        /// </summary>
        public static bool vsc(string code)
        {
            if (code == null || code.Length != 16)
            {
                return false;
            }
            int sum = 0;
            int factor = 1;
            for (int i = code.Length - 1; i >= 0; i--)
            {
                int codePoint = CODE_ALPHABET.IndexOf(char.ToUpperInvariant(code[i]));
                if (codePoint < 0)
                {
                    return false;
                }
                int addend = factor * codePoint;
                factor = factor == 2 ? 1 : 2;
                sum += addend / CODE_ALPHABET.Length + addend % CODE_ALPHABET.Length;
            }
            return sum % CODE_ALPHABET.Length == 0;
        }

        /// <summary>Encrypts a report as Base64 text, GZip-compressing it first when compress.</summary>
        public static string e(string text, bool compress)
        {
            byte[] data = Encoding.UTF8.GetBytes(text ?? "");
            if (compress)
            {
                using (MemoryStream buffer = new MemoryStream())
                {
                    using (GZipStream zip = new GZipStream(buffer, CompressionMode.Compress))
                    {
                        zip.Write(data, 0, data.Length);
                    }
                    data = buffer.ToArray();
                }
            }
            return Convert.ToBase64String(encrypt(data, ENGINE_PASSPHRASE));
        }
    }
}
