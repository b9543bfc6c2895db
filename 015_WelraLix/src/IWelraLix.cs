using Tools;
using FileManager;
using Velrinix.Core.RomDownloaded;
using MobileUtil2;
using ILoger = Tools.ILoger;
using log4net;

namespace WelraLix
{
    /// <summary>
    /// Api接口类
    /// </summary>
    public class IWelraLix
    {
        /// <summary>
        /// Only a public constructor; the type has no members yet.
        /// </summary>
        public IWelraLix() { }
    }
}
