/*
 * Describes one app as a set of get/set properties over private fields: name, package, version,
 * size, storage location, system flag and icon path. Android-style version fields sit beside Apple
 * bundle version strings, so one type can serve both platforms. Fields a platform does not use are
 * left at their defaults. Fields prefixed with "new", plus templateId, hold another version name
 * and size next to the current ones.
 */
using System.Runtime.CompilerServices;

namespace MobileBaseLib
{
    public class VelrinixAppInfo
    {
        private string _name;
        private string _packageName;
        private int _versionCode;
        private string _versionName;
        /// <summary>
        /// These two are ordinary mutable instance fields despite their constant-style names. Only
        /// appleBundleVersion and appleBundleShortVersion expose them, so search by those property
        /// names when tracing uses.
        /// </summary>
        private string APPLE_BUNDLE_VERSION;
        private string APPLE_BUNDLE_SHORT_VERSIONSTRING;
        private long _size;
        private bool _isOnSdcard;
        private bool _isSysApp;
        private string _iconPath;
        private string _newVersionName;
        private string _templateId;
        private string _newSize;

        public string name
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return _name; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { _name = value; }
        }
        public string packageName
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return _packageName; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { _packageName = value; }
        }
        /// <summary>
        /// versionCode is an int and reads 0 when it was never assigned, so 0 cannot be told apart
        /// from unset.
        /// </summary>
        public int versionCode
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return _versionCode; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { _versionCode = value; }
        }

        public string versionName
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return _versionName; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { _versionName = value; }
        }

        public string appleBundleVersion
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return APPLE_BUNDLE_VERSION; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { APPLE_BUNDLE_VERSION = value; }
        }

        public string appleBundleShortVersion
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return APPLE_BUNDLE_SHORT_VERSIONSTRING; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { APPLE_BUNDLE_SHORT_VERSIONSTRING = value; }
        }

        /// <summary>
        /// size is a long, while newSize further down is a string. Comparing the two needs newSize
        /// parsed first; for example, "2048" must become 2048 before it can be compared.
        /// </summary>
        public long size
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return _size; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { _size = value; }
        }

        /// <summary>
        /// isOnSdcard and isSysApp are plain bools that default to false when never assigned.
        /// </summary>
        public bool isOnSdcard
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return _isOnSdcard; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { _isOnSdcard = value; }
        }

        public bool isSysApp
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return _isSysApp; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { _isSysApp = value; }
        }

        public string iconPath
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return _iconPath; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { _iconPath = value; }
        }

        public string newVersionName
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return _newVersionName; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { _newVersionName = value; }
        }

        public string templateId
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return _templateId; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { _templateId = value; }
        }

        /// <summary>
        /// The value is stored exactly as given, with no format check, so it may hold any text or
        /// null.
        /// </summary>
        public string newSize
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return _newSize; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { _newSize = value; }
        }
    }
}
