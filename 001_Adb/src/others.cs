/*
 * Defines the ADB error types and error factories for push, pull and start-activity commands, and
 * a simple installer. PushErrnoFactory classifies a finished push by exit code and then by error
 * text, tested against a fixed list of regular expressions in order. Its stop-flag delegates watch
 * the live output and error streams, and can pass progress text to an optional callback.
 * StartActivityErrnoFactory does the same kind of classification for activity starts, using
 * substring checks on the command output. The errno classes pair a code object with an underlying
 * LxErrno, and RecoverAdbErrno reduces any code to OK or FAILED.
 */
using System;
using System.Text.RegularExpressions;
using Tools;
using Logger;
using System.IO;

namespace Adb
{
/// <summary>
/// Errno type for pull operations. It only adds three code objects; the code and optional inner
/// errno are passed straight to the AdbErrno base.
/// </summary>
public class PullErrno : AdbErrno
{
    /// <summary>
    /// These code objects are computed once, during type initialization, from the byte arrays.
    /// Callers compare an errno's code against them.
    /// </summary>
    public static object NO_SUCH_FILE_OR_DIRECTORY = E.o(new byte[] { (byte)0xff, (byte)0x2, (byte)0x34, (byte)0x0, (byte)0x30, (byte)0xb, (byte)0x2c, (byte)0x29, (byte)0x3b, (byte)0xe, (byte)0x22, (byte)0x1e, (byte)0x37, (byte)0x14, (byte)0x35, (byte)0x34, (byte)0x3d, (byte)0x34, (byte)0x2b, (byte)0x13, (byte)0x26, (byte)0x1a, (byte)0x32, (byte)0x18, (byte)0xbd, (byte)0x97, (byte)0xb1, (byte)0x9b, (byte)0xa7, (byte)0x9b, (byte)0xab, (byte)0x80 });
    public static object MADB_IO_EXCEPTION = E.o(new byte[] { (byte)0x2e, (byte)0x3, (byte)0x17, (byte)0x1f, (byte)0xf, (byte)0x1f, (byte)0x3, (byte)0x4, (byte)0x20, (byte)0xb, (byte)0x23, (byte)0x16, (byte)0x3e, (byte)0x2a, (byte)0x36, (byte)0x2d, (byte)0x36, (byte)0x46, (byte)0xb5, (byte)0x96, (byte)0xc3, (byte)0x91, (byte)0xc1, (byte)0x92, (byte)0xd5, (byte)0x95 });
    public static object LOCAL_NOT_DONE = E.o(new byte[] { (byte)0xdc, (byte)0x6c, (byte)0xcf, (byte)0x76, (byte)0xfc, (byte)0x57, (byte)0xbe, (byte)0x77, (byte)0xb3, (byte)0x60, (byte)0xf3, (byte)0x4d, (byte)0xce, (byte)0x65, (byte)0xc1, (byte)0x70, (byte)0xc6, (byte)0x7d, (byte)0xd4, (byte)0x70, (byte)0xcf, (byte)0x7d, (byte)0xba, (byte)0x71 });

