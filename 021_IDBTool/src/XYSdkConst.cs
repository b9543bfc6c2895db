using System;

namespace IDBTool
{
	/// <summary>
	/// 常量
	/// </summary>
	public class XYSdkConst
	{
		#region functions in json param
		/// <summary>
		/// 错误代码
		/// </summary>
		public const String SDK_ERRCODE = "sdkerrcode";
		
		/// <summary>
		/// android 子错误代码
		/// </summary>
		public const String SDK_SUB_ERROR_CODE = "sdk_sub_error_code";
		
		/// <summary>
		/// 错误描述(JniApi在CallBack时要使用)
		/// </summary>
		public const String SDK_ERROR_MSG = "sdkerrormsg";

		/// <summary>
		/// 错误发生的模块
		/// </summary>
		public const String SDK_ANDROID_MODULE = "sdkandroidmodule";

		/// <summary>
		/// 调用DLL时的错误码
		/// </summary>
		public const String SDK_EXTERNAL_ERRCODE = "sdkexterrcode";
		
		
		/// <summary>
		/// 本次操作是否已完成(JniApi在CallBack时要使用)
		/// </summary>
		public const String SDK_ISOVER = "isover";

		/// <summary>
		/// 进度
		/// </summary>
		public const String SDK_PROGRESS = "sdkprogress";

		/// <summary>
		/// 进度消息
		/// </summary>
		public const String SDK_PROGRESS_MSG = "sdkprogressmsg";

		/// <summary>
		/// 返回的数据
		/// </summary>
		public const String SDK_PARAM_DATA = "sdkparamdata";

		/// <summary>
		/// 从设备上获取到的String类型的数据，如选择备份目录，选择恢复的文件等
		/// </summary>
		public const String SDK_STRING_DATA = "sdkstringdata";


		/// <summary>
		/// 客户端渠道
		/// </summary>
		public const String SDK_CLIENT_CHANNEL = "sdkclientchannel";

		/// <summary>
		/// 客户端版本
		/// </summary>
		public const String SDK_CLIENT_VERSION = "sdkclientversion";

		/// <summary>
		/// 客户端自定义变量
		/// </summary>
		public const String SDK_CLIENT_CUSTOM = "sdkclientcustom";

		/// <summary>
		/// 函数功能类型。0：异步；1：同步
		/// </summary>
		public const String SDK_FUNC_SYNC = "sdkfuncsync";

		/// <summary>
		/// 版本
		/// </summary>
		public const String SDK_PCOS_VERSION = "sdkpcosversion";

		/// <summary>
		/// HTTP代理
		/// </summary>
		public const String SDK_HTTP_PROXY = "sdkhttpproxy";

		/// <summary>
		/// 进度回调正在写入的文件大小
		/// </summary>
		public const String SDK_READ_LENGTH = "sdk_read_length";

		/// <summary>
		/// 进度回调文件的大小
		/// </summary>
		public const String SDK_TOTAL_FILE_SIZE = "sdk_total_file_size";

		/// <summary>
		/// 文件传输速度
		/// </summary>
		public const String SDK_MOVE_FILE_SPEED = "sdk_move_file_speed";

		#endregion
		/// <summary>
		/// 回调类型
		/// </summary>
		public const String SDK_CALLBACK_TYPE = "callbacktype";

		#region 日志
		/// <summary>
		/// 日志开关
		/// </summary>
		public const String SDK_LOG_ON = "sdklogon";
		
		/// <summary>
		/// 日志打印路径
		/// </summary>
		public const String SDK_LOG_OUT_PATH = "sdklogoutpath";
		
		/// <summary>
		/// 日志级别
		/// </summary>
		public const String SDK_LOG_LEVEL = "sdkloglevel";

		/// <summary>
		/// 日志输出模式
		/// </summary>
		public const String SDK_LOG_OUT_MODE = "sdklogoutmode";

		/// <summary>
		/// net日志级别
		/// </summary>
		public const String SDK_NETLOG_LEVEL = "sdknetloglevel";

		/// <summary>
		/// 日志输出进程名
		/// </summary>
		public const String SDK_LOG_PROCESS_NAME = "sdklogprocessname";

		#endregion

		#region function in device model
		/// <summary>
		/// 设备连接ID
		/// </summary>
		public const String SDK_DEVICE_CONNECT_ID = "deviceconnectid";
		
		/// <summary>
		/// 设备ID
		/// </summary>
		public const String SDK_DEVICE_ID = "deviceid";
		
		/// <summary>
		/// 设备名称
		/// </summary>
		public const String SDK_DEVICE_NAME = "devicename";
		
		/// <summary>
		/// 设备类型
		/// </summary>
		public const String SDK_DEVICE_TYPE = "devicetype";
		
		/// <summary>
		/// 设备展示型号
		/// </summary>
		public const String SDK_DEVICE_SHOWTYPE = "deviceshowtype";

		/// <summary>
		/// 设备展示型号
		/// </summary>
		public const String SDK_DEVICE_SHORTSHOWTYPE = "deviceshortshowtype";
		
		/// <summary>
		/// 设备状态
		/// </summary>
		public const String SDK_DEVICE_STATE = "devicestate";
		
		/// <summary>
		/// 设备颜色
		/// </summary>
		public const String SDK_DEVICE_COLOR = "devicecolor";
		
