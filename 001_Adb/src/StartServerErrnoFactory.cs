using System;
using Tools;

namespace Adb {
    /// <summary>
    /// Default factory class that creates an <see cref="AdbErrno"/> in a command running state.
    /// This factory will create a <see cref="AdbErrno"/> instance in response to the <see cref="newErrno"/> method being called.
    /// </summary>
    public class StartServerErrnoFactory : ChainedErrnoFactory {
        /// <summary>
        /// No helpers are added to the chain here, so every outcome comes from newErrno or
        /// specificErrno alone.
        /// </summary>
        public StartServerErrnoFactory() { }
        /// <summary>
        /// Create a <see cref="AdbErrno"/> promised with the code parameter.
        /// </summary>
        /// <param name="code">the promise that this <see cref="AdbErrno"/> instance makes.</param>
        /// <param name="errno">source cmd process running state.</param>
        /// <returns>a new <see cref="AdbErrno"/> instance.</returns>
        public override AdbErrno specificErrno(object code, CommandErrno errno) {
            // The code is passed through unchanged, so a code picked by any helper factory in the
            // chain survives into the result.
            return new StartServerErrno(code, errno);
        }
        /// <summary>
        /// Create a <see cref="AdbErrno"/>.
        /// </summary>
        /// <param name="errno">the errno process running state.</param>
        /// <returns>a new <see cref="AdbErrno"/> instance.</returns>
        public override AdbErrno newErrno(CommandErrno errno) {
            // Whatever output start-server produced, the result is always OK, since this factory
            // inspects nothing in the errno.
            return new StartServerErrno(AdbErrno.OK, errno);
        }
    }
    /// <summary>
    /// Software adb start-server wants to return errno.
    /// </summary>
    public class StartServerErrno : AdbErrno {
        /// <summary>
        /// Create an instance is containing code and errno. code is promise of this.
        /// </summary>
        /// <param name="code">The promise of this.</param>
        /// <param name="errno">Software running state struct.</param>
        public StartServerErrno(Object code, CommandErrno errno) : base(code, errno) { }
    }
}
