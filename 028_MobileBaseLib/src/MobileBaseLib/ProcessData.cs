/*
 * Holds the description of one running process on the device as seven strings that callers fill in
 * and read through pass-through properties. Nothing is checked or converted when a value is set,
 * so any field can be null or empty, and a new instance starts with all seven null.
 */
namespace MobileBaseLib
{
    public class ProcessData
    {
        private string _name;
        private string _processName;
        private string _user;
        private string _packageName;
        private string _componentName;
        /// <summary>
        /// The process id is kept as text, so a caller that needs a number must parse it and handle
        /// a null or non-numeric value.
        /// </summary>
        private string _pid;
        private string _iconPath;
        /// <summary>
        /// Each property reads and writes its backing field directly and raises no change event, so
        /// setting one value leaves the others untouched.
        /// </summary>
        public string name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _name; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _name = value; }
        }
        public string processName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _processName; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _processName = value; }
        }
        public string user
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _user; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _user = value; }
        }
        public string packageName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _packageName; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _packageName = value; }
        }
        public string componentName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _componentName; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _componentName = value; }
        }
        public string pid
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _pid; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _pid = value; }
        }
        /// <summary>
        /// Only a path to the icon is stored; no image is loaded here.
        /// </summary>
        public string iconPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _iconPath; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _iconPath = value; }
        }

        /// <summary>
        /// The constructor sets nothing, so the object is created empty and then filled through the
        /// setters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ProcessData()
        {
        }
    }
}
