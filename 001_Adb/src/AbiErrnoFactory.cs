/*
 * Turns the reply of an ABI query command into an AbiErrno result. The constructor adds
 * device-exception and empty-output factories to the inherited chain, passing each one this
 * factory. newErrno then classifies a reply: a permission-denied message gives an empty ABI, and
 * any other text becomes the ABI value.
 */
using System;
using System.Collections.Generic;

namespace Adb
{
	public class AbiErrnoFactory:ChainedErrnoFactory
	{
		const string OK = "OK";
		const string Fail = "Fail";
		const string Permission_Denied = "Permission denied";
		//-- 错误信息格式
		const string FAIL_PATTERN = @"^\[([^]]+)\]\:\s*\[(.*)\]$";

		Dictionary<string,string> _cpuInfoMap;

		public AbiErrnoFactory ()
		{
			_cpuInfoMap = new Dictionary<string, string>();
			// The order of these two calls sets the order of the entries in _factoryChain.
			_factoryChain.Add (new DeviceExceptionErrnoFactory(this));
			_factoryChain.Add (new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
		}

		public override AdbErrno specificErrno (object code, Tools.CommandErrno errno)
		{
			return new AbiErrno (code, errno, string.Empty);
		}

		public override AdbErrno newErrno (Tools.CommandErrno errno)
		{
                        // Matches the phrase in any letter case; any other reply becomes a
                        // success result.
                        if(errno.Output.IndexOf(Permission_Denied, StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return new AbiErrno(AdbErrno.PERMISSION_DENIED,errno,string.Empty);
			}

			// The whole output becomes the ABI, which the AbiErrno constructor trims.
			return new AbiErrno(AdbErrno.OK,errno,errno.Output);
		}
	}
}
