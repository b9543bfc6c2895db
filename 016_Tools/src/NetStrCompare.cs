namespace Tools
{
    /// <summary>
    /// Names shared by the driver index (022): the index file written beside the drivers, which
    /// 031 reads as Driver\APKDriver.inf.lx.
    /// </summary>
    public static class NetStrCompare
    {
        public const string xmlFileName = "\\APKDriver.inf";
    }
}