    /// <summary>
    /// The inner errno defaults to null, so a PullErrno can carry a code with no command result
    /// attached.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public PullErrno(object code, LxErrno errno = null) : base(code, errno)
    {
        LR.d();
    }
}

/// <summary>
/// Turns a push command's result into a PushErrno. The ordered regex checks in newErrno decide the
/// code. OutputStopFlag and ErrorStopFlag supply delegates that inspect each piece of streamed
/// text, and ErrorStopFlag can also report progress to the callback.
/// </summary>
public class PushErrnoFactory : ChainedErrnoFactory
{
    /// <summary>
    /// The patterns are built once, when the type is initialized. They are shared by newErrno and
    /// the stop-flag delegates, which all run them against the command's error or output text.
    /// </summary>
    public static readonly Regex NO_SUCH_FILE_OR_DIRECTORY = new Regex(E.o(new byte[] { (byte)0xbf, (byte)0x90, (byte)0xb8, (byte)0xe2, (byte)0xaf, (byte)0xe4, (byte)0xb8, (byte)0x94, (byte)0xb1, (byte)0xef, (byte)0xa6, (byte)0xba, (byte)0x95, (byte)0xa0, (byte)0x90, (byte)0x9f, (byte)0x91, (byte)0x9f, (byte)0x8f, (byte)0xbf, (byte)0x94, (byte)0xe8, (byte)0xae, (byte)0xf8, (byte)0x53, (byte)0x34, (byte)0x39, (byte)0x28, (byte)0x32, (byte)0x36, (byte)0x29, (byte)0x35, (byte)0x8, (byte)0x3f, (byte)0x28, (byte)0x39, (byte)0x36, (byte)0x5e, (byte)0x23, (byte)0x38, (byte)0x29, (byte)0x35, (byte)0x8, (byte)0x18, (byte)0x39, (byte)0x28, (byte)0x39, (byte)0x3b, (byte)0x24, (byte)0x5e, (byte)0x2d, (byte)0x22, (byte)0x2a, (byte)0x37, (byte)0x18, (byte)0x34, (byte)0x28, (byte)0x35, (byte)0x37, (byte)0x34, (byte)0x2d, (byte)0x1b, (byte)0x8, (byte)0x3e, (byte)0x2f, (byte)0x2f, (byte)0x39, (byte)0x3f, (byte)0x3f, (byte)0x3b, (byte)0x8, (byte)0x2f, (byte)0x22, (byte)0x2d, (byte)0x2c, (byte)0x18, (byte)0x35, (byte)0x32, (byte)0x31, (byte)0x39, (byte)0x34, (byte)0x5f }, 20));
    public static readonly Regex REMOTE_FAILED = new Regex(E.o(new byte[] { (byte)0xb3, (byte)0x8e, (byte)0xb2, (byte)0xe4, (byte)0xa0, (byte)0xe5, (byte)0xa3, (byte)0x9a, (byte)0xae, (byte)0xe9, (byte)0xa3, (byte)0xba, (byte)0x8e, (byte)0x95, (byte)0x89, (byte)0x92, (byte)0xe9, (byte)0x9d, (byte)0xe0, (byte)0x69, (byte)0x26, (byte)0x39, (byte)0x28, (byte)0x32, (byte)0x36, (byte)0x29, (byte)0x35, (byte)0x8, (byte)0x18, (byte)0x37, (byte)0x20, (byte)0x3e, (byte)0x2a, (byte)0x39, (byte)0x22, (byte)0x3c, (byte)0x8, (byte)0x1d, (byte)0x34, (byte)0x20, (byte)0x28, (byte)0x3b, (byte)0x3f, (byte)0x5e, (byte)0x3f, (byte)0x34, (byte)0x32, (byte)0x39, (byte)0x8, (byte)0x38, (byte)0x28, (byte)0x39, (byte)0x22, (byte)0x2c, (byte)0x3b, (byte)0x3a, (byte)0x8, (byte)0x27, (byte)0x28, (byte)0x31, (byte)0x36, (byte)0x1a }, 180));
    public static readonly Regex PERMISSION_DENIED = new Regex(E.o(new byte[] { (byte)0x1d, (byte)0xa, (byte)0x19, (byte)0x4c, (byte)0x18, (byte)0x43, (byte)0x9, (byte)0x5b, (byte)0xd, (byte)0x53, (byte)0x8, (byte)0x4f, (byte)0x4, (byte)0x45, (byte)0xb, (byte)0x43, (byte)0x10, (byte)0x54, (byte)0x9, (byte)0x5b, (byte)0x7, (byte)0x44, (byte)0x24, (byte)0x3b, (byte)0x22, (byte)0x38, (byte)0x20, (byte)0x3d, (byte)0x2d, (byte)0x32, (byte)0x25, (byte)0x30, (byte)0x26, (byte)0x46, (byte)0x2d, (byte)0x2c, (byte)0x25, (byte)0x30, (byte)0x26, (byte)0x51, (byte)0x31, (byte)0x2b, (byte)0x2d, (byte)0x20, (byte)0x26, (byte)0x2d, (byte)0x2c }, 73));
    public static readonly Regex INVALID_ARGUMENT = new Regex(E.o(new byte[] { (byte)0x64, (byte)0x31, (byte)0x60, (byte)0x43, (byte)0x7f, (byte)0x4d, (byte)0x71, (byte)0x52, (byte)0x78, (byte)0x44, (byte)0x71, (byte)0x56, (byte)0x6f, (byte)0x48, (byte)0x7f, (byte)0x43, (byte)0x7f, (byte)0x47, (byte)0x64, (byte)0x30, (byte)0x71, (byte)0x5e, (byte)0x45, (byte)0x24, (byte)0x3d, (byte)0x3b, (byte)0x44, (byte)0x24, (byte)0x3b, (byte)0x37, (byte)0x51, (byte)0x22, (byte)0x3e, (byte)0x2a, (byte)0x39, (byte)0x22, (byte)0x3c, (byte)0x51, (byte)0x2f, (byte)0x2c, (byte)0x24, (byte)0x31, (byte)0x36, (byte)0x29, (byte)0x31, (byte)0x5e, (byte)0x39, (byte)0x28, (byte)0x35, (byte)0x2b, (byte)0x28, (byte)0x33, (byte)0x36, (byte)0x29, (byte)0x35 }, 80));
    public static readonly Regex FAILED = new Regex(E.o(new byte[] { (byte)0xf6, (byte)0x82, (byte)0x7d, (byte)0x9f, (byte)0x3, (byte)0x10, (byte)0x10, (byte)0xb, (byte)0x7, (byte)0x5c, (byte)0x12, (byte)0x15, (byte)0x17, (byte)0x3d, (byte)0x1a, (byte)0x10, (byte)0x1c, (byte)0x1b, (byte)0x11, (byte)0x1a, (byte)0x5c, (byte)0xf, (byte)0x1d, (byte)0x17, (byte)0x1a }, 115));
    public static readonly Regex FINISHED = new Regex(E.o(new byte[] { (byte)0xfe, (byte)0x9, (byte)0x7, (byte)0xf, (byte)0x33, (byte)0x3, (byte)0x6, (byte)0x8, (byte)0x12, (byte)0x12, (byte)0x33, (byte)0x2b, (byte)0x1e, (byte)0x5f, (byte)0x1b, (byte)0x18, (byte)0x1e, (byte)0x1a }, 107));
    /// <summary>
    /// RightToLeft makes Match scan from the end of the text. When one chunk of error text holds
    /// several progress entries, the last one is the one captured and passed to the callback.
    /// </summary>
    public static readonly Regex TRANSFERRING = new Regex(E.o(new byte[] { (byte)0x8b, (byte)0x67, (byte)0x6d, (byte)0x2, (byte)0x1, (byte)0x8, (byte)0x17, (byte)0x17, (byte)0x78, (byte)0xb, (byte)0x12, (byte)0x13, (byte)0x29, (byte)0x15, (byte)0x10, (byte)0x16, (byte)0x1c, (byte)0xe, (byte)0x1d, (byte)0x35, (byte)0x10, (byte)0x9, (byte)0x19, (byte)0x30, (byte)0x26, (byte)0x3b, (byte)0x23, (byte)0x30, (byte)0x2d, (byte)0x34, (byte)0x35, (byte)0x31, (byte)0x3e, (byte)0x2b, (byte)0x1f, (byte)0x2e, (byte)0x33, (byte)0x24, (byte)0x33, (byte)0x21, (byte)0x26, (byte)0x2f, (byte)0x2b, (byte)0x10, (byte)0x1d, (byte)0x1c, (byte)0x10, (byte)0x2, (byte)0x1f, (byte)0x10, (byte)0xd, (byte)0x34, (byte)0x1d, (byte)0x11, (byte)0x11, (byte)0x5a }, 73), RegexOptions.RightToLeft);
    /// <summary>
    /// This callback is optional and may be null. When it is null, ErrorStopFlag skips progress
    /// parsing and only checks for the missing-file pattern.
    /// </summary>
    private PushErrnoCallback pushCallback;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public PushErrnoFactory(PushErrnoCallback callback = null)
    {
        LR.d();

        // Registers a DeviceExceptionErrnoFactory in the inherited chain, built with this factory
        // so it can call back into it. The ChainedErrnoFactory base decides when the chain is
        // consulted.
        this._factoryChain.Add(new DeviceExceptionErrnoFactory(this));
        this.pushCallback = callback;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override AdbErrno newErrno(CommandErrno errno)
    {
        // Logs the raw output and error text at debug level before classification, so the text
        // that produced a code can be traced.
        Logger.Logger.GetLogger(this).DebugFormat(E.o(new byte[] { (byte)0x32, (byte)0xd, (byte)0x27, (byte)0x4f, (byte)0x16, (byte)0x7, (byte)0x2a, (byte)0xa, (byte)0x32, (byte)0x9, (byte)0x39, (byte)0x22, (byte)0x53, (byte)0x6a, (byte)0x5b, (byte)0x78, (byte)0xa, (byte)0xb }, 93), errno.Output, errno.Error);
        // Only a non-zero exit code together with non-empty error text is classified. For example,
        // exit code 0 with error text, or exit code 1 with an empty Error, both fall through to
        // the OK result at the end.
        if (errno.ExitCode != 0 && !string.IsNullOrEmpty(errno.Error))
        {
            // The checks run in a fixed order and the first match wins. Error text that matches
            // both this pattern and FAILED yields NO_SUCH_FILE_OR_DIRECTORY, so reordering these
            // blocks changes the results.
            if (NO_SUCH_FILE_OR_DIRECTORY.Match(errno.Error).Success)
            {
                return new PushErrno(PushErrno.NO_SUCH_FILE_OR_DIRECTORY, errno);
            }

            if (REMOTE_FAILED.Match(errno.Error).Success)
            {
                return new PushErrno(PushErrno.REMOTE_FAILED, errno);
            }

            if (PERMISSION_DENIED.Match(errno.Error).Success)
            {
                return new PushErrno(PushErrno.PERMISSION_DENIED, errno);
            }

            // This result and the FAILED result are built with a null inner errno, so the
            // command's output and error text are not attached to them. The other results keep the
            // CommandErrno.
            if (INVALID_ARGUMENT.Match(errno.Error).Success)
            {
                return new PushErrno(PushErrno.INVALID_ARGUMENT, null);
            }

            if (FAILED.Match(errno.Error).Success)
            {
                return new PushErrno(PushErrno.FAILED, null);
            }

            // Reached when the exit code is non-zero, the error text is non-empty, and none of the
            // five patterns match.
            return new PushErrno(PushErrno.UNKNOWN_ERROR, errno);
        }

        // Any other result is reported as OK, with the command result attached.
        return new PushErrno(PushErrno.OK, errno);
    }

    /// <summary>
    /// Builds a PushErrno with a code the caller has already chosen, skipping the regex
    /// classification. The command result is still logged and attached.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override AdbErrno specificErrno(object code, CommandErrno errno)
    {
        Logger.Logger.GetLogger(this).DebugFormat(E.o(new byte[] { (byte)0x16, (byte)0x61, (byte)0xb, (byte)0x1b, (byte)0x1e, (byte)0x75, (byte)0x1c, (byte)0x3c, (byte)0x21, (byte)0x66, (byte)0x21, (byte)0x38, (byte)0x31, (byte)0x43, (byte)0x5a, (byte)0x68, (byte)0x62, (byte)0x68, (byte)0x70 }, 97), errno.Output, errno.Error);

        return new PushErrno(code, errno);
    }

    /// <summary>
    /// The returned delegate reports true once the streamed output matches FINISHED. It uses
    /// IsMatch, since only a yes or no answer is needed.
    /// </summary>
    public override ExecutorControl.StopFlagDelegate OutputStopFlag
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return (output) => { return PushErrnoFactory.FINISHED.IsMatch(output); };
        }
    }

