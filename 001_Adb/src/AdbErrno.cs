using System.Runtime.CompilerServices;

using Tools;



namespace Adb
{
	/// <summary>
	/// Adb errno.
	/// </summary>
	public class AdbErrno : LxErrno
	{
		/// <summary>
		/// Codes are boxed integers held as object; callers compare them with ==, which for object
		/// compares references, so a code must be this very field to match.
		/// </summary>
		public static readonly object OK;

		public static readonly object FAILED;

		public static readonly object PERMISSION_DENIED;

		/// <summary>
		/// Android adb shell error.
		/// </summary>
		public static readonly object SHELL_ERROR;

		/// <summary>
		/// Some error happern in shell.
		/// some in device/emulator's shell that prevent us excuting adb command.
		/// That is adb server does not knows why it fails to excute command.
		/// </summary>
		public static readonly object SHELL_EXCEPTION;


		/// <summary>
		/// Android adb server error.
		/// </summary>
		public static readonly object NOT_OUR_SERVER;

		/// <summary>
		/// We output in wrong format unfortunately.
		/// It might be by external environment influence.
		/// For example, when we set charset in client adb, we enable user to use local enviroment's locale.
		/// But we somehow failed, because his locale is something we don't know,
		/// by adding arg parameter "-e" to adb.exe does not work well yet.
		/// </summary>
		public static readonly object OUTPUT_FORMAT_ERROR;

		public static readonly object DEVICE_NOT_FOUND;

		public static readonly object DEVICE_DISCONNECTED;

		public static readonly object DEVICE_OFFLINE;

		public static readonly object UNKNOWN_HOST_SERVICE;

		public static readonly object UNKNOWN_OPTION;

		public static readonly object COMMAND_REJECTED;

		/// <summary>
		/// Execution timeout.
		/// </summary>
		public static readonly object TIMEOUT;

		/// <summary>
		/// Android adb server error.
		/// </summary>
		public static readonly object SERVER_ERROR;

		/// <summary>
		/// log in TAG: UserController, not allow user
		/// </summary>
		public static readonly object UNALLOWED_USER;

		/// <summary>
		/// Holds one of the static code objects, or a subclass's own codes such as
		/// CatErrno.PERMISSION_DENIED.
		/// </summary>
		protected object _code;
		public object Code{
			[MethodImpl(MethodImplOptions.NoInlining)]get {
				return _code;
			}
		}
		
		
		/// <summary>
		/// The optional errno is passed to the base class, so the underlying command result stays
		/// reachable from the typed code.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]public AdbErrno (object code, LxErrno errno = null) : base(errno)
		{
			_code = code;
		}

		/// <summary>
		/// Every code is boxed once here, so each field stays the same object for the whole process
		/// and reference comparison works.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]static AdbErrno ()
		{
			OK = 5430;
			FAILED = 5438;
			PERMISSION_DENIED = 5454;
			SHELL_ERROR = 5470;
			SHELL_EXCEPTION = 5496;
			NOT_OUR_SERVER = 5530;
			OUTPUT_FORMAT_ERROR = 5562;
			DEVICE_NOT_FOUND = 5604;
			DEVICE_DISCONNECTED = 5618;
			DEVICE_OFFLINE = 5636;
			UNKNOWN_HOST_SERVICE = 5656;
			UNKNOWN_OPTION = 5702;
			COMMAND_REJECTED = 5734;
			TIMEOUT = 5770;
			SERVER_ERROR = 5782;
			UNALLOWED_USER = 5810;
		}
	}
}
