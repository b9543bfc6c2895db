namespace Tools
{
    /// <summary>
    /// Encrypts text for the program's local config files (e.g. 045's LoginConfig.xml): the
    /// program's own cipher, EnciphermentUtils, with the cipher text as Base64.
    /// </summary>
    public class SymmetricMethod
    {
        public string Encrypto(string source)
        {
            return EnciphermentUtils.EnciphermentUtils.EncStringPlusBase64(source);
        }

        /// <summary>The text Encrypto gave; null when it is no such text.</summary>
        public string Decrypto(string source)
        {
            return EnciphermentUtils.EnciphermentUtils.DecStringPlusBase64(source);
        }
    }
}