		/// <summary>
		/// 设备外壳颜色
		/// </summary>
		public const String SDK_DEVICE_ENCLOSURE_COLOR = "deviceenclosurecolor";
		
		/// <summary>
		/// 设备固件版本
		/// </summary>
		public const String SDK_DEVICE_VERSION = "deviceversion";
		
		/// <summary>
		/// 设备射频固件版本
		/// </summary>
		public const String SDK_DEVICE_FIREMAREVERSION = "devicefiremareversion";

		/// <summary>
		/// 设备序列号
		/// </summary>
		public const String SDK_DEVICE_SERIALNUM = "deviceserialnum";

		/// <summary>
		/// 设备地区信息
		/// </summary>
		public const String SDK_DEVICE_REGION = "deviceregioninfo";

		/// <summary>
		/// 设备手机号
		/// </summary>
		public const String SDK_DEVICE_PHONENUM = "devicephonenum";
		
		/// <summary>
		/// 设备剩余电量百分比
		/// </summary>
		public const String SDK_DEVICE_BATTERY = "devicebattery";
		
		/// <summary>
		/// 设备密码
		/// </summary>
		public const String SDK_DEVICE_PWD = "devicepwd";
		
		/// <summary>
		/// 设备是否已越狱。0：未越狱；1：已越狱
		/// </summary>
		public const String SDK_DEVICE_JAILBREAK = "devicejailbreak";

		/// <summary>
		/// 设备所在的域
		/// </summary>
		public const String SDK_DEVICE_DOMAIN = "devicedomain";

		/// <summary>
		/// 设备在域内显示的名称
		/// </summary>
		public const String SDK_DEVICE_DOMAIN_NAME = "devicedomainname";
		#region XYScan
		/// <summary>
		/// 描述文件路径
		/// </summary>
		public const String SDK_DEVICE_MOBILE_CONFIG_PATH = "devicemobileconfigpath";

		/// <summary>
		/// 是否强制授权
		/// </summary>
		public const String SDK_AUTH_FORCE = "authforce";

		/// <summary>
		/// 授权间隔天数
		/// </summary>
		public const String SDK_AUTH_INTERVAL_DAYS = "authintervaldays";

		/// <summary>
		/// 授权间隔次数
		/// </summary>
		public const String SDK_AUTH_INTERVAL_TIMES = "authintervaltimes";
		#endregion
		
		
		#region ConfigInfo
		/// <summary>
		/// 消息数量
		/// </summary>
		public const String SDK_DEVICE_MSG_COUNT = "msgcount";

		/// <summary>
		/// 地址数量
		/// </summary>
		public const String SDK_DEVICE_ADDRESS_COUNT = "addresscount";

		/// <summary>
		/// 数据容量
		/// </summary>
		public const String SDK_DEVICE_DATA_CAPACITY = "datacapacity";

		/// <summary>
		/// 可使用的数据容量
		/// </summary>
		public const String SDK_DEVICE_DATA_AVAILABLE = "dataavailable";
		
		/// <summary>
		/// 应用数量
		/// </summary>
		public const String SDK_DEVICE_APP_COUNT = "appcount";
		
		/// <summary>
		/// 应用容量
		/// </summary>
		public const String SDK_DEVICE_APP_CAPACITY = "appcapacity";
		
		/// <summary>
		/// 音乐数量
		/// </summary>
		public const String SDK_DEVICE_MUSIC_COUNT = "musiccount";
		
		/// <summary>
		/// 音乐容量
		/// </summary>
		public const String SDK_DEVICE_MUSIC_CAPACITY = "musiccapacity";
		
		/// <summary>
		/// 视频数量
		/// </summary>
		public const String SDK_DEVICE_VIDEO_COUNT = "videocount";
		
		/// <summary>
		/// 视频容量
		/// </summary>
		public const String SDK_DEVICE_VIDEO_CAPACITY = "videocapacity";
		
		/// <summary>
		/// 相机照片数量
		/// </summary>
		public const String SDK_DEVICE_CAMER_PHOTO_COUNT = "camerphotocount";
		
		/// <summary>
		/// 相簿照片数量
		/// </summary>
		public const String SDK_DEVICE_ALBUM_PHOTO_COUNT = "albumphotocount";
		
		/// <summary>
		/// 照片数量
		/// </summary>
		public const String SDK_DEVICE_PHOTO_COUNT = "photocount";
		
		/// <summary>
		/// 照片容量
		/// </summary>
		public const String SDK_DEVICE_PHOTO_CAPACITY = "photocapacity";
		
		/// <summary>
		/// 图书数量
		/// </summary>
		public const String SDK_DEVICE_BOOK_COUNT = "bookcount";
		
		/// <summary>
		/// 图书容量
		/// </summary>
		public const String SDK_DEVICE_BOOK_CAPACITY = "bookcapacity";
		
		/// <summary>
		/// 铃声数量
		/// </summary>
		public const String SDK_DEVICE_RING_COUNT = "ringcount";
		
		/// <summary>
		/// 铃声容量
		/// </summary>
		public const String SDK_DEVICE_RING_CAPACITY = "ringcapacity";
		#endregion
		#endregion

		#region function in app model
		/// <summary>
		/// IPA包路径
		/// </summary>
		public const String SDK_APP_IPAPATH = "appipapath";
		
