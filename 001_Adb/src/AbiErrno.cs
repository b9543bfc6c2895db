#region CodeGenerate
/************************************************************************

	文件名：	  AbiErrno.cs         
	 
************************************************************************/
#endregion
using System;
using Tools;

namespace Adb
{
	/// <summary>
	/// Abi errno.
	/// </summary>
	public class AbiErrno:AdbErrno
    {
		/// <summary>
		/// Set only in the constructor; empty when the factory reports permission denied or builds
		/// a specific error.
		/// </summary>
		public string Abi{ private set; get; }

		public AbiErrno(object code,CommandErrno errno,string res):base(code,errno)
		{
			// Trimming drops surrounding whitespace such as a trailing newline; a null res throws
			// here.
			Abi = res.Trim ();
		}
	}
}
