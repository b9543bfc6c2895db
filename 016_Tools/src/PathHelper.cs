namespace Tools
{
    public static class PathHelper
    {
        /// <summary>The documents folder the client keeps its shared files in.</summary>
        public static string CommonDocPath
        {
            get { return CommonHelper.GetMyDocumentPathOrCurrentDrivePath(); }
        }
    }
}