		/// <summary>
		/// 应用列表
		/// </summary>
		public const String SDK_APP_LIST = "applist";
		
		/// <summary>
		/// 应用标识符
		/// </summary>
		public const String SDK_APP_BUNDLEID = "appbundleid";
		
		/// <summary>
		/// 应用名称
		/// </summary>
		public const String SDK_APP_NAME = "appname";

		/// <summary>
		/// 执行文件名
		/// </summary>
		public const String SDK_APP_EXCU = "appexcu";
		
		/// <summary>
		/// 应用展示名称
		/// </summary>
		public const String SDK_APP_SHOWNAME = "appshowname";
		
		/// <summary>
		/// 支持的系统版本
		/// </summary>
		public const String SDK_APP_IOSVERSION = "appiosversion";
		
		/// <summary>
		/// 短版本号
		/// </summary>
		public const String SDK_APP_BUNDLESHORTVERSION = "appbundleshortversion";
		
		/// <summary>
		/// 长版本号
		/// </summary>
		public const String SDK_APP_BUNDLEVERSION = "appbundleversion";
		
		/// <summary>
		/// 派发方式
		/// </summary>
		public const String SDK_APP_VENDOR = "appvendor";
		
		/// <summary>
		/// 沙盒标识码
		/// </summary>
		public const String SDK_APP_CONTAINER = "appcontainer";
		
		/// <summary>
		/// 是否是XY助手
		/// </summary>
		public const String SDK_APP_ISXYZS = "appisxyzs";
		
		/// <summary>
		/// IPA包签名日期
		/// </summary>
		public const String SDK_APP_SIGNDATE = "appsigndate";
		
		/// <summary>
		/// IPA包签名用的AppleID
		/// </summary>
		public const String SDK_APP_APPLEID = "appappleid";
		
		/// <summary>
		/// IPA包签名用的证书
		/// </summary>
		public const String SDK_APP_CERT = "appcert";
		
		/// <summary>
		/// 是否为越狱资源包
		/// </summary>
		public const String SDK_APP_XYZSZB = "appxyzszb";
		
		/// <summary>
		/// 安装app版本
		/// </summary>
		public const String SDK_APP_APPVERSION = "appversion";
		
		/// <summary>
		/// 是否支持备份还原
		/// </summary>
		public const String SDK_APP_SUPPORT = "appsupport";
		
		/// <summary>
		/// 本地ICON地址
		/// </summary>
		public const String SDK_APP_ICONPATH = "appiconpath";
		
		/// <summary>
		/// 程序容量大小
		/// </summary>
		public const String SDK_APP_DISKSIZE = "appdisksize";
		
		/// <summary>
		/// 数据容量大小
		/// </summary>
		public const String SDK_APP_DOCSIZE = "appdocsize";
		
		/// <summary>
		/// 破解标识
		/// </summary>
		public const String SDK_APP_CRACKFLAG = "appcrackflag";
		
		/// <summary>
		/// IPA包类型
		/// </summary>
		public const String SDK_APP_IPATYPE = "appipatype";
		
		/// <summary>
		/// 是否备份了数据
		/// </summary>
		public const String SDK_APP_IS_BACKUP_DOC = "appisbackupdoc";
		
		/// <summary>
		/// 备份路径
		/// </summary>
		public const String SDK_APP_BACKUP_PATH = "appbackuppath";
		
		/// <summary>
		/// 备份路径下的文件列表
		/// </summary>
		public const String SDK_APP_BACKUP_FILE = "appbackupfile";

		/// <summary>
		/// 安装类型
		/// </summary>
		public const String SDK_APP_INSTALL_TYPE = "appintalltype";

		/// <summary>
		/// 差分包路径
		/// </summary>
		public const String SDK_APP_DIFF_FILE = "appdiffpath";

		/// <summary>
		/// 线刷包在设备上的路径
		/// </summary>
		public const String SDK_APP_IPA_DEVICEPATH = "appipadevicepath";

		/// <summary>
		/// 线刷包在设备上的目录列表
		/// </summary>
		public const String SDK_APP_IPA_DEVICEPATH_LIST = "appipadevicepathlist";

		/// <summary>
		/// 归档了的IPA包的ICON路径列表
		/// </summary>
		public const String SDK_APP_GREYICON_LIST = "appgreyiconlist";

		#endregion

		#region function in file model
		/// <summary>
		/// 设备上某个目录的完整路径
		/// </summary>
		public const String SDK_FILE_DIR_PATH = "filedirpath";

		/// <summary>
		/// 文件系统类型
		/// </summary>
		public const String SDK_FILE_SYSTEM_TYPE = "filesystemtype";
		
		/// <summary>
		/// 某个文件名称，如导出一个文件时会用到
		/// </summary>
		public const String SDK_FILE_NAME = "filename";

		/// <summary>
		/// 某个文件在设备上的完整路径
		/// </summary>
		public const String SDK_FILE_DEVICE_PATH = "filedevicepath";
		
		/// <summary>
		/// 某个文件在电脑上的完整路径
		/// </summary>
		public const String SDK_FILE_PC_PATH = "filepcpath";
		
		/// <summary>
		/// 某个文件是否是目录
		/// </summary>
		public const String SDK_FILE_IS_DIR = "fileisdir";
		
