using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EnciphermentUtils
{
    /// <summary>
    /// The program's own symmetric encryption: AES-256 in CBC mode with PKCS7 padding under one
    /// fixed key and IV, so the same plain text always gives the same cipher text (callers take
    /// checksums of it). Used for its encrypted data files (.lx, LoginUsers.secf, ...) and for the
    /// text it exchanges with its web services, where the cipher text travels as Base64.
    /// </summary>
    public class EnciphermentUtils
    {
        /// <summary>Put before the Base64 text of a request that carries the header.</summary>
        private const string HEADER = "ENC:";

        private static readonly byte[] sKey = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("EnciphermentUtils.Key"));
        private static readonly byte[] sIV = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("EnciphermentUtils.IV"));

        private static ICryptoTransform CreateTransform(bool encrypt)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                return encrypt ? aes.CreateEncryptor(sKey, sIV) : aes.CreateDecryptor(sKey, sIV);
            }
        }

        private static byte[] Transform(byte[] data, bool encrypt)
        {
            using (ICryptoTransform transform = CreateTransform(encrypt))
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        /// <summary>Writes the encrypted copy of srcFile to dstFile; false when that fails.</summary>
        public static bool EncryptData(string srcFile, string dstFile)
        {
            return TransformFile(srcFile, dstFile, true);
        }

        /// <summary>Writes the decrypted copy of srcFile to dstFile; false when that fails.</summary>
        public static bool DecryptData(string srcFile, string dstFile)
        {
            return TransformFile(srcFile, dstFile, false);
        }

        private static bool TransformFile(string srcFile, string dstFile, bool encrypt)
        {
            if (!File.Exists(srcFile))
            {
                return false;
            }
            try
            {
                using (FileStream src = File.OpenRead(srcFile))
                using (FileStream dst = File.Create(dstFile))
                using (CryptoStream crypto = new CryptoStream(dst, CreateTransform(encrypt), CryptoStreamMode.Write))
                {
                    src.CopyTo(crypto);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(typeof(EnciphermentUtils)).Error((encrypt ? "EncryptData " : "DecryptData ") + srcFile, e);
                if (File.Exists(dstFile))
                {
                    File.Delete(dstFile);
                }
                return false;
            }
        }

        /// <summary>The UTF-8 text encrypted and given as Base64.</summary>
        public static string EncStringPlusBase64(string plainText)
        {
            return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(plainText), true));
        }

        /// <summary>
        /// The text that EncStringPlusBase64 (with or without the header) gave; null when it is
        /// no such text.
        /// </summary>
        public static string DecStringPlusBase64(string cipherText)
        {
            if (cipherText == null)
            {
                return null;
            }
            if (cipherText.StartsWith(HEADER, StringComparison.Ordinal))
            {
                cipherText = cipherText.Substring(HEADER.Length);
            }
            byte[] plain = DecBytes(Encoding.ASCII.GetBytes(cipherText));
            return plain == null ? null : Encoding.UTF8.GetString(plain);
        }

        private static byte[] DecBytes(byte[] base64)
        {
            try
            {
                byte[] cipher = Convert.FromBase64String(Encoding.ASCII.GetString(base64).Trim());
                return Transform(cipher, false);
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(typeof(EnciphermentUtils)).Error("DecBytes", e);
                return null;
            }
        }

        public string encStringPlusBase64(string plainText)
        {
            return EncStringPlusBase64(plainText);
        }

        /// <summary>As encStringPlusBase64, with HEADER before it.</summary>
        public string encStringPlusBase64AndHeader(string plainText)
        {
            return HEADER + EncStringPlusBase64(plainText);
        }

        public string decStringPlusBase64(string cipherText)
        {
            return DecStringPlusBase64(cipherText);
        }

        /// <summary>The plain bytes of one line of Base64 cipher text; null when it cannot be decrypted.</summary>
        public byte[] decBytesPlusBase64(byte[] base64)
        {
            return DecBytes(base64);
        }
    }
}
