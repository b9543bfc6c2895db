namespace Tools
{
    /// <summary>
    /// Where Android installs an app; the values are Android's own installLocation codes
    /// (auto 0, internalOnly 1, preferExternal 2), which the page sends as numbers.
    /// </summary>
    public enum ApkInstallLocationMode
    {
        Auto = 0,
        InternalOnly = 1,
        PreferExternal = 2
    }
}