		/// <summary>
		/// 文件类型
		/// </summary>
		public const String SDK_FILE_TYPE = "filetype";
		
		/// <summary>
		/// 文件大小
		/// </summary>
		public const String SDK_FILE_SIZE = "filesize";
		
		/// <summary>
		/// 文件修改时间
		/// </summary>
		public const String SDK_FILE_MODIFY_TIME = "filemodifytime";

		/// <summary>
		/// 获取到的文件列表
		/// </summary>
		public const String SDK_FILE_FILELIST = "filefilelist";

		/// <summary>
		/// 旧的文件路径
		/// </summary>
		public const String SDK_FILE_OLD_PATH = "fileoldpath";

		/// <summary>
		/// 新的文件路径
		/// </summary>
		public const String SDK_FILE_NEW_PATH = "filenewpath";

		/// <summary>
		/// Key for the sync flag sent with file requests.
		/// </summary>
		public const String SDK_SYNC_FLAG = "sync_flag";

		/// <summary>
		/// Key for a single file-name filter. SDK_FILE_FILTER_LIST is the list form.
		/// </summary>
		public const String SDK_FILE_FILTER_NAME = "file_filter_name";
		
		public const String SDK_FILE_FILTER_LIST = "file_filter_list";
		#endregion

		#region function in photo model
		/// <summary>
		/// 是否是相机胶卷
		/// </summary>
		public const String SDK_PHOTO_ISCAMERA = "photophotoiscamera";

		
		/// <summary>
		/// 获取到的相簿列表
		/// </summary>
		public const String SDK_PHOTO_ALBUM_LIST = "photoalbumlist";

		/// <summary>
		/// 相簿的唯一标识
		/// </summary>
		public const String SDK_PHOTO_ALBUM_UUID = "photoalbumuuid";
		
		/// <summary>
		/// 相簿或照片ID
		/// </summary>
		public const String SDK_PHOTO_ALBUM_ID = "photoalbumid";

		/// <summary>
		/// 相簿名称
		/// </summary>
		public const String SDK_PHOTO_ALBUM_NAME = "photoalbumname";

		/// <summary>
		/// 获取到的照片列表
		/// </summary>
		public const String SDK_PHOTO_PHOTO_LIST = "photophotolist";

		/// <summary>
		/// 导出failed
		/// </summary>
		public const String SDK_PHOTO_PHOTO_FAIL_LIST = "photophotofaillist";

		/// <summary>
		/// 导出success 但文件已存在
		/// </summary>
		public const String SDK_PHOTO_PHOTO_EXIST_LIST = "photophotoexistlist";

		/// <summary>
		/// 获取到的照片列表
		/// </summary>
		public const String SDK_PHOTO_ALBUM_PHOTO_LIST = "photoalbumphotolist";
		
		/// <summary>
		/// 需要获取的相簿域段
		/// </summary>
		public const String SDK_PHOTO_ALBUM_FIELD = "photoalbumfield";
		
		/// <summary>
		/// 需要获取的照片域段
		/// </summary>
		public const String SDK_PHOTO_PHOTO_FIELD = "photophotofield";

		/// <summary>
		/// 相片ID
		/// </summary>
		public const String SDK_PHOTO_PHOTO_ID = "photophotoid";
		
		/// <summary>
		/// 相片的唯一标识
		/// </summary>
		public const String SDK_PHOTO_PHOTO_UUID = "photophotouuid";
		
		
		/// <summary>
		/// 创建时间
		/// </summary>
		public const String SDK_PHOTO_PHOTO_CREATEDATE = "photophotocreatedate";
		
		/// <summary>
		/// 修改时间
		/// </summary>
		public const String SDK_PHOTO_PHOTO_MODIFYDATE = "photophotomodifydate";
		
		/// <summary>
		/// 文件大小
		/// </summary>
		public const String SDK_PHOTO_PHOTO_FILESIZE = "photophotofilesize";
		
		/// <summary>
		/// 照片在设备上的完整路径
		/// </summary>
		public const String SDK_PHOTO_PHOTO_DEVICEPATH = "photophotodevicepath";
		
		/// <summary>
		/// 照片在电脑上的完整路径
		/// </summary>
		public const String SDK_PHOTO_PHOTO_PCPATH = "photophotopcpath";
		
		/// <summary>
		/// 照片文件名称
		/// </summary>
		public const String SDK_PHOTO_PHOTO_FILENAME = "photophotofilename";

		/// <summary>
		/// 照片文件索引
		/// </summary>
		public const String SDK_PHOTO_PHOTO_INDEX = "photophotoindex";


		/// <summary>
		/// 相片目录，使用照片详情时必传
		/// </summary>
		public const String SDK_PHOTO_DIR = "photophotodir";


		/// <summary>
		/// 照片的ImportAppID
		/// </summary>
		public const String SDK_PHOTO_IMPORT_APPID = "photophotoappid";

		/// <summary>
		/// 照片的ImportAppIDList
		/// </summary>
		public const String SDK_PHOTO_APPID_LIST = "photoappidlist";

		/// <summary>
		/// XY助手使用的AppID
		/// </summary>
		public const String SDK_PHOTO_USING_APPID = "photousingappid";


