namespace CoreFoundation
{
    /// <summary>
    /// The last plist element AppList.ReadXmlStream met that decides how the next text is read.
    /// </summary>
    public enum PListNodeType
    {
        PLKey,
        PLString
    }
}
