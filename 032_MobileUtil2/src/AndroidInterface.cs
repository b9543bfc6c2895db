/*
 * Holds shared compile-time constants on an abstract class that has no other members: a port
 * number, a keep-alive interval, service and action names, the device sync folder, integer codes,
 * restore-pattern values and storage folder names.
 */
namespace MobileUtil2
{
    public abstract class AndroidInterface
    {

        public const int ANDROID_MOBILE_PORT = 20086;
        public const int KEEP_ALIVE_INTERVAL = 100;
        public const string START_SERVICE = "StartService";
        public const string STARTBACKENDSERVICE_ACTION = "StartBackendService";
        /// <summary>
        /// Ends with a slash, so callers append a bare file name; prepare_apps reads app_size.xml
        /// from here.
        /// </summary>
        public const string SYNC_PATH = "/sdcard/MobileAssistant/";

        /// <summary>
        /// The codes from 0 to 28 run without gaps, while 160, 177 and 240 to 242 sit apart from
        /// that run.
        /// </summary>
        public const int KEEP_ALIVE = 0;
        public const int GET_IMEI = 1;

        public const int GET_SDSTATUS = 2;
        public const int GET_SDK_VERSION = 3;
        public const int INSTALL_SOFTWARE = 4;

        public const int BACKUP_CONTACT = 5;
        public const int RESTORE_CONTACT = 6;

        public const int BACKUP_SMS = 7;
        public const int RESTORE_SMS = 8;

        public const int BACKUP_CALL_LOG = 9;
        public const int RESTORE_CALL_LOG = 10;

        public const int GET_OSVERSION = 11;
        public const int GET_PHONE_MODEL = 12;
        public const int GET_OSVERSIONCODE = 13;

        public const int TASK_STOP = 14;

        public const int SMS_REFUSE_GET = 15;
        public const int SMS_REFUSE_UPDATE = 16;

        public const int NUMBER_REFUSE_GET = 17;
        public const int NUMBER_REFUSE_UPDATE = 18;
        public const int GET_SYSTEM_INFORMATIONS = 19;
        public const int GET_APK_INFORMATIONS = 20;
        public const int GET_TASK_INFORMATIONS = 21;

        public const int STOP_TASK_BY_PID = 22;

        public const int GET_APN_SETTING = 23;
        public const int SET_APN_SETTING = 24;

        public const int CREAT_SHORTCUT_TO_DESKTOP = 25;
        public const int DELETE_SHORTCUT_FROM_DESKTOP = 26;

        public const int START_INATALLED_APPS = 27;

        public const int START_APP_NOW = 28;

        public const int GET_INSTALLED_APP_PACKAGE = 177;

        public const int SHOW_NUMBER = 160;

        public const int SYNC_ACK_FINISHED = 240;
        public const int SYNC_ACK_PROCESS = 241;
        public const int SYNC_ACK_SERVERIOERROR = 242;

        /// <summary>
        /// These restore values reuse 0 to 2, which also name KEEP_ALIVE, GET_IMEI and
        /// GET_SDSTATUS, so the set that applies depends on where a value is used.
        /// </summary>
        public const int RESTORE_PATTERN_APPEN = 0;
        public const int RESTORE_PATTERN_COVER = 1;
        public const int RESTORE_PATTERN_CLEAR_AND_COVER = 2;

        public const string SMS_PATH = "sms";
        public const string CONTACT_PATH = "contact";
        public const string CALLLOG_PATH = "calllog";

        /// <summary>
        /// isInstallToSdcardPossible treats a device OsVersionCode below this value as unable to
        /// install to the SD card.
        /// </summary>
        public const int CODE_2_2 = 8;
    }
}