        /// <summary>
        /// 成功的数量 设置ICON 返回
        /// </summary>
        public const String SDK_PHOTO_SUCCESS_COUNT = "photosuccesscount";

        /// <summary>
        /// 总量 设置ICON 返回
        /// </summary>
        public const String SDK_PHOTO_TOTAL_COUNT = "photototalcount";

		/// <summary>
		/// android 拉缩略图index
		/// </summary>
		public const String SDK_PHOTO_THUMBNAIL_INDEX = "photo_thumbnail_index";
		#endregion

		#region function in post record
		/// <summary>
		/// SDKPostData的ID
		/// </summary>
		public const String SDK_POSTDATA_ID = "sdkpostdataid";

		/// <summary>
		/// 日志等级
		/// </summary>
		public const String SDK_POSTDATA_LOGTYPE = "logtype";
		
		/// <summary>
		/// 系统类型
		/// </summary>
		public const String SDK_POSTDATA_TERMINAL = "terminal";
		
		/// <summary>
		/// 操作系统
		/// </summary>
		public const String SDK_POSTDATA_OS = "os";
		
		/// <summary>
		/// 应用程序版本号
		/// </summary>
		public const String SDK_POSTDATA_APPV = "appv";
		
		/// <summary>
		/// 手机
		/// </summary>
		public const String SDK_POSTDATA_PHONE = "phone";
		
		/// <summary>
		/// 机型
		/// </summary>
		public const String SDK_POSTDATA_MODEL = "model";
		
		/// <summary>
		/// 设备制造商
		/// </summary>
		public const String SDK_POSTDATA_MFR = "mfr";
		
		/// <summary>
		/// 屏幕分辨率
		/// </summary>
		public const String SDK_POSTDATA_RES = "res";
		
		/// <summary>
		/// 网络类型
		/// </summary>
		public const String SDK_POSTDATA_NETTYPE = "nettype";
		
		/// <summary>
		/// 运营商
		/// </summary>
		public const String SDK_POSTDATA_CARRIER = "carrier";
		
		/// <summary>
		/// IP地址
		/// </summary>
		public const String SDK_POSTDATA_IP = "ip";
		
		/// <summary>
		/// 设备ID
		/// </summary>
		public const String SDK_POSTDATA_PCID = "did";
		
		/// <summary>
		/// 用户账号
		/// </summary>
		public const String SDK_POSTDATA_USERID = "uid";
		
		/// <summary>
		/// 渠道号
		/// </summary>
		public const String SDK_POSTDATA_CHANNEL = "channel";
		
		/// <summary>
		/// 主行为
		/// </summary>
		public const String SDK_POSTDATA_MAINTYPE = "maintype";
		
		/// <summary>
		/// 子行为
		/// </summary>
		public const String SDK_POSTDATA_SUBTYPE = "subtype";
		
		/// <summary>
		/// 自定义1
		/// </summary>
		public const String SDK_POSTDATA_CUSTOM1 = "custom1";
		
		/// <summary>
		/// 自定义2
		/// </summary>
		public const String SDK_POSTDATA_CUSTOM2 = "custom2";
		
		/// <summary>
		/// 参数包
		/// </summary>
		public const String SDK_POSTDATA_PARAMS = "params";
		
		/// <summary>
		/// IDFA
		/// </summary>
		public const String SDK_POSTDATA_IDFA = "idfa";
		
		/// <summary>
		/// 推广渠道号
		/// </summary>
		public const String SDK_POSTDATA_CHANNELID = "channelid";
		
		/// <summary>
		/// ITunes包
		/// </summary>
		public const String SDK_POSTDATA_ITUNESID = "itunesid";
		
		/// <summary>
		/// 包名
		/// </summary>
		public const String SDK_POSTDATA_BUNDLEID = "bundleid";
		
		/// <summary>
		/// 语言
		/// </summary>
		public const String SDK_POSTDATA_LANG = "lang";
		
		/// <summary>
		/// app的版本
		/// </summary>
		public const String SDK_POSTDATA_VERSION = "version";
		
		/// <summary>
		/// 设备唯一标识
		/// </summary>
		public const String SDK_POSTDATA_DEVICE_UUID = "device_uuid";
		
		/// <summary>
		/// 设备的UDID
		/// </summary>
		public const String SDK_POST_DATA_DEVICE_UDID = "device_udid";
		
		/// <summary>
		/// app的itunes标识
		/// </summary>
		public const String SDK_POST_DATA_APP_ITUNESID = "app_iTunesId";
		
		/// <summary>
		/// app的版本
		/// </summary>
		public const String SDK_POST_DATA_APP_VERSION = "app_version";
		
		/// <summary>
		/// app的包名
		/// </summary>
		public const String SDK_POST_DATA_APP_BUNDLEID = "app_bundleId";
		
		/// <summary>
		/// 产品名称
		/// </summary>
		public const String SDK_POST_DATA_PRODUCT_NAME = "product_name";
		
		/// <summary>
		/// 产品的版本
		/// </summary>
		public const String SDK_POST_DATA_PRODUCT_VERSION = "product_version";
		
		/// <summary>
		/// 推广渠道的ID
		/// </summary>
		public const String SDK_POST_DATA_CHANNEL_ID = "channelid";
		
