namespace IphoneMobileCore
{
    /// <summary>
    /// Stage of an app install in the older core; ApplicationEventArgs uses NotStart.
    /// </summary>
    public enum InstallapplicationProgress
    {
        NotStart
    }
}
