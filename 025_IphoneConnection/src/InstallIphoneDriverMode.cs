namespace IphoneConnection
{
    /// <summary>
    /// Selects which supported driver version gets installed; Lower and Higher pick the ends of the
    /// supported range.
    /// </summary>
    public enum InstallIphoneDriverMode
    {
        /// <summary>
        /// No driver is installed in this mode.
        /// </summary>
        None,

        /// <summary>
        /// install the driver whose version is the lowest that the software supports.
        /// </summary>
        Lower,

        /// <summary>
        /// install the driver whose version is the highest that the software supports.
        /// </summary>
        Higher,

        /// <summary>
        /// install the driver whose version is the exactly the same as that defined in the configuraiton
        /// </summary>
        Exactly
    }
}