		/// <summary>
		/// 子推广渠道的ID
		/// </summary>
		public const String SDK_POST_DATA_SUBCHANNEL_ID = "subchannelid";
		#endregion

		#region functions about android device

		/// <summary>
		/// Keys the Android device callback uses to report the USB vendor id, product id, port,
		/// serial number, IMEI, ADB interface and vendor.
		/// </summary>
		public const String SDK_ANDROID_CALLBACK_VID = "android_callback_vid";

		public const String SDK_ANDROID_CALLBACK_PID= "android_callback_pid";

		public const String SDK_ANDROID_CALLBACK_USB = "android_callback_usb";

		public const String SDK_ANDROID_CALLBACK_SN = "android_callback_sn";

		public const String SDK_ANDROID_CALLBACK_IMEI= "android_callback_imei";

		public const String SDK_ANDROID_CALLBACK_ADBINTERFACE= "android_callback_adbinterface";

		public const String SDK_ANDROID_CALLBACK_VENDOR = "android_callback_vendor";

		/// <summary>
		/// Keys Android callbacks use to report the post type and the connect time.
		/// </summary>
		public const String SDK_ANDROID_POST_TYPE = "android_post_type";

		public const String SDK_ANDROID_CONNECT_TIME = "android_connect_time";
			

		#endregion
		#region functions about media
		/// <summary>
		/// Values carried under SDK_MEDIA_TYPE (the "mediatype" key), not JSON keys. 1 is ring, 2
		/// is video, 3 is music. They must match the numbers the device library expects.
		/// </summary>
		public const int SDK_MEDIA_TYPE_RING = 1;

		public const int SDK_MEDIA_TYPE_VEDIO = 2;

		public const int SDK_MEDIA_TYPE_MUSIC = 3;
		/// <summary>
		/// 媒体文件类型 listType
		/// </summary>
		public const String SDK_MEDIA_TYPE = "mediatype";

		/// <summary>
		/// 媒体文件的播放id
		/// </summary>
		public const String SDK_MEDIA_PID = "mediapid";

		/// <summary>
		/// 媒体文件名
		/// </summary>
		public const String SDK_MEDIA_NAME = "medianame";

		/// <summary>
		/// 歌手名字
		/// </summary>
		public const String SDK_MEDIA_PLAYER = "mediaplayer";

		/// <summary>
		/// 歌手的playid
		/// </summary>
		public const String SDK_MEDIA_PLAYER_PID = "mediaplayerpid";

		/// <summary>
		/// 专辑名字
		/// </summary>
		public const String SDK_MEDIA_ALBUM = "mediaalbum";

		/// <summary>
		/// 专辑封面名字
		/// </summary>
		public const String SDK_MEDIA_ALBUM_PIC = "media_album_pic";

		/// <summary>
		/// 专辑id
		/// </summary>
		public const String SDK_MEDIA_ALBUM_PID = "mediaalbumpid";

		/// <summary>
		/// 媒体文件在手机上路径
		/// </summary>
		public const String SDK_MEDIA_DEVICEPATH = "mediadevicepath";

		/// <summary>
		/// 获取到的铃声列表
		/// </summary>
		public const String SDK_MEDIA_RING_LIST = "mediaringlist";
		
		/// <summary>
		/// 获取到的音乐列表
		/// </summary>
		public const String SDK_MEDIA_MUSIC_LIST = "mediamusiclist";
		
		/// <summary>
		/// 获取到的视频列表
		/// </summary>
		public const String SDK_MEDIA_VEDIO_LIST = "mediavediolist";

		/// <summary>
		/// 文件大小
		/// </summary>
		public const String SDK_MEDIA_FILESIZE = "mediafilesize";

		/// <summary>
		/// 时常
		/// </summary>
		public const String SDK_MEDIA_TIMEDURATION = "mediatimeduration";

		/// <summary>
		/// 媒体文件在电脑上路径
		/// </summary>
		public const String SDK_MEDIA_MEDIA_PCPATH = "mediamediapcpath";

		/// <summary>
		/// 媒体文件名称
		/// </summary>
		public const String SDK_MEDIA_FILE_NAME = "mediafilename";

		/// <summary>
		/// 需要导入pc文件绝对路径
		/// </summary>
		public const String SDK_MEDIA_IMPORT_PCFILE = "mediamediaimportpcfile";

		/// <summary>
		/// 文件流派
		/// </summary>
		public const String SDK_MEDIA_GENRE = "mediamediagenre";

		/// <summary>
		/// 文件所属
		/// </summary>
		public const String SDK_MEDIA_COMPOSER = "mediamediacomoser";

		/// <summary>
		/// 文件创建时间
		/// </summary>
		public const String SDK_MEDIA_CREATETIME = "mediamcreatetime";

		/// <summary>
		/// 获取到的iTunesU列表
		/// </summary>
		public const String SDK_MEDIA_ITUNESU_LIST = "mediaitunesulist";
		
		/// <summary>
		/// 获取到的视频列表
		/// </summary>
		public const String SDK_MEDIA_TVSHOW_LIST = "mediatvshowlist";

		/// <summary>
		/// Keys for the ring, music or video item currently being processed, one key per media
		/// list.
		/// </summary>
		public const String SDK_MEDIA_RING_CUR_ITEM = "mediaringcuritem";

