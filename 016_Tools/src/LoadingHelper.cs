namespace Tools
{
    /// <summary>Keys of the login's extended information.</summary>
    public static class LoadingHelper
    {
        /// <summary>The identity type of the user (the idenType of a login reply).</summary>
        public const string _idenType_ = "idenType";
    }
}
