using System;
using System.Linq;
using Tools;

namespace Adb {
    /// <summary>
    /// Build <see cref="StartServiceErrno"/> instance.
    /// This is conform to <see cref="IAdbErrnoFactory"/>.
    /// </summary>
    public class StartServiceErrnoFactory : ChainedErrnoFactory {
        private const String NAME = @"Starting service: Intent";
        private const String TITLE = @"Error: Not found; no service started.";
        /// <summary>
        /// Sets the factory chain.
        /// </summary>
        public StartServiceErrnoFactory() {
            // Helpers are checked in the order added, so a device fault is reported before the
            // output is checked for being blank.
            _factoryChain.Add(new DeviceExceptionErrnoFactory(this));
            // Blank output is caught by this helper, so newErrno can read Output without guarding
            // against null.
            _factoryChain.Add(new OutputNullOrEmptyOrJustSpaceErrnoFactory(this));
        }
        /// <summary>
        /// generate the <see cref="StartServiceErrno"/> instance with the specified code an errno parameter.
        /// </summary>
        /// <param name="code">Type of this <see cref="StartServiceErrno"/> instance.</param>
        /// <param name="errno">software running state.</param>
        /// <returns>a new <see cref="StartServiceErrno"/> instance.</returns>
        public override AdbErrno specificErrno(Object code, CommandErrno errno) {
            return new StartServiceErrno(code, errno);
        }
        /// <summary>
        /// generate the <see cref="StartServiceErrno"/> instance with the specified errno parameter.
        /// </summary>
        /// <param name="errno">software running state.</param>
        /// <returns>a new <see cref="StartServiceErrno"/> instance.</returns>
        public override AdbErrno newErrno(CommandErrno errno) {
            // Output that lacks the starting-service line at all means the shell command did not
            // run as expected, so it maps to SHELL_ERROR.
            if (errno.Output.Contains(NAME)) {
                // The not-found line only counts when the starting-service line is also present;
                // with both lines the intent could not be resolved.
                if (errno.Output.Contains(TITLE)) {
                    return new StartServiceErrno(StartServiceErrno.RESOLVE_ERROR, errno);
                }
                else {
                    // Any other text after the starting-service line is taken as success.
                    return new StartServiceErrno(AdbErrno.OK, errno);
                }
            } else {
                return new StartServiceErrno(AdbErrno.SHELL_ERROR, errno);
            }
        }
    }
    /// <summary>
    /// Software adb start-service wants to return errno.
    /// </summary>
    public class StartServiceErrno : AdbErrno {
        public static readonly object RESOLVE_ERROR;
        /// <summary>
        /// Create an instance is containing code and errno. code is promise of this.
        /// </summary>
        /// <param name="code">The promise of this.</param>
        /// <param name="errno">Software running state struct.</param>
        public StartServiceErrno(Object code, CommandErrno errno) : base(code, errno) { }

        // 静态构造函数      
        static StartServiceErrno() {
            // The code is a plain string, so it compares equal to any other code that holds the
            // same text.
            RESOLVE_ERROR = @"RESOLVE_ERROR";
        }
    }
}
