/*
 * Turns a broadcast command's output into a BroadcastErrno and tags each result with the command
 * text given to the constructor. Two chained factories are registered with this factory as their
 * parent: one for device exceptions and one for null, empty or blank output. OutputStopFlag lets
 * the executor stop reading once the output shows a device problem or a syntax error.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

using Tools;


namespace Adb
{
	public class BroadcastErrnoFactory: ChainedErrnoFactory
	{
		public const string BROADCAST_COMPLETED = "Broadcast completed: result=0";
		
		public const string SYNTAX_ERROR = "Syntax error:";

		/// <summary>
		/// The pattern is anchored, so it matches only when the output starts with the text, unlike
		/// the Contains check in newErrno.
		/// </summary>
		private static readonly Regex STR_SYNTAX_ERROR_MATCH = new Regex("^Syntax error:");
		private static readonly Regex DEVICE_EXCEPTION_ERROR_MATCH = new Regex("device offline|no devices\\/emulators found");

		private string mCmd;
		
		[MethodImpl(MethodImplOptions.NoInlining)]public BroadcastErrnoFactory(string cmd = null)
		{
			mCmd = cmd;
			
			_factoryChain.Add(new DeviceExceptionErrnoFactory(this));
			_factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]public override AdbErrno newErrno(CommandErrno errno)
		{
			// Completion is checked first, so output that holds both the completion text and the
			// syntax-error text yields OK.
			if (errno.Output.Contains(BROADCAST_COMPLETED)) {
				return new BroadcastErrno(AdbErrno.OK, errno, mCmd);
			}
			if (errno.Output.Contains(SYNTAX_ERROR)) {
				return new BroadcastErrno(BroadcastErrno.SYNTAX_ERROR, errno, mCmd);
			}
			// Output with neither marker still counts as OK.
			return new BroadcastErrno(AdbErrno.OK, errno, mCmd);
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
			return new BroadcastErrno(code, errno, mCmd);
		}
		
		public override ExecutorControl.StopFlagDelegate OutputStopFlag {
			
			[MethodImpl(MethodImplOptions.NoInlining)]get {
				return (output) => {
					if (DEVICE_EXCEPTION_ERROR_MATCH.Match(output).Success) {
						return true;
					}
					if (STR_SYNTAX_ERROR_MATCH.Match(output).Success) {
						return true;
					}
					return false;
				};
			}
		}
	}
}
