/*
 * Public API type holding no state; it has only an empty constructor.
 */
using Tools;
using FileManager;
using MobileUtil2;
using log4net;

namespace WelraLix
{
    /// <summary>
    /// Api接口类
    /// </summary>
    public class IWelraLix
    {
        public IWelraLix() { }
    }
}
