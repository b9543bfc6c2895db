namespace sLCKKOw44rUtN8Yd7o
{
    /// <summary>
    /// Stand-in for the obfuscator's runtime start-up check called from constructors: there is
    /// nothing to check, so it does nothing.
    /// </summary>
    internal static class ddOIL0Kfy9oNLJVevW
    {
        internal static void iwxwWrlzkJIkw()
        {
        }
    }
}
