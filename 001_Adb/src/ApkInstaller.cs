using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Collections.Generic;

using Tools;



namespace Adb
{
	/// <summary>
	/// Apk installer.
	/// </summary>
	public abstract class ApkInstaller
	{	
		// remember the install time per MB
		public static Dictionary<Type, long> MsPerMbLimitForAbove10mbDic;
		
		/// <summary>
		/// Install state below is per instance and is reused by each install, which is safe only
		/// because the _MonitorLog lock serializes installs.
		/// </summary>
		private string _MonitorState;

		private long _ApkSizeInMb;
	
		private CancelTrigger _CancelTrigger;
		
		// use _MsPerMbLimitForAbove10mbWatch to calculate the time that one Mb apk spends
		private Stopwatch _MsPerMbLimitForAbove10mbWatch;

		/// <summary>
		/// The time to wait before the installation is cancelled as timed out.
		/// we have a 'base-line' for all apk less than 10Mb,
		/// that it can not be over 60 seconds to install them.
		/// This is a strategy remember how long the installer took to Install the apk per Mb,
		/// and then calculating a 'time limit' for our the bigger size apk.
		/// It's for the case: too long to install.
		/// </summary>
		private const long STATIC_EXPIRED_TIME_IN_MS = 60000;
		
		/// <summary>
		/// The time allowed per Mb above 10Mb,
		/// as long as no install time per Mb is remembered for this installer.
		/// </summary>
		private const long EXPIRED_TIME_IN_MS_FOR_ALERTING = 3000;
		
		/// <summary>
		/// The _expired timer to check if the 'limit installation time' expired.
		/// 'onExpired' will be called when expired time passed.
		/// </summary>
		private Timer _ExpiredTimer;
		
		/// <summary>
		/// Guards _ExpiredTimer, which the pulse callback and endInstall may touch from different
		/// threads.
		/// </summary>
		private object _LockInExpiredTimer = new object();

		private long _ExpiredTimeInMs;
		
		/// <summary>
		/// Lock that lets only one installation run at a time.
		/// </summary>
		private object _MonitorLog = new object();
		
		// the pulse time
		private long _PulseTime;

		/// <summary>
		/// Serializes pulse callbacks so _PulseTime is read and updated as one step.
		/// </summary>
		private object _LockInPulse = new object();
		
		/// <summary>
		/// Callback on timeout event.
		/// 'Timeout' means that cost too much.
		/// </summary>
		/// <param name="code">
		/// A <see cref="System.Object"/>
		/// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]void onExpired(object code)
		{
			// Runs on a timer thread; it only signals cancel, and the running install must watch
			// the trigger to stop.
			_CancelTrigger.Trigger(AdbErrno.TIMEOUT);
		}
		
		/// <summary>
		/// Install the apk abstract method
		/// </summary>
		/// <param name="apkPath">
		/// A <see cref="System.String"/>
		/// </param>
		/// <param name="isToReinstall">
		/// A <see cref="System.Boolean"/>
		/// </param>
		/// <param name="trigger">
		/// A <see cref="CancelTrigger"/>
		/// </param>
		/// <param name="errno">
		/// A <see cref="InstallErrno"/>
		/// </param>
		public abstract void install(string apkPath, bool isToReinstall,
			CancelTrigger trigger, out InstallErrno errno, Action onActivityPulse);
		
		/// <summary>
		/// Installs the by push: firstly push to /sdcard/ and install by push,
		/// then finally remove the apk file pushed into /sdcard/.
		/// </summary>
		/// <param name="apkPath">
		/// A <see cref="System.String"/>
		/// </param>
		/// <param name="isToReinstall">
		/// A <see cref="System.Boolean"/>
		/// </param>
		/// <param name="trigger">
		/// A <see cref="CancelTrigger"/>
		/// </param>
		/// <param name="errno">
		/// A <see cref="InstallErrno"/>
		/// </param>
		public abstract void installByPush(string apkPath, bool isToReinstall,
			CancelTrigger trigger, out InstallErrno errno, Action onActivityPulse);
		
