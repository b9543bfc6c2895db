/*
 * Starts, stops and restarts an adb server on a port this class picks, behind the IAdbRecovery
 * interface. A start passes the blacklist to AdbHelper.KillOtherAdb, takes a free port from the
 * dynamic range, and tries that port and later free ports until one starts. The port that works is
 * then passed to AdbClient and NewAdbDeviceWatcher. StopAdb sets a flag that ends the start loop
 * and runs the kill step, and RestartAdb kills and then starts again; both the start and kill
 * steps read the shared port field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Adb;
using Tools;
using Logger;
using log4net.Plugin;
using NewAdbDeviceWatcher;

namespace AdbPortGuard
{
    internal class AdbRecoveryWorker : IAdbRecovery
    {
        /// <summary>
        /// Set to a fresh free port at the start of every StartOwnAdb call. KillOwnAdb reads it to
        /// build its arguments, so a kill targets the port from the latest start.
        /// </summary>
        private int adbPort;
        /// <summary>
        /// Set by StopAdb and never cleared here, so after a stop any later StartAdb or RestartAdb
        /// skips the loop and returns false.
        /// </summary>
        private bool stopRequested;
        /// <summary>
        /// Kept as given and passed to KillOtherAdb on every start.
        /// </summary>
        private List<string> adbBlackList;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AdbRecoveryWorker(List<string> adbBlackList)
        {
            this.adbBlackList = adbBlackList;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool IAdbRecovery.StartAdb()
        {
            AdbClient.IsOurAdb = true;
            return StartOwnAdb();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool StartOwnAdb()
        {
            AdbProtection.AdbHelper.KillOtherAdb(adbBlackList);
            adbPort = Netport.GetFreePortInsideDynamicPort();
            bool result = false;
            try 
	        {	    
                int nextPort = adbPort;
                // The loop ends on a successful start, on an exception, or once a stop is
                // requested.
                while (!stopRequested)
                {
                    Logger.Logger.GetLogger(this).Info(string.Format(ResourceStrings.H41JbHoJN89LA1o12Y.n89BLA1o1(1950), nextPort));
                    try
                    {
                        // A false return moves on to the next port. An exception instead ends the
                        // whole search.
                        if (AdbProtection.AdbHelper.StartMyAdb(nextPort))
                        {
                            // The working port is recorded and passed on, so later client calls
                            // and device watching use it.
                            adbPort = nextPort;
						    AdbClient.ConfigPort(nextPort);
                            NewAdbDeviceWatcher.NewAdbDeviceWatcher.RedefineAdbPort(adbPort);
						    result = true;
						    break;
                        }
                        else
                        {
                            // The search goes on from the port after the one that failed. For
                            // example, if 50000 fails, the next candidate is the first free port
                            // from 50001.
                            nextPort = Netport.GetFreePortFrom(nextPort + 1);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Logger.GetLogger(this).Error(ResourceStrings.H41JbHoJN89LA1o12Y.n89BLA1o1(1978) + ex.Message);
                        break;
                    }
				}
		    }
	        catch (Exception ex)
	        {
                Logger.Logger.GetLogger(this).Error(ResourceStrings.H41JbHoJN89LA1o12Y.n89BLA1o1(2012) + ex.Message);
                result = false;
            }
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool IAdbRecovery.StopAdb()
        {
            stopRequested = true;
            bool result = false;
            try
            {
                // KillOwnAdb logs a failed process launch itself, so only other exceptions make
                // this result false.
                KillOwnAdb();
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                Logger.Logger.GetLogger(this).Error(ResourceStrings.H41JbHoJN89LA1o12Y.n89BLA1o1(2050) + ex.Message);
            }
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool IAdbRecovery.RestartAdb()
        {
            KillOwnAdb();
            return StartOwnAdb();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void KillOwnAdb()
        {
            if (ResourceStrings.H41JbHoJN89LA1o12Y.NA4w1JbHJ(12))
            {
                Process occupyingProcess = new Process();
                occupyingProcess.StartInfo.FileName = AdbClient.GetAdbExeName();
                occupyingProcess.StartInfo.UseShellExecute = false;
                occupyingProcess.StartInfo.RedirectStandardInput = true;
                occupyingProcess.StartInfo.RedirectStandardOutput = true;
                occupyingProcess.StartInfo.RedirectStandardError = true;
                occupyingProcess.StartInfo.CreateNoWindow = true;
                // Built from the current adbPort, so this has to run before StartOwnAdb gives
                // adbPort a new value.
                occupyingProcess.StartInfo.Arguments = ResourceStrings.H41JbHoJN89LA1o12Y.n89BLA1o1(2082) + adbPort + ResourceStrings.H41JbHoJN89LA1o12Y.n89BLA1o1(2092);
                try
                {
                    occupyingProcess.Start();
                }
                catch (Exception ex)
                {
                    Logger.Logger.GetLogger(typeof(AdbRecoveryWorker)).Error(ResourceStrings.H41JbHoJN89LA1o12Y.n89BLA1o1(2128), ex);
                }
                // Runs even when Start threw, because that exception is only logged.
                AdbProtection.AdbProtect.pKi14rdPH();
            }
        }
    }
}
