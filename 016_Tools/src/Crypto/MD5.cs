/*
 * Implements MD5 as a .NET HashAlgorithm by calling native MD5 functions in cryptdll.dll, with one
 * native context struct as the state shared by every call. Initialize resets the context, HashCore
 * feeds bytes into it, and HashFinal completes it and returns its digest field. ComputeHash runs
 * that cycle over a slice of a stream and then resets the context so the instance can be reused.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.IO;

namespace Tools.Crypto
{
    public sealed class MD5 : HashAlgorithm
    { 
        [DllImport("cryptdll.dll")]
        public static extern void MD5Init(ref MD5_CTX context);

        [DllImport("cryptdll.dll")]
        public static extern void MD5Update(ref MD5_CTX context, byte[] input, int inlen);

        [DllImport("cryptdll.dll")]
        public static extern void MD5Final(ref MD5_CTX context);

        /// <summary>
        /// The layout must match the native context: two uint counters, four uint state words, a
        /// 64-byte input block and a 16-byte digest, all stored inline.
        /// </summary>
        public struct MD5_CTX
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U4)]
            public uint[] i;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U4)]
            public uint[] buf;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] @in;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] digest;
        };


        private MD5_CTX md5data;

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            // The native update reads from the start of the array, so a slice at a non-zero offset
            // is copied into a new array first; at offset 0 the original array is passed with
            // cbSize.
            if (ibStart != 0)
            {
                byte[] newarray = new byte[cbSize];
                Array.Copy(array, ibStart, newarray, 0, cbSize);
                array = newarray;
            }
            MD5Update(ref md5data, array, cbSize);
        }

        protected override byte[] HashFinal()
        {
            MD5Final(ref md5data);
            return md5data.digest;
        }

        public MD5()
        {
            Initialize();
        }

        public override void Initialize()
        {
            MD5Init(ref md5data);
        }

        /// <summary>
        /// Compute a MD5 hash of a given region in the stream
        /// </summary>
        /// <param name="inputStream">
        /// The input stream. Will be seeked to offset and read for count bytes
        /// </param>
        /// <param name="offset">
        /// offset in the stream
        /// </param>
        /// <param name="count">
        /// data size to hash
        /// </param>
        /// <returns>
        /// a copy of the hash obtained
        /// </returns>
        public byte[] ComputeHash(Stream inputStream, int offset, long count)
        {
            int bytesRead;
            long actuallyRead = 0;
            inputStream.Seek(offset, SeekOrigin.Begin);
            byte[] buffer = new byte[4096];
            do
            {
                int bytesToRead = buffer.Length;
                // Shortens the last read to the bytes still wanted; for a count of 10000, the
                // reads ask for 4096, 4096 and then 1808.
                if (count - actuallyRead < buffer.Length)
                {
                    bytesToRead = (int)(count - actuallyRead);
                }
                bytesRead = inputStream.Read(buffer, 0, bytesToRead);
                if (bytesRead > 0)
                {
                    HashCore(buffer, 0, bytesRead);
                    actuallyRead += bytesRead;
                }
            } while (bytesRead > 0);

            this.HashValue = this.HashFinal();
            // Clones the hash before Initialize resets the context, so the caller gets its own
            // copy.
            byte[] tmp = (byte[])this.HashValue.Clone();
            this.Initialize();
            return tmp;
        }
    }
}
