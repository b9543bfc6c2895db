/*
 * Extends PhoneDescription with Android memory, kernel and screen-resolution fields, serialized by
 * XmlSerializer under a PhoneDescription root element.
 */
using System;
using System.Xml.Serialization;

namespace MobileBaseLib
{
    [XmlRootAttribute("PhoneDescription")]
    public class AndroidPhoneDescription : PhoneDescription
    {
        public long MemTotalSize;

        public long MemAvailableSize;

        public String KernelVersion;

        public int ResolutionWidth;

        public int ResolutionHeight;
    }
}
