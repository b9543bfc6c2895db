namespace MobileBaseLib
{
    /// <summary>Where the phone's agent is: the broadcast target that wakes it and its package.</summary>
    public class AndroidDaemonConfig2
    {
        public string Server { get; set; }

        public string Package { get; set; }
    }
}
