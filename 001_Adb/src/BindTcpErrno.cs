/*
 * AdbErrno subclass with no members of its own; it passes the code and the wrapped errno to the
 * base class.
 */
using System.Runtime.CompilerServices;

using Tools;


namespace Adb
{
	/// <summary>
	/// Bind tcp errno.
	/// </summary>
	public class BindTcpErrno: AdbErrno
	{
		
		[MethodImpl(MethodImplOptions.NoInlining)]public BindTcpErrno(object code, LxErrno errno) : base(code, errno)
		{
		}
	}
}
