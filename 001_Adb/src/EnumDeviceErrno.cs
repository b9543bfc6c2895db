/*
 * Result of listing devices. It carries an optional device list and defines extra codes for
 * connection, I/O, socket and timeout failures alongside those of AdbErrno.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Tools;

namespace Adb
{
    public class EnumDeviceErrno : AdbErrno
    {
        /// <summary>
        /// Readonly static instances, so each code stays the same object for the life of the
        /// process.
        /// </summary>
        public readonly static object CANNOT_CONNECT = "unable to connect to adb daemon";
        public readonly static object IO_EXCEPTION = "io exception";
        public readonly static object SOCKET_EXCEPTON = "socket exception";
        public readonly static object TIMEOUT = "time out";

        List<AdbDevice> m_DeviceList = null;

        public List<AdbDevice> DeviceList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_DeviceList;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EnumDeviceErrno(object code, LxErrno errno, List<AdbDevice> list)
            : base(code, errno)
        {
            m_DeviceList = list;
        }

        /// <summary>
        /// For results without a list: DeviceList stays null rather than empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EnumDeviceErrno(object code, LxErrno errno)
            : this(code, errno, null)
        {

        }
    }
}
