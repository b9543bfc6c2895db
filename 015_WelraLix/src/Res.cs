namespace WelraLix
{
    /// <summary>
    /// Stand-in for the part's missing string resources (Res): the texts are hidden, so every
    /// lookup returns string.Empty.
    /// </summary>
    internal static class Res
    {
        internal static string PathErro
        {
            get { return string.Empty; }
        }
    }
}
