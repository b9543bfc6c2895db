using System;

namespace Tools
{
    /// <summary>
    /// The kind of client this installation is; configuration.xml names it in the "type"
    /// attribute of update-res, and the page and the services get it as its number.
    /// </summary>
    public enum ClientTypeMode
    {
        Tool,
        Mfbs,
        Yasme,
        ClientTypeMode656,
        ClientTypePhoneRepair,
        HelpToFlashFastbootPlus,
        MmiPlus,
        velsatecBlueKeyboard
    }

    public static class ClientTypeTool
    {
        private const string CLIENT_SUFFIX = "client";

        /// <summary>
        /// The mode a client type names: the mode's name or number, case ignored, with or without
        /// the "client" ending (e.g. "mfbsclient" gives Mfbs).
        /// </summary>
        /// <exception cref="InvalidCastClientTypeException">when the type names no mode</exception>
        public static ClientTypeMode ParseClientType(string clientType)
        {
            string name = (clientType ?? string.Empty).Trim();
            if (name.EndsWith(CLIENT_SUFFIX, StringComparison.OrdinalIgnoreCase) && name.Length > CLIENT_SUFFIX.Length)
            {
                name = name.Substring(0, name.Length - CLIENT_SUFFIX.Length);
            }
            ClientTypeMode mode;
            if (Enum.TryParse(name, true, out mode) && Enum.IsDefined(typeof(ClientTypeMode), mode))
            {
                return mode;
            }
            throw new InvalidCastClientTypeException("Unknown client type: " + clientType);
        }
    }

    public class InvalidCastClientTypeException : InvalidCastException
    {
        public InvalidCastClientTypeException(string message) : base(message)
        {
        }

        public InvalidCastClientTypeException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