		public const String SDK_MEDIA_MUSIC_CUR_ITEM = "mediamusiccuritem";

		public const String SDK_MEDIA_VEDIO_CUR_ITEM = "mediavediocuritem";
		#endregion

		#region functions about contacts
		/// <summary>
		/// Keys for the PC paths that contacts are exported to and restored from.
		/// </summary>
		public const String SDK_CONTACT_EXPORT_PC_PATH = "contactexportpcpath";

		public const String SDK_CONTACT_RECOVER_PC_PATH = "contactrecoverpcpath";

		/// <summary>
		/// 通讯录ID
		/// </summary>
		public const String SDK_CONTACT_DBID = "dbId";

		/// <summary>
		/// 姓，显示时在左边
		/// </summary>
		public const String SDK_CONTACT_FNAME = "fname";

		/// <summary>
		/// 名，显示时在右边
		/// </summary>
		public const String SDK_CONTACT_LNAME = "lname";

		/// <summary>
		/// 姓的拼音
		/// </summary>
		public const String SDK_CONTACT_FNAME_SPELL = "fname spell";

		/// <summary>
		/// 名的拼音
		/// </summary>
		public const String SDK_CONTACT_LNAME_SPELL = "lname spell";

		/// <summary>
		/// 标题
		/// </summary>
		public const String SDK_CONTACT_TITLE = "title";
		
		/// <summary>
		/// 职位
		/// </summary>
		public const String SDK_CONTACT_JOB_TITLE = "jobTitle";
		
		/// <summary>
		/// 单位
		/// </summary>
		public const String SDK_CONTACT_COMPANY_NAME = "companyName";
		
		/// <summary>
		/// 头像图片数据
		/// </summary>
		public const String SDK_CONTACT_HEAD_IMAGE = "headImage";

		/// <summary>
		/// 地址列表
		/// </summary>
		public const String SDK_CONTACT_ADDRESS_LIST = "addressList";
		
		/// <summary>
		/// 电话号码列表
		/// </summary>
		public const String SDK_CONTACT_NUMBER_LIST = "numList";
		
		/// <summary>
		/// 标记。列如：手机，工作
		/// </summary>
		public const String SDK_CONTACT_NUMBER_KEY = "key";
		
		/// <summary>
		/// 内容类型
		/// </summary>
		public const String SDK_CONTACT_NUMBER_TYPE = "type";
		
		/// <summary>
		/// 内容
		/// </summary>
		public const String SDK_CONTACT_NUMBER_VALUE = "value";

		/// <summary>
		/// E-mail列表
		/// </summary>
		public const String SDK_CONTACT_EMAIL_LIST = "emailList";
		
		/// <summary>
		/// 标记。例如：个人邮箱，公司邮箱
		/// </summary>
		public const String SDK_CONTACT_EMAIL_KEY = "key";
		
		/// <summary>
		/// 邮箱类型：iCloud,yahoo
		/// </summary>
		public const String SDK_CONTACT_EMAIL_TYPE = "type";
		
		/// <summary>
		/// 邮箱
		/// </summary>
		public const String SDK_CONTACT_EMAIL_VALUE = "value";
		
		/// <summary>
		/// 地址全称
		/// </summary>
		public const String SDK_CONTACT_ADDRESS = "address";
		
		/// <summary>
		/// 城市
		/// </summary>
		public const String SDK_CONTACT_ADDRESS_CITY = "city";
		
		/// <summary>
		/// 国家
		/// </summary>
		public const String SDK_CONTACT_ADDRESS_COUNTRY = "country";
		
		/// <summary>
		/// 国家代码
		/// </summary>
		public const String SDK_CONTACT_ADDRESS_COUNTRYCODE = "countrycode";
		
		/// <summary>
		/// 邮政编码
		/// </summary>
		public const String SDK_CONTACT_ADDRESS_POSTALCODE = "postalcode";
		
		/// <summary>
		/// 街道
		/// </summary>
		public const String SDK_CONTACT_ADDRESS_STREET = "street";
		
		/// <summary>
		/// 分组数据库ID
		/// </summary>
		public const String SDK_CONTACT_GROUP_DBID = "groupdbid";
		
		/// <summary>
		/// 分组名称
		/// </summary>
		public const String SDK_CONTACT_GROUP_NAME = "groupname";
		
		/// <summary>
		/// 分组成员列表
		/// </summary>
		public const String SDK_CONTACT_GROUP_MEMBERS_LIST = "groupmemberslist";
		
		/// <summary>
		/// 通讯录分组列表
		/// </summary>
		public const String SDK_CONTACT_GROUP_LIST = "grouplist";
		
		
		#endregion
		#region functions about messages
		/// <summary>
		/// 电脑上的导出路径
		/// </summary>
		public const String SDK_MSG_EXPORT_PC_PATH = "msgexportpcpath";

		/// <summary>
		/// Key for the PC path that messages are restored from. SDK_MSG_EXPORT_PC_PATH is the
		/// export counterpart.
		/// </summary>
		public const String SDK_MSG_RECOVER_PC_PATH = "msgrecoverpcpath";

		/// <summary>
		/// 时间 (客户端上一般格式化成如 04-27 星期四 今天  格式)
		/// </summary>
		public const String SDK_MSG_INT_DATE = "msgintdate";

