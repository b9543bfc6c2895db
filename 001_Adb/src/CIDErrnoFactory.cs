/*
 * Turns the result of a command that reads a CID into a CIDErrno. Device errors and output checks
 * in the inherited chain are tried first. Only when neither yields a result does newErrno parse
 * the output. It keeps each line made wholly of letters, digits, '-' or '_' and joins those lines,
 * in reverse line order, into the CID string.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Tools;

namespace Adb
{
    /// <summary>
    /// 工厂类，产生CID
    /// * 第一部分报文 | 第二部分CID
    /// </summary>
    public class CIDErrnoFactory : ChainedErrnoFactory
    {
        static Regex m_StartMatch = new Regex("^[ ]*$");
        /// <summary>
        /// Anchored at both ends, so a line with any space or other character is skipped as a whole
        /// rather than partly kept.
        /// </summary>
        static Regex m_ValueMatch = new Regex("^[0-9a-zA-Z\\-\\_]+$");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CIDErrnoFactory()
            : base()
        {
            // Order matters: device errors are checked before output content, and the first link
            // that returns non-null ends the chain.
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno specificErrno(object code, CommandErrno errno)
        {
            // Error results carry no CID, so CID stays null.
            return new CIDErrno(code, errno, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override AdbErrno newErrno(CommandErrno errno)
        {
            string cid = null;
            string[] results = errno.Output.Split(new string[] { AdbEnvironment.LINE_DELIMITER }, StringSplitOptions.RemoveEmptyEntries);

            if (results.Length > 0)
            {
                StringBuilder builder = new StringBuilder();

                // Walks from the last line back to the first, so lines "ab12" then "cd-3" give the
                // CID "cd-3ab12". If no line matches, the CID is an empty string, not null.
                for (int index = results.Length - 1; index >= 0; --index)
                {
                    if (m_ValueMatch.IsMatch(results[index]))
                    {
                        builder.Append(results[index]);
                    }
                }

                cid = builder.ToString();
            }
            else
            {
                // Reached only when splitting leaves no entries, such as empty output or output
                // made only of line delimiters.
                cid = errno.Output.Trim();
            }

            return new CIDErrno(AdbErrno.OK, errno, cid);
        }
    }

    public class CIDErrno : AdbErrno
    {
        string m_CID = null;

        public string CID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_CID;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                m_CID = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CIDErrno(object code, CommandErrno errno, string cid)
            : base(code, errno)
        {
            CID = cid;
        }
    }
}
