/*
 * Subclass of ExecutorControl holding two adb daemon status strings and a static state field; both
 * its constructors have empty bodies.
 */
using System.Runtime.CompilerServices;

using Tools;


namespace Adb
{
	public class AdbExecutorControl: ExecutorControl
	{
		private const string STR_DAEMOM_ALREADY_RUNNING = "* daemon not running";
		
		private const string STR_DAEMOM_STARTED_SUCCESSFULLY = "* daemon started successfully";
		
		private static int _state;

		[MethodImpl(MethodImplOptions.NoInlining)]public AdbExecutorControl (string args)
		{
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]static AdbExecutorControl ()
		{
		}
	}	
}