    public override ExecutorControl.StopFlagDelegate ErrorStopFlag
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            // When a callback is set and the text matches the progress pattern, the named group's
            // value goes to the callback and the delegate returns false. Because the progress
            // check comes first, text that matches both patterns never sets the stop flag.
            return (e) => {
                if (this.pushCallback != null)
                {
                    var m = PushErrnoFactory.TRANSFERRING.Match(e);
                    if (m.Success)
                    {
                        // The group is looked up by name on the right-to-left match, so the value
                        // passed is the one from the last progress entry in this piece of text.
                        this.pushCallback(m.Groups[E.o(new byte[] { (byte)0x83, (byte)0x4e, (byte)0x5a, (byte)0x10, (byte)0xd, (byte)0x1f, (byte)0x1c, (byte)0x19, (byte)0x2a, (byte)0x1c, (byte)0x19, (byte)0x19 }, 120)].Value);
                        return false;
                    }
                }

                // With no callback, or with no progress match, the result depends only on the
                // missing-file pattern. Any other error text lets the stream continue.
                return PushErrnoFactory.NO_SUCH_FILE_OR_DIRECTORY.Match(e).Success;
            };
        }
    }
}

/// <summary>
/// Errno type for push operations. It holds the code objects that PushErrnoFactory assigns, plus
/// the readable message strings that ErrorCodeToString returns.
/// </summary>
public class PushErrno : AdbErrno
{
    /// <summary>
    /// The code objects are built once, at type initialization. PushErrnoFactory passes them as the
    /// code of each PushErrno it creates.
    /// </summary>
    public static object NO_SUCH_FILE_OR_DIRECTORY = E.o(new byte[] { (byte)0x75, (byte)0x23, (byte)0x7e, (byte)0x3b, (byte)0x2e, (byte)0x16, (byte)0x2e, (byte)0x18, (byte)0x3d, (byte)0x2e, (byte)0x73, (byte)0x26, (byte)0x2c, (byte)0x3b, (byte)0x2c, (byte)0x2f, (byte)0x13, (byte)0x3c, (byte)0x2e, (byte)0x33, (byte)0x30, (byte)0x59, (byte)0x21, (byte)0x3a, (byte)0x24, (byte)0x33, (byte)0x30, (byte)0xd, (byte)0x37, (byte)0x2e, (byte)0x30, (byte)0x24, (byte)0x33, (byte)0x32, (byte)0x2b, (byte)0x2c, (byte)0x72 });
    public static object REMOTE_FAILED = E.o(new byte[] { (byte)0xe1, (byte)0xb6, (byte)0xa6, (byte)0xd8, (byte)0x8f, (byte)0xf0, (byte)0x96, (byte)0xdb, (byte)0x80, (byte)0xfd, (byte)0x96, (byte)0xd9, (byte)0xb6, (byte)0xe8, (byte)0xab, (byte)0xf7, (byte)0x85, (byte)0xba, (byte)0x84, (byte)0xde, (byte)0x92, (byte)0x88, (byte)0x2, (byte)0x3b, (byte)0x22, (byte)0x38, (byte)0x20, (byte)0x3d, (byte)0x2d, (byte)0x32, (byte)0x25, (byte)0x30, (byte)0x26, (byte)0xd, (byte)0x37, (byte)0x33, (byte)0x20, (byte)0x33, (byte)0x37, (byte)0x30, (byte)0x33, (byte)0x1f, (byte)0x37, (byte)0x36, (byte)0x31, (byte)0x3c, (byte)0xd, (byte)0x33, (byte)0x33, (byte)0x2b, (byte)0x2e, (byte)0x38, (byte)0x8e, (byte)0xb0, (byte)0x8d, (byte)0xb6, (byte)0x88, (byte)0xb4, (byte)0x97, (byte)0xbd, (byte)0x84, (byte)0xde, (byte)0xbf, (byte)0xd0, (byte)0x85, (byte)0xcf, (byte)0xbc, (byte)0xdd, (byte)0x85, (byte)0xcf, (byte)0x95, (byte)0x3 });
    public static object PERMISSION_DENIED = E.o(new byte[] { (byte)0xcb, (byte)0xb6, (byte)0xb8, (byte)0xdd, (byte)0xa9, (byte)0xe1, (byte)0xba, (byte)0x97, (byte)0x8a, (byte)0xfb, (byte)0x89, (byte)0xc7, (byte)0xb1, (byte)0xea, (byte)0xb8, (byte)0x8b, (byte)0x9d, (byte)0xf7, (byte)0xad, (byte)0xde, (byte)0x9c, (byte)0xb0, (byte)0x18, (byte)0x3d, (byte)0x1a, (byte)0x3c, (byte)0x30, (byte)0xb, (byte)0x33, (byte)0x30, (byte)0x26, (byte)0x3d, (byte)0x34, (byte)0x25, (byte)0x3e, (byte)0x2d, (byte)0x3a, (byte)0x32, (byte)0x20, (byte)0x5e, (byte)0x33, (byte)0x20, (byte)0x28, (byte)0x35, (byte)0x2b, (byte)0x28, (byte)0x33, (byte)0x36, (byte)0x2d, (byte)0x32 });
    public static object MADB_IO_EXCEPTION = E.o(new byte[] { (byte)0x83, (byte)0xc4, (byte)0xe0, (byte)0xf9, (byte)0xed, (byte)0xf6, (byte)0xe8, (byte)0xe3, (byte)0xfd, (byte)0xbc, (byte)0xf9, (byte)0xc3, (byte)0xd1, (byte)0x8d, (byte)0xc6, (byte)0x8c, (byte)0xc2, (byte)0x91, (byte)0xc8, (byte)0x9b, (byte)0xc4, (byte)0x95, (byte)0xc2 });
    public static object INVALID_ARGUMENT = E.o(new byte[] { (byte)0xba, (byte)0xc3, (byte)0xc9, (byte)0xf4, (byte)0xc0, (byte)0xef, (byte)0xc9, (byte)0x95, (byte)0x80, (byte)0xa8, (byte)0x82, (byte)0xf5, (byte)0x8e, (byte)0xdb, (byte)0x87, (byte)0xca, (byte)0x8a, (byte)0xc5, (byte)0x94, (byte)0xd1, (byte)0x0, (byte)0x15, (byte)0x15, (byte)0x19, (byte)0x27, (byte)0x1f, (byte)0x0, (byte)0x2e, (byte)0x2c, (byte)0x38, (byte)0x22, (byte)0x1c, (byte)0x22, (byte)0x2c, (byte)0x39 });
    public static object UNKNOWN_ERROR = E.o(new byte[] { (byte)0x4c, (byte)0x7f, (byte)0x4a, (byte)0x14, (byte)0x4c, (byte)0x3d, (byte)0x4c, (byte)0x5f, (byte)0x64, (byte)0x4e, (byte)0x46, (byte)0x76, (byte)0x31, (byte)0x3f, (byte)0x8, (byte)0x12, (byte)0x5a, (byte)0x14, (byte)0x11, (byte)0x18 });