		/// <summary>
		/// Install the apk.
		/// </summary>
		/// <param name="apkPath"></param>
		/// <param name="isToReinstall"></param>
		/// <param name="trigger"></param>
		/// <param name="errno"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]public void wrappingInstall(string apkPath, bool isToReinstall, CancelTrigger trigger, out InstallErrno errno)
		{
			// If the file cannot be read, size stays 0 and the flat 60 s limit for packages under
			// 10 MB applies.
			long size = 0;
			try {
				size = new FileInfo(apkPath).Length;
			} catch(Exception e) {
			}
			
			// CROS-1016: it found that while installing one by one, devices are damaged.
			lock(_MonitorLog) {
				// Begin, install and end run under one lock, so only one install per installer
				// runs at a time and the timer state is not shared.
				beginInstall(size, trigger);
				install(apkPath, isToReinstall, trigger, out errno, onPulse);
				// Success counts only when the install sets Code to the AdbErrno.OK object itself,
				// since == compares references here.
				endInstall(errno.Code == AdbErrno.OK);
			}
		}

		/// <summary>
		/// Activity callback from the installer. The first pulse, and any pulse more than half the
		/// limit after the last reset, restart the full limit. Example: with a 60 s limit, a pulse
		/// 31 s after the last reset gives another 60 s.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]private void onPulse()
		{
			// All timing work, here and in begin/end, runs only when this flag is set; otherwise
			// installs have no time limit.
			if (Utility.LOG_ADB_APKINSTALLER) {
				lock(_LockInPulse) {
					long now = CommonHelper.GetUtcNow();
					// Zero marks the first pulse since beginInstall.
					if (_PulseTime == 0) {
						_PulseTime = now;
						lock(_LockInExpiredTimer) {
							if (_ExpiredTimer != null) {
								// Period -1 makes the timer fire once.
								_ExpiredTimer.Change(_ExpiredTimeInMs, -1);
							}
						}
						return;
					}
					
					long offset = now - _PulseTime;
					
					// Pulses closer together are ignored, so Change is not called on every small
					// step.
					if (offset > _ExpiredTimeInMs / 2) {
						_PulseTime = now;
						lock(_LockInExpiredTimer) {
							if (_ExpiredTimer != null) {
								_ExpiredTimer.Change(_ExpiredTimeInMs, -1);
							}
						}
						return;
					}
				}
			}
		}

		/// <summary>
		/// Wrappings the install.
		/// </summary>
		/// <param name="apkPath">
		/// A <see cref="System.String"/>
		/// </param>
		/// <param name="isToReinstall">
		/// A <see cref="System.Boolean"/>
		/// </param>
		/// <param name="trigger">
		/// A <see cref="CancelTrigger"/>
		/// </param>
		/// <param name="errno">
		/// A <see cref="InstallErrno"/>
		/// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]public void wrappingInstallByPush(string apkPath, bool isToReinstall, CancelTrigger trigger, out InstallErrno errno)
		{
			// Same fallback as above: an unreadable file counts as size 0.
			long size = 0;
			try {
				size = new FileInfo(apkPath).Length;
			} catch(Exception e) {
			}

			// CROS-1016: it found that while installing one by one, devices are damaged.
			lock(_MonitorLog) {
				beginInstall(size, trigger);
				installByPush(apkPath, isToReinstall, trigger, out errno, onPulse);
				endInstall(errno.Code == AdbErrno.OK);
			}
		}
		
		/// <summary>
		/// Wrappings the install apk in mobile.
		/// </summary>
		/// <param name='apkPath'>
		/// Apk path.
		/// </param>
		/// <param name='apkSize'>
		/// Apk size.
		/// </param>
		/// <param name='isToReinstall'>
		/// Is to reinstall.
		/// </param>
		/// <param name='trigger'>
		/// Trigger.
		/// </param>
		/// <param name='errno'>
		/// Errno.
		/// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]public void wrappingInstallApkInMobile(string apkPath, long apkSize, bool isToReinstall, CancelTrigger trigger, out InstallErrno errno)
		{	
			// CROS-1016: it found that while installing one by one, devices are damaged.
			lock(_MonitorLog) {
				// The caller gives the size here, since the package is already on the device and
				// has no local file to measure.
				beginInstall(apkSize, trigger);
				installApkInMobile(apkPath, isToReinstall, trigger, out errno, onPulse);
				endInstall(errno.Code == AdbErrno.OK);
			}
		}
		
		/// <summary>
		/// Installs the apk in mobile.
		/// </summary>
		/// <param name='apkPathInMobile'>
		/// Apk path in mobile.
		/// </param>
		/// <param name='isToReinstall'>
		/// Is to reinstall.
		/// </param>
		/// <param name='trigger'>
		/// Trigger.
		/// </param>
		public abstract void installApkInMobile(string apkPathInMobile, bool isToReinstall, CancelTrigger trigger, out InstallErrno errno, Action onActivityPulse);
		
