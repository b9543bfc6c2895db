/*
 * AdbErrno for broadcast commands. It adds a syntax-error code and keeps the text of the command
 * that produced the result.
 */
using System.Runtime.CompilerServices;

using Tools;


namespace Adb
{
	/// <summary>
	/// Broadcast errno.
	/// </summary>
	public class BroadcastErrno: AdbErrno
	{
		public static readonly object SYNTAX_ERROR;


		private string mOriginCmd;
		public string OriginCmd {
			[MethodImpl(MethodImplOptions.NoInlining)]get {
				return mOriginCmd;
			}
		}

		/// <summary>
		/// originCmd defaults to null, so OriginCmd is null when BroadcastErrnoFactory was built
		/// without a command.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]public BroadcastErrno(object code, CommandErrno errno, string originCmd = null) : base(code, errno)
		{
			mOriginCmd = originCmd;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]static BroadcastErrno ()
		{
			SYNTAX_ERROR = 5980;
		}
	}
}
