namespace USB
{
    /// <summary>
    /// Stand-in for the installers' missing table of local strings (driver names, and the model
    /// names their driver packages are looked up by): every string is string.Empty (the strings
    /// are not rebuilt).
    /// </summary>
    public class LocalResString
    {
        private static readonly LocalResString sInstance = new LocalResString();

        public static LocalResString getInstance()
        {
            return sInstance;
        }

        public string DriverCynoLix { get { return string.Empty; } }

        public string DriverZhuShou { get { return string.Empty; } }

        public string IPhoneHelp { get { return string.Empty; } }

        public string SymbianHelp { get { return string.Empty; } }

        public string DriverInstallHelp { get { return string.Empty; } }
    }
}
