using System.Runtime.CompilerServices;

using Tools;


namespace Adb
{
	/// <summary>
	/// Bind output is checked only for device problems; any other output counts as success.
	/// </summary>
	public class BindTcpErrnoFactory: ChainedErrnoFactory
	{
		[MethodImpl(MethodImplOptions.NoInlining)]public BindTcpErrnoFactory()
		{
			// The chained device-exception factory is added first, so device errors are classed
			// before newErrno is used.
			_factoryChain.Add(new DeviceExceptionErrnoFactory(this));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]public override AdbErrno newErrno(CommandErrno errno)
		{
			return new BindTcpErrno(AdbErrno.OK, errno);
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
			// Wraps a code chosen by a factory in the chain.
			return new BindTcpErrno(code, errno);
		}
	}
}
