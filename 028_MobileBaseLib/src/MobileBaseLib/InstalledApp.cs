/*
 * Holds a list of installed package entries, each pairing a package name with a flag that marks
 * system apps.
 */
using System;
using System.Collections.Generic;

namespace MobileBaseLib
{
    public class InstalledApp
    {
        public List<InstalledAppPackage> Apps { get; set; }
    }

    public class InstalledAppPackage
    {
        public String PakcageName { get; set; }

        public Boolean IsSysApp { get; set; }
    }
}
