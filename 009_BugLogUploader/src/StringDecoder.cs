namespace BugLogUploader
{
    /// <summary>
    /// Stand-in for the uploader's hidden string table: its strings are not part of this
    /// repository and are not rebuilt, so every lookup returns string.Empty.
    /// </summary>
    public static class StringDecoder
    {
        public static string Decode(int index)
        {
            return string.Empty;
        }
    }
}