		/// <summary>
		/// 消息正文
		/// </summary>
		public const String SDK_MSG_TEXT = "msgtext";

		/// <summary>
		/// 发信人电话
		/// </summary>
		public const String SDK_MSG_ADDRESS = "msgaddress";		
		
		/// <summary>
		/// 类型
		/// </summary>
		public const String SDK_MSG_TYPE = "msgtype";
		
		/// <summary>
		/// 时间 (如 2012-04-26 20:30:21格式)
		/// </summary>
		public const String SDK_MSG_STRING_DATE = "msgstringdate";


		/// <summary>
		/// 获取到的消息对话列表
		/// </summary>
		public const String SDK_MSG_LIST = "msglist";
		#endregion

		#region functions about appInstall
		
		/// <summary>
		/// 应用分类
		/// </summary>
		public const String SDK_APPINSTALL_APPCATEGORY = "appcategory";

		/// <summary>
		/// 版本号
		/// </summary>
		public const String SDK_APPINSTALL_APPVERSION = "appversion";

		/// <summary>
		/// 客户端的GUID    
		/// </summary>
		public const String SDK_APPINSTALL_CLIENTGUID = "clientguid";

		/// <summary>
		/// 事件的GUID
		/// </summary>
		public const String SDK_APPINSTALL_EVENTGUID = "eventguid";

		/// <summary>
		/// 客户端的操作系统
		/// </summary>
		public const String SDK_APPINSTALL_CLIENTOS = "clientos";

		/// <summary>
		/// 客户端渠道
		/// </summary>
		public const String SDK_APPINSTALL_CLIENTCHANNEL = "clientchannel";

		/// <summary>
		/// 客户端版本      (如 5.2.31020631 android )
		/// </summary>
		public const String SDK_APPINSTALL_CLIENTVERSION = "clientversion";

		/// <summary>
		/// 安装时间
		/// </summary>
		public const String SDK_APPINSTALL_TIME = "appinstalltime";
		#endregion

		#region functions about XYSdkGetIDFA
		/// <summary>
		/// 消息的来源
		/// </summary>
		public const String SDK_GETIDFA_FROM = "from";

		/// <summary>
		/// 渠道ID
		/// </summary>
		public const String SDK_GETIDFA_CHANNELID = "channelid";

		/// <summary>
		/// 验证Key
		/// </summary>
		public const String SDK_GETIDFA_KEY = "key";

		/// <summary>
		/// Same string as SDK_POSTDATA_IDFA. Both constants address the same JSON key.
		/// </summary>
		public const String SDK_IDFA = "idfa";


		/// <summary>
		/// Key for the channel value in the IDFA request.
		/// </summary>
		public const String SDK_XYCHANNEL = "xychannel";

		#endregion
		#region functions about XYSdkGetContactData
		/// <summary>
		/// 通讯录项
		/// </summary>
		public const String SDK_CONTACT_ITEM = "contact_item";
		
		/// <summary>
		/// 通讯录列表
		/// </summary>
		public const String SDK_CONTACT_LIST = "contact_list";
		#endregion
		#region functions about XYSdkGetBookData

		/// <summary>
		/// 图书的 唯一标识码ID
		/// </summary>
		public const String SDK_BOOK_PID = "book_pid";
		
		/// <summary>
		/// 图书的名称
		/// </summary>
		public const String SDK_BOOK_NAME = "book_name";
		
		/// <summary>
		/// 图书在设备上的路径
		/// </summary>
		public const String SDK_BOOK_DEVICE_PATH = "book_device_path";
		
		/// <summary>
		/// 获取到的图书列表
		/// </summary>
		public const String SDK_BOOK_LIST = "book_list";
		
		/// <summary>
		/// 格式
		/// </summary>
		public const String SDK_BOOK_FORMAT = "book_format";
		
		/// <summary>
		/// 文件大小
		/// </summary>
		public const String SDK_BOOK_FILE_SIZE = "book_file_size";
		
		/// <summary>
		/// 图书在电脑上的完整路径
		/// </summary>
		public const String SDK_BOOK_PC_PATH = "book_pc_path";
		
		/// <summary>
		/// 图书的文件名称，如"Mangroves(2).pdf"
		/// </summary>
		public const String SDK_BOOK_FILE_NAME = "book_file_name";
		
		/// <summary>
		/// 图书作者
		/// </summary>
		public const String SDK_BOOK_AUTHOR = "book_author";
		
		/// <summary>
		/// 创建时间
		/// </summary>
		public const String SDK_BOOK_CREATE_DATE = "book_create_date";
		
		#endregion
		#region functions about file manage

		/// <summary>
		/// 文件所在目录
		/// </summary>
		public const String SDK_FileManage_filedirpath = "filedirpath";
		
		/// <summary>
		/// 文件类型
		/// </summary>
		public const String SDK_FileManage_filetype = "filetype";
		
		/// <summary>
		/// 获取到的文件列表
		/// </summary>
		public const String SDK_FileManage_filefilelist = "filefilelist";
		
		/// <summary>
		/// 文件新位置
		/// </summary>
		public const String SDK_FileManage_filenewpath = "filenewpath";
		
		/// <summary>
		/// 文件原位置
		/// </summary>
		public const String SDK_FileManage_fileoldpath = "fileoldpath";
		#endregion
	}
}
