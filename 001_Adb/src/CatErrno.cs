/*
 * AdbErrno for cat commands. It adds two failure codes and holds the file content that was read.
 */
using System;
using System.Runtime.CompilerServices;

using Tools;


namespace Adb
{
	/// <summary>
	/// Cat errno.
	/// </summary>
	public class CatErrno: AdbErrno
	{
		public static readonly object NO_SUCH_FILE_OR_DIRECTORY;

		/// <summary>
		/// CatErrno declares its own PERMISSION_DENIED, separate from the one on AdbErrno, and
		/// CatErrnoFactory returns this one.
		/// </summary>
		public static readonly object PERMISSION_DENIED;
		
		
		private String mContent;
		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <value>
		/// The content.
		/// </value>
		public String Content {
			[MethodImpl(MethodImplOptions.NoInlining)]get {
				return mContent;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]private set {
				mContent = value;
			}
		}

		
		
		[MethodImpl(MethodImplOptions.NoInlining)]public CatErrno(object code, string content, CommandErrno errno) : base(code, errno)
		{
			Content = content;
		}
		
		/// <summary>
		/// Used for failures and leaves Content null; the other constructor sets it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]public CatErrno(object code, CommandErrno errno) : base(code, errno)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]static CatErrno ()
		{
			NO_SUCH_FILE_OR_DIRECTORY = 6108;
			PERMISSION_DENIED = 6162;
		}
	}
}