		[MethodImpl(MethodImplOptions.NoInlining)]internal void beginInstall(long apkSize, CancelTrigger trigger)
		{
			// begin
			if (Utility.LOG_ADB_APKINSTALLER) {
				_PulseTime = 0;
				
				// Integer division rounds down: 10.9 MB counts as 10 MB.
				_ApkSizeInMb = apkSize / 1024 / 1024;
				
				_CancelTrigger = trigger;
				
				// Sizes from 0 through 9 MB all get the flat 60 000 ms limit.
				if (_ApkSizeInMb < 10) {
					_ExpiredTimeInMs = STATIC_EXPIRED_TIME_IN_MS;
				
				} else {

					long limitTimeUsedFor1Mb = -1;
					bool found;

					// The dictionary is static and shared by every installer, so reads and writes
					// lock on it.
					lock(MsPerMbLimitForAbove10mbDic) {
						found = MsPerMbLimitForAbove10mbDic.TryGetValue(GetType(), out limitTimeUsedFor1Mb);
					}

					if (!found) {
						// With nothing recorded for this installer type, 3000 ms is allowed per MB
						// above 10. Example: 25 MB gives 60000 + 15 * 3000 = 105000 ms. A
						// stopwatch is then started so a successful install can record its real
						// speed.
						_ExpiredTimeInMs = STATIC_EXPIRED_TIME_IN_MS + (_ApkSizeInMb - 10) * EXPIRED_TIME_IN_MS_FOR_ALERTING;
						install_late_monitor(_ExpiredTimeInMs);
						
						// count
						_MsPerMbLimitForAbove10mbWatch = Stopwatch.StartNew();
						return;
					}

					// A recorded rate is doubled for headroom. Example: 2000 ms/MB at 25 MB gives
					// 60000 + 15 * 2000 * 2 = 120000 ms.
					_ExpiredTimeInMs = STATIC_EXPIRED_TIME_IN_MS + (_ApkSizeInMb - 10) * limitTimeUsedFor1Mb * 2;
				}
				
				install_late_monitor(_ExpiredTimeInMs);
			}
		}


		
		/// <summary>
		/// Ends the install.
		/// </summary>
		/// <param name="isSuccessful">
		/// If set to <c>true</c> is successful.
		/// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]internal void endInstall(bool isSuccessful)
		{
			// Matches the flag in beginInstall; with it off, no timer or stopwatch exists to stop.
			if (!Utility.LOG_ADB_APKINSTALLER) {
				return;
			}
			
			lock(_LockInExpiredTimer) {
				if (_ExpiredTimer != null) {
					// Disable the timer before dropping it, so a callback still queued does not
					// cancel a later install.
					_ExpiredTimer.Change(-1, -1);
					_ExpiredTimer = null;
				}
			}
			
			// The stopwatch runs only for installs that had no recorded rate, so a rate is
			// recorded at most once per type unless one of those runs fails.
			if (_MsPerMbLimitForAbove10mbWatch != null
			    && _MsPerMbLimitForAbove10mbWatch.IsRunning) {
				_MsPerMbLimitForAbove10mbWatch.Stop();
				
				long time = _MsPerMbLimitForAbove10mbWatch.ElapsedMilliseconds;
				
				// Only successful installs over 10 MB record a rate. Example: 50000 ms for 25 MB
				// stores 2000 ms/MB for this installer type.
				if (time > 0 && isSuccessful && _ApkSizeInMb > 10) {
					lock(MsPerMbLimitForAbove10mbDic) {
						MsPerMbLimitForAbove10mbDic[GetType()] = time / _ApkSizeInMb;
					}
				}			
			}
		}
		
		/// <summary>
		/// Starts a one-shot timer that calls onExpired after timeToLate ms unless it is reset or
		/// stopped first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]private void install_late_monitor(long timeToLate)
		{		
			_ExpiredTimeInMs = timeToLate;

			_ExpiredTimer = new Timer(onExpired);
			_ExpiredTimer.Change(timeToLate, -1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]static ApkInstaller()
		{
			MsPerMbLimitForAbove10mbDic = new Dictionary<Type, long>();
		}
	}
}
