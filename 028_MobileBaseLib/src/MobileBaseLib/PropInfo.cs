/*
 * Holds device properties (vendor, model, OS version, OpName and brand) that anyone can read but
 * only code inside this assembly can set, through internal setters.
 */
using System;

namespace MobileBaseLib
{
    public class PropInfo
    {
        string _VendorName;
        string _ModelName;
        string _OsVersion;
        string _OpName;
        string _MobileBrand;
        public string VendorName
        {
            get { return _VendorName; }
            internal set{ _VendorName =  value;}
        }
        public string ModelName
        {
            get { return _ModelName; }
            internal set { _ModelName = value; }
        }
        public string OsVersion
        {
            get { return _OsVersion; }
            internal set { _OsVersion = value; }
        }
        public string OpName
        {
            get { return _OpName; }
            internal set { _OpName = value; }
        }
        public string MobileBrand
        {
            get { return _MobileBrand; }
            internal set { _MobileBrand = value; }
        }
        public PropInfo()
        {

        }
        /// <summary>
        /// Parameter order differs from property order: osVersion comes first and mobileBrand last,
        /// so positional calls must follow this signature.
        /// </summary>
        public PropInfo(String osVersion, String modelName, String vendorName, String opName, String mobileBrand)
        {
            OsVersion = osVersion;
            ModelName = modelName;
            VendorName = vendorName;
            OpName = opName;
            MobileBrand = mobileBrand;
        }
        /// <summary>
        /// Neither constructor sets InternalVersion or IsXiaomi, so they start as null and false
        /// until assembly code assigns them.
        /// </summary>
        public string InternalVersion { get; internal set; }

        public bool IsXiaomi {get; internal set;}
    }
}
