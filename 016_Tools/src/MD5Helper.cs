using System;
using System.IO;
using System.Text;

namespace Tools
{
    /// <summary>MD5 digests as lower-case hex text.</summary>
    public static class MD5Helper
    {
        /// <summary>The MD5 of the file's bytes; string.Empty when the file cannot be read.</summary>
        public static string GetMd5OfFile(string path)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                {
                    return ToHex(md5.ComputeHash(stream));
                }
            }
            catch (Exception e)
            {
                Logger.Logger.GetLogger(typeof(MD5Helper)).Error("GetMd5OfFile " + path, e);
                return string.Empty;
            }
        }

        /// <summary>The MD5 of the text in the encoding (UTF-8 when none is given).</summary>
        public static string GetMd5OfString(string text, Encoding encoding = null)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                return ToHex(md5.ComputeHash((encoding ?? Encoding.UTF8).GetBytes(text)));
            }
        }

        private static string ToHex(byte[] hash)
        {
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
