/*
 * Base for result factories that try an ordered list of helper links before falling back to their
 * own parser. The protected constructor creates _factoryChain first, and derived constructors then
 * append links to it. createErrno asks each link in turn and returns the first non-null result, or
 * else calls newErrno. Links are built with the derived factory as their ISpecificErrnoFactory, so
 * any error they detect comes back as the derived result type via specificErrno.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Tools;

namespace Adb
{
    public abstract class ChainedErrnoFactory : IAdbErrnoFactory, ISpecificErrnoFactory
    {
        protected List<IAdbErrnoFactory> _factoryChain;

        #region IAdbErrnoFactory Members

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AdbErrno createErrno(CommandErrno errno)
        {
            AdbErrno adbErrno = null;
            // Links run in insertion order; a link that returns null passes the command on to the
            // next one.
            foreach (IAdbErrnoFactory item in _factoryChain)
            {
                adbErrno = item.createErrno(errno);
                if (adbErrno != null)
                    return adbErrno;
            }

            return newErrno(errno);
        }

        public abstract AdbErrno newErrno(CommandErrno errno);

        #endregion

        #region ISpecificErrnoFactory Members

        public abstract AdbErrno specificErrno(object code, CommandErrno errno);

        public virtual ExecutorControl.StopFlagDelegate OutputStopFlag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }

        public virtual ExecutorControl.StopFlagDelegate ErrorStopFlag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool contains(Type type)
        {
            foreach (IAdbErrnoFactory item in _factoryChain)
            {
                // Exact type match: a subclass of type, or a factory held inside a link, does not
                // count.
                if (item.GetType() == type)
                    return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ChainedErrnoFactory()
        {
            _factoryChain = new List<IAdbErrnoFactory>();
        }
    }
}
