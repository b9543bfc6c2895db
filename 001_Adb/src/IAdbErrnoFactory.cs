using Tools;

namespace Adb
{
    /// <summary>Turns one command run into a typed result; null means "not mine", for chain helpers.</summary>
    public interface IAdbErrnoFactory
    {
        AdbErrno createErrno(CommandErrno errno);
    }

    /// <summary>Builds the result type of one command for a code chosen elsewhere, and says when its run may stop.</summary>
    public interface ISpecificErrnoFactory
    {
        AdbErrno specificErrno(object code, CommandErrno errno);

        ExecutorControl.StopFlagDelegate OutputStopFlag { get; }

        ExecutorControl.StopFlagDelegate ErrorStopFlag { get; }
    }

    /// <summary>A link of a factory chain: it claims a run as one error, built by the command's own factory.</summary>
    public abstract class HelperErrnoFactory : IAdbErrnoFactory
    {
        protected ISpecificErrnoFactory theFactory;

        protected HelperErrnoFactory(ISpecificErrnoFactory factory)
        {
            theFactory = factory;
        }

        public abstract AdbErrno createErrno(CommandErrno errno);
    }

    /// <summary>
    /// Claims nothing; a chain holding it makes the run wait, after the program exits, until its
    /// output is read to the end.
    /// </summary>
    public class WaitOutputFinishedErrnoFactory : HelperErrnoFactory
    {
        public WaitOutputFinishedErrnoFactory(ISpecificErrnoFactory factory)
            : base(factory)
        {
        }

        public override AdbErrno createErrno(CommandErrno errno)
        {
            return null;
        }
    }

    /// <summary>Given the progress text of a running push.</summary>
    public delegate void PushErrnoCallback(string progress);
}
