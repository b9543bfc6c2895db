// Stand-in for the Security library's NewEnciphermentUtils (the newer encryption of the page's
// .jsc scripts; not in this tree): AES-256-CBC with PKCS7 padding under a key and IV derived from
// the key name the caller gives (SHA-256 and MD5 of its UTF-8 text).
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Security
{
    public static class NewEnciphermentUtils
    {
        /// <summary>The decrypted content of stream (read to its end and closed).</summary>
        public static Stream GetDecryptFileStream(Stream stream, string key)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform transform = aes.CreateDecryptor(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(key)), MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(key))))
            using (CryptoStream crypto = new CryptoStream(stream, transform, CryptoStreamMode.Read))
            {
                MemoryStream plain = new MemoryStream();
                crypto.CopyTo(plain);
                plain.Position = 0;
                return plain;
            }
        }
    }
}