    /// <summary>
    /// These are fixed message strings. ErrorCodeToString returns only some of them; the rest are
    /// public constants for other code to use.
    /// </summary>
    public const string MADB_SUCCESS = "Success.";
    public const string MADB_UNKNOWN_ERROR = "Unknown Error.";
    public const string MADB_CANCELED = "Tranfert canceled by the user.";
    public const string MADB_CONNECTION_ERROR = "Adb Connection Error.";

    public const string MADB_NO_REMOTE_OBJECT = "Remote object doesn't exist!";
    public const string MADB_TARGET_IS_FILE = "Target object is a file.";
    public const string MADB_NO_DIR_TARGET = "Target directory doesn't exist.";
    public const string MADB_REMOTE_PATH_ENCODING = "Remote Path encoding is not supported.";
    public const string MADB_REMOTE_PATH_LENGTH = "Remove path is too long.";

    public const string MADB_FILE_WRITE_ERROR = "Writing local file failed!";
    public const string MADB_FILE_READ_ERROR = "Reading local file failed!";
    public const string MADB_NO_LOCAL_FILE = "Local file doesn't exist.";
    public const string MADB_LOCAL_IS_DIRECTORY = "Local path is a directory.";
    public const string MADB_REMOTE_IS_FILE = "Remote path is a file.";

