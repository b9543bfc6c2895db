/*
 * Defines two file-name constants, a text file and an APK package, for shared use.
 */
using System.Runtime.CompilerServices;

namespace MobileBaseLib
{
    public class AndroidFunctionInfo
    {
        public const string PHONE_DES_FILE_NAME = "phoneDes.txt";
        public const string DAEMON_FILE_NAME = "Server.apk";
    }
}
