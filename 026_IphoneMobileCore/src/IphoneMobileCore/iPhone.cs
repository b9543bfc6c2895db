namespace IphoneMobileCore
{
    /// <summary>
    /// The phone of the older core (before XYSdk); only its type is used, by ConnectEventArgs.
    /// </summary>
    public class iPhone
    {
    }
}