    public const string MADB_BUFFER_OVERRUN = "Receiving too much data.";

    public const string MADB_NO_SPACE_LEFT_ON_DEVICE = "No space left on device";
    /// <summary>
    /// This constant is both a case label in ErrorCodeToString and the message it returns for that
    /// case. Passing this exact text therefore returns it unchanged.
    /// </summary>
    public const string MADB_PERMISSION_DENIED_CHINESE = "Permission denied";

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public PushErrno(object code, LxErrno errno = null) : base(code, errno)
    {
        LR.d();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static string ErrorCodeToString(string code)
    {
        // A null code matches no case label and falls to default. The matching is exact and
        // case-sensitive, as with any C# string switch.
        switch (code)
        {
            case AdbInterface.COULDNT_READ_FROM_SOURCE:
                return MADB_NO_REMOTE_OBJECT;

            case AdbInterface.OPEN_DESTINATION_FILE_FAILED:
                return MADB_TARGET_IS_FILE;

            case AdbInterface.INVALID_PATH_ON_DEVICE:
                return MADB_REMOTE_PATH_ENCODING;

            case AdbInterface.PATH_TOO_LONG_ON_DEVICE:
                return MADB_REMOTE_PATH_LENGTH;

            case AdbInterface.NOSPACE_LEFT_ON_DEVICE:
                return MADB_NO_SPACE_LEFT_ON_DEVICE;

            // Two labels share one result here. Because C# case labels must be distinct constants,
            // AdbInterface.PERMISSION_DENIED_ON_DEVICE is a different string from the literal that
            // follows it, and both return the same message.
            case AdbInterface.PERMISSION_DENIED_ON_DEVICE:
            case MADB_PERMISSION_DENIED_CHINESE:
                return MADB_PERMISSION_DENIED_CHINESE;

            case AdbInterface.BUFFER_SIZE_EXCEEDS_LIMIT:
                return MADB_BUFFER_OVERRUN;

            default: return MADB_UNKNOWN_ERROR;
        }
    }
}

/// <summary>
/// Wraps an existing errno and keeps it as the inner errno, but reduces its code to one of two
/// values. This lets callers test only for OK or FAILED.
/// </summary>
public class RecoverAdbErrno : AdbErrno
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public RecoverAdbErrno(AdbErrno errno) : base(errno.Code, errno)
    {
        LR.d();

        // Any code other than AdbErrno.OK becomes FAILED. For example, a PushErrno holding
        // REMOTE_FAILED, or a PullErrno holding NO_SUCH_FILE_OR_DIRECTORY, both come out as
        // FAILED, and the specific code is only reachable through the inner errno.
        if(errno.Code == AdbErrno.OK)
        {
            this._code = AdbErrno.OK;
        }
        else
        {
            this._code = AdbErrno.FAILED;
        }
    }
}

