using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

using Tools;


namespace Adb
{
	/// <summary>
	/// Classes "cat" output into file content or a file error.
	/// </summary>
	public class CatErrnoFactory: ChainedErrnoFactory
	{

		static readonly Regex NO_SUCH_FILE_MATCH = new Regex(@"^[^\r\n]*: No such file or directory\s*$");
		
		static readonly Regex PERMISSION_DENIED_MATCH = new Regex(@"^[^\r\n]*: Permission denied\s*$");
		
		
		[MethodImpl(MethodImplOptions.NoInlining)]public CatErrnoFactory()
		{
			// Device errors are matched by the chain before newErrno sees the output.
			_factoryChain.Add(new DeviceExceptionErrnoFactory(this));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]public override AdbErrno newErrno(CommandErrno errno)
		{
			// Empty or null output is read as an empty file, not as an error.
			if (string.IsNullOrEmpty(errno.Output)) {
				return new CatErrno(AdbErrno.OK, string.Empty, errno);
			}

			// An error is the whole output: one line ending in the message, as "cat: <path>: No such
			// file or directory". A file with that text among other lines is still content.
			if (NO_SUCH_FILE_MATCH.Match(errno.Output).Success) {
				
				return new CatErrno(CatErrno.NO_SUCH_FILE_OR_DIRECTORY, errno);
			}
			if (PERMISSION_DENIED_MATCH.Match(errno.Output).Success) {
				
				return new CatErrno(CatErrno.PERMISSION_DENIED, errno);
			}
			
			// Any other output is taken as the file content.
			return new CatErrno(AdbErrno.OK, errno.Output, errno);
		}
		
		/// <summary>
		/// Specifics the errno.
		/// </summary>
		/// <returns>
		/// The errno.
		/// </returns>
		/// <param name='code'>
		/// Code.
		/// </param>
		/// <param name='errno'>
		/// Errno.
		/// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]public override AdbErrno specificErrno(object code, CommandErrno errno)
		{
			return new CatErrno(code, errno);
		}
		
		/// <summary>
		/// Stops the command as soon as the output so far is one such error line.
		/// </summary>
		public override ExecutorControl.StopFlagDelegate OutputStopFlag {
			
			[MethodImpl(MethodImplOptions.NoInlining)]get {
				return (output) => {
					if (NO_SUCH_FILE_MATCH.Match(output).Success) {
						return true;
					}
					if (PERMISSION_DENIED_MATCH.Match(output).Success) {
						return true;
					}
					return false;
				};
			}
		}
	}
}
