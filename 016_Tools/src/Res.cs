namespace Tools
{
    /// <summary>
    /// Stand-in for the resource strings 015 reads (the resources are missing): every string is
    /// string.Empty.
    /// </summary>
    internal static class Res
    {
        internal static string PathErro
        {
            get { return string.Empty; }
        }
    }
}