/// <summary>
/// An ApkInstaller whose three install methods each forward to the matching AdbClientCore method.
/// Only the path, the reinstall flag, the cancel trigger and the activity callback come from the
/// caller.
/// </summary>
public class SdInstaller : ApkInstaller
{
    private AdbClientCore core;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public SdInstaller(AdbClientCore core)
    {
        LR.d();

        // The core is stored as given, with no null check. Any install call on a null core throws
        // NullReferenceException.
        this.core = core;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void install(string apkPath, bool isToReinstall, CancelTrigger trigger, out InstallErrno errno, Action onActivityPulse)
    {
        // Each of the three forwarding calls passes true as the second argument and false as the
        // fourth and fifth. Changing those literals changes the behaviour of all installs made
        // through this class.
        errno = this.core.install(apkPath, true, isToReinstall, false, false, trigger, onActivityPulse);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void installByPush(string apkPath, bool isToReinstall, CancelTrigger trigger, out InstallErrno errno, Action onActivityPulse)
    {
        errno = this.core.installByPush(apkPath, true, isToReinstall, false, false, trigger, onActivityPulse);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void installApkInMobile(string apkPathInMobile, bool isToReinstall, CancelTrigger trigger, out InstallErrno errno, Action onActivityPulse)
    {
        errno = this.core.installApkInMobile(apkPathInMobile, true, isToReinstall, false, false, trigger, onActivityPulse);
    }
}

/// <summary>
/// A helper factory whose createErrno gives a null result for every command result.
/// </summary>
public class ShellNotFinishedErrnoFactory : HelperErrnoFactory
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public ShellNotFinishedErrnoFactory(ISpecificErrnoFactory factory) : base(factory)
    {
        LR.d();

        // The base constructor has already received the factory; this assignment sets the
        // inherited theFactory field to the same instance.
        this.theFactory = factory;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override AdbErrno createErrno(CommandErrno errno)
    {
        // The command result is ignored, so any caller of this helper gets no errno back, whatever
        // the command produced.
        return null;
    }
}

/// <summary>
/// Classifies the output of an activity-start shell command into a StartActivityErrno. It uses
/// ordered substring checks, and its OutputStopFlag signals when the output holds one of three
/// texts.
/// </summary>
public class StartActivityErrnoFactory : ChainedErrnoFactory
{

    private const string KeyToTheFront = "to the front";
    private const string KeyUnableToResolve = "unable to resolve";
    private const string KeyKeptForTheUser = "kept for the user";
    private const string KeyStartingIntent = "Starting: Intent";
    private const string KeyErrorType3 = "Error type 3";
    private const string KeyErrorActivityClass = "Error: Activity class";

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public StartActivityErrnoFactory() : base()
    {
        LR.d();

        // Two helper factories are registered in the inherited chain, each built with this
        // factory. The ChainedErrnoFactory base decides how and when they are used.
        this._factoryChain.Add(new DeviceExceptionErrnoFactory(this));
        this._factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override AdbErrno specificErrno(object code, CommandErrno errno)
    {
        // Wraps an already chosen code and the command result, with no inspection of the output.
        return new StartActivityErrno(code, errno);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override AdbErrno newErrno(CommandErrno errno)
    {
        // The checks use string.Contains, which is ordinal and case-sensitive, and the first hit
        // wins. A null Output throws NullReferenceException here, before any check runs.
        if (errno.Output.Contains(E.o(new byte[] { (byte)0x3, (byte)0x5, (byte)0x34, (byte)0x28, (byte)0x68, (byte)0x35, (byte)0x27 }, 115)))
        {
            return new StartActivityErrno(StartActivityErrno.ALREADY_FRONT, errno);
        }

        if (errno.Output.Contains(E.o(new byte[] { (byte)0xef, (byte)0xec, (byte)0xd1, (byte)0xe7, (byte)0xae, (byte)0xe8, (byte)0x8d, (byte)0xa8, (byte)0xa3, (byte)0x9a, (byte)0x86, (byte)0xbf, (byte)0xa1 }, 110)))
        {
            return new StartActivityErrno(StartActivityErrno.KEPT_FOR_THE_USER, errno);
        }

        // Either of two texts selects RESOLVE_ERROR here, and the next check can also select it.
        // So three different output texts all map to the same code.
        if (errno.Output.Contains(E.o(new byte[] { (byte)0xc7, (byte)0xce, (byte)0xba, (byte)0xb9, (byte)0xbd, (byte)0xbf, (byte)0xd2, (byte)0x8c, (byte)0xbe, (byte)0xbe, (byte)0xb8, (byte)0xb0, (byte)0xb9, (byte)0xb9, (byte)0x9, (byte)0x27, (byte)0x24, (byte)0x20, (byte)0x20, (byte)0x8d, (byte)0x75, (byte)0x71, (byte)0x7f, (byte)0x72, (byte)0x7f, (byte)0x62, (byte)0x71, (byte)0x17, (byte)0x76, (byte)0x79, (byte)0x5d, (byte)0x54, (byte)0x56, (byte)0x55, (byte)0x59, (byte)0x40, (byte)0x2c, (byte)0x26, (byte)0x2c, (byte)0x26, (byte)0x26, (byte)0x8c, (byte)0xf9, (byte)0xf5, (byte)0xf9, (byte)0xf8, (byte)0x9d, (byte)0xd5, (byte)0xdd, (byte)0xd5, (byte)0xdc, (byte)0xa1, (byte)0xc8, (byte)0xc9, (byte)0xc8, (byte)0xce, (byte)0xb7, (byte)0xc1, (byte)0xc0, (byte)0xca, (byte)0xb8, (byte)0xcf, (byte)0xde, (byte)0xca, (byte)0xba, (byte)0xcf, (byte)0xdc, (byte)0xcd, (byte)0xc5, (byte)0xc0, (byte)0xd3, (byte)0xdd, (byte)0xec, (byte)0xe6, (byte)0xf0, (byte)0xe7, (byte)0xa9, (byte)0x9a, (byte)0x98, (byte)0x89, (byte)0x9f, (byte)0x95, (byte)0xa9, (byte)0x9c, (byte)0x9c, (byte)0x95, (byte)0xb4, (byte)0x91, (byte)0xbc, (byte)0x87, (byte)0xaf, (byte)0xbe, (byte)0x87, (byte)0xbc, (byte)0xb6, (byte)0x80, (byte)0xb5, (byte)0xa2, (byte)0x85, (byte)0xbf, (byte)0xce, (byte)0xbe, (byte)0xc3, (byte)0x87, (byte)0xbb, (byte)0x85, (byte)0xb9, (byte)0xca, (byte)0xc2, (byte)0xc3, (byte)0x94, (byte)0xc8, (byte)0xc3, (byte)0xcb, (byte)0xc3, (byte)0xc3, (byte)0x84, (byte)0xf3, (byte)0xeb, (byte)0xf3, (byte)0xe1, (byte)0xcf, (byte)0x20, (byte)0x17, (byte)0x3, (byte)0xf5, (byte)0xf3, (byte)0xf3, (byte)0xea, (byte)0x17, (byte)0xf, (byte)0x7, (byte)0x15, (byte)0x16, (byte)0x9, (byte)0x4a, (byte)0x3d, (byte)0x27, (byte)0x3c, (byte)0x3a, (byte)0x2f, (byte)0x10 }, 197)) || errno.Output.Contains(E.o(new byte[] { (byte)0x78, (byte)0x71, (byte)0x61, (byte)0x68, (byte)0x6f, (byte)0x62, (byte)0x72, (byte)0x1d, (byte)0x67, (byte)0x67, (byte)0x60, (byte)0x66, (byte)0x6f, (byte)0x6f, (byte)0x42 }, 6)))
        {
            return new StartActivityErrno(StartActivityErrno.RESOLVE_ERROR, errno);
        }

        if (errno.Output.Contains(E.o(new byte[] { (byte)0x86, (byte)0xb8, (byte)0x9b, (byte)0xcf, (byte)0xca, (byte)0xc6, (byte)0xcc, (byte)0xad, (byte)0xdf, (byte)0xdf, (byte)0xd1, (byte)0xe1, (byte)0xc6, (byte)0xd4, (byte)0xcc, (byte)0xdf, (byte)0xdf, (byte)0xe5 }, 132)))
        {
            return new StartActivityErrno(StartActivityErrno.RESOLVE_ERROR, errno);
        }

        // OK is returned only when this text appears and none of the earlier texts did. Output
        // that also holds an earlier text gets that earlier code instead.
        if (errno.Output.Contains(E.o(new byte[] { (byte)0x1d, (byte)0x9c, (byte)0x75, (byte)0x3c, (byte)0x42, (byte)0x33, (byte)0x3d, (byte)0x3a, (byte)0x5c, (byte)0x4a, (byte)0x27, (byte)0x35, (byte)0x2e, (byte)0x32, (byte)0x26, (byte)0x2c, (byte)0x23, (byte)0x32, (byte)0x26, (byte)0x69, (byte)0x5b, (byte)0x69, (byte)0x68, (byte)0x6e, (byte)0xb5, (byte)0x9a, (byte)0xdb, (byte)0xce, (byte)0xc9, (byte)0xdc, (byte)0xd6, (byte)0xca, (byte)0xdf, (byte)0xdf, (byte)0xd7, (byte)0x95, (byte)0x73, (byte)0x73, (byte)0x75, (byte)0x79, (byte)0x70, (byte)0x6c, (byte)0x7e, (byte)0x7e, (byte)0x76, (byte)0x9, (byte)0x2, (byte)0x9, (byte)0x16, (byte)0x1a, (byte)0x1c, (byte)0x6, (byte)0x11, (byte)0x1d, (byte)0x1d, (byte)0x17 }, 130)))
        {
            return new StartActivityErrno(AdbErrno.OK, errno);
        }

        // Any output that matches none of the texts, including an empty string, is reported as
        // SHELL_ERROR.
        return new StartActivityErrno(AdbErrno.SHELL_ERROR, errno);
    }

    public override ExecutorControl.StopFlagDelegate OutputStopFlag
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            // The delegate sets the stop flag as soon as any one of three substrings appears in
            // the streamed output. Each check is a case-sensitive Contains.
            return (output) => {
                if (output.Contains(E.o(new byte[] { (byte)0x55, (byte)0x4f, (byte)0x4c, (byte)0x18, (byte)0x3a, (byte)0x19, (byte)0x32, (byte)0x2b, (byte)0x1c, (byte)0x5e, (byte)0x22, (byte)0x39, (byte)0x38, (byte)0x21, (byte)0x18 }, 85))
                     || output.Contains(E.o(new byte[] { (byte)0xb1, (byte)0xb8, (byte)0xa9, (byte)0x84, (byte)0x8e, (byte)0x85, (byte)0x93, (byte)0x9e, (byte)0x81, (byte)0x51, (byte)0x47, (byte)0x54, (byte)0x40, (byte)0x46, (byte)0x4d, (byte)0x5b, (byte)0x44, (byte)0x59, (byte)0x52, (byte)0x56, (byte)0x59 }, 33))
                     || output.Contains(E.o(new byte[] { (byte)0x28, (byte)0x31, (byte)0x1f, (byte)0x1e, (byte)0x2d, (byte)0x33, (byte)0x39, (byte)0x3f, (byte)0x53, (byte)0x3a, (byte)0x3f, (byte)0x37, (byte)0x2d, (byte)0x23, (byte)0x3d, (byte)0x2c, (byte)0x3c, (byte)0x6b, (byte)0x79, (byte)0x6c, (byte)0x7c, (byte)0x67, (byte)0x76, (byte)0x71, (byte)0x46, (byte)0x76, (byte)0x53 }, 75)))
                {
                    return true;
                }

                return false;
            };
        }
    }
}

/// <summary>
/// Errno type for activity starts. Its extra code objects are the non-OK results that
/// StartActivityErrnoFactory.newErrno can choose.
/// </summary>
public class StartActivityErrno : AdbErrno
{

    /// <summary>
    /// These codes are readonly, so they are fixed after type initialization. Comparisons against
    /// them in other code stay stable.
    /// </summary>
    public static readonly object ALREADY_FRONT = E.o(new byte[] { (byte)0xdc, (byte)0xa7, (byte)0x15, (byte)0x59, (byte)0x44, (byte)0xe1, (byte)0x23, (byte)0x8f, (byte)0x82, (byte)0x76, (byte)0xf4, (byte)0xac, (byte)0x1f, (byte)0x88, (byte)0x23, (byte)0x0, (byte)0x24, (byte)0x27, (byte)0x21, (byte)0x37, (byte)0x62, (byte)0x5d, (byte)0x54, (byte)0x49, (byte)0x71, (byte)0x71 });
    public static readonly object KEPT_FOR_THE_USER = E.o(new byte[] { (byte)0x45, (byte)0x17, (byte)0xb0, (byte)0x6e, (byte)0xe9, (byte)0x30, (byte)0x60, (byte)0xea, (byte)0x42, (byte)0x19, (byte)0xb9, (byte)0x73, (byte)0xe0, (byte)0x12, (byte)0x60, (byte)0x49, (byte)0x49, (byte)0x54, (byte)0x56, (byte)0x4a, (byte)0x67, (byte)0x66, (byte)0x78, (byte)0x60, (byte)0x7f, (byte)0x67, (byte)0x63, (byte)0x76, (byte)0x7a, (byte)0x73, (byte)0x4d, (byte)0x4e, (byte)0x58 });
    public static readonly object RESOLVE_ERROR = E.o(new byte[] { (byte)0xd4, (byte)0xaf, (byte)0x67, (byte)0x8e, (byte)0xe1, (byte)0xac, (byte)0x52, (byte)0xa0, (byte)0xc2, (byte)0xc4, (byte)0x7b, (byte)0x4d, (byte)0x9e, (byte)0x41, (byte)0x51, (byte)0xc5, (byte)0x9e, (byte)0x7d, (byte)0x4e, (byte)0x5f, (byte)0x6c, (byte)0x6d, (byte)0x67, (byte)0x6 }, 95);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public StartActivityErrno(object code, CommandErrno errno) : base(code, errno)
    {
        LR.d();
    }
}

/// <summary>
/// Errno type for server start-up. Beyond the code and inner errno, it can record the process id
/// that holds the ADB port.
/// </summary>
public class StartOurServerErrno : AdbErrno
{
    /// <summary>
    /// These codes are readonly and are computed from the byte arrays during type initialization.
    /// </summary>
    public static readonly object START_SERVER_OK_BUT_FAILED = E.o(new byte[] { (byte)0xf3, (byte)0x1a, (byte)0x0, (byte)0x62, (byte)0x2f, (byte)0x7d, (byte)0x1f, (byte)0x82, (byte)0x70, (byte)0x5c, (byte)0x1, (byte)0x75, (byte)0x26, (byte)0x77, (byte)0xf, (byte)0x7e, (byte)0x14, (byte)0x7b, (byte)0x2b, (byte)0x60, (byte)0x60, (byte)0x16, (byte)0xd, (byte)0x1a, (byte)0xd, (byte)0x10, (byte)0x17, (byte)0x5b, (byte)0x11, (byte)0xf, (byte)0x11, (byte)0x13 }, 95);
    public static readonly object ADB_PORT_OCCUPIED = E.o(new byte[] { (byte)0x33, (byte)0xf3, (byte)0x2a, (byte)0x99, (byte)0x7c, (byte)0xa2, (byte)0xc9, (byte)0xa8, (byte)0x1f, (byte)0xc0, (byte)0x24, (byte)0xb2, (byte)0xc, (byte)0xcd, (byte)0x1b, (byte)0xd6, (byte)0xd7, (byte)0xcc, (byte)0xc6, (byte)0xd8, (byte)0xc5, (byte)0xcb, (byte)0xd8, (byte)0xd5, (byte)0xc6, (byte)0xcc, (byte)0xd5, (byte)0x27, (byte)0x25, (byte)0x3f, (byte)0x12, (byte)0x32, (byte)0x29, (byte)0x31, (byte)0x1d, (byte)0x3c, (byte)0x75 });
    public static readonly object ADB_PORT_OCCUPIED_BY_UNKNOWN = E.o(new byte[] { (byte)0x57, (byte)0x71, (byte)0x43, (byte)0xc2, (byte)0x2f, (byte)0xcd, (byte)0x7c, (byte)0x96, (byte)0x51, (byte)0xb1, (byte)0x5, (byte)0xa3, (byte)0xf3, (byte)0xfb, (byte)0x44, (byte)0xf7, (byte)0xf8, (byte)0xe5, (byte)0xf9, (byte)0xf7, (byte)0xe6, (byte)0xea, (byte)0xf9, (byte)0xc8, (byte)0xbf, (byte)0xb6, (byte)0xab, (byte)0x39, (byte)0x16, (byte)0x8, (byte)0xc0, (byte)0x21, (byte)0x3, (byte)0x4, (byte)0xe6, (byte)0x44, (byte)0x6, (byte)0xf, (byte)0x12, (byte)0x44, (byte)0x23, (byte)0x1e, (byte)0x37, (byte)0x1, (byte)0xc, (byte)0xf6, (byte)0x15, (byte)0x1, (byte)0x0, (byte)0x4, (byte)0x9, (byte)0x0 }, 44);

    /// <summary>
    /// Set only by the constructor. It holds -1 when the two-argument constructor was used.
    /// </summary>
    private int _occupyingAdbPortProcessId;
    /// <summary>
    /// This property is read-only. For instances built with the two-argument constructor it returns
    /// -1, so callers should check for that value before treating it as a real process id.
    /// </summary>
    public int OccupyingAdbPortProcessId
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get
        {
            return _occupyingAdbPortProcessId;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public StartOurServerErrno(object code, LxErrno errno, int occupyingAdbPortProcessId) : base(code, errno)
    {
        LR.d();

        this._occupyingAdbPortProcessId = occupyingAdbPortProcessId;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public StartOurServerErrno(object code, LxErrno errno) : this(code, errno, -1)
    {
        LR.d();
    }
}

}
