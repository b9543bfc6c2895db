/*
 * Lists the status codes that the SDK layer reports. Each code is paired, through
 * System.ComponentModel's DescriptionAttribute, with a message (mostly Chinese) that can be read
 * back by reflection for display. Zero means success, and a few small negative and positive values
 * are general failures. Every other code puts a feature area in its high byte: device, RPC,
 * authorization and sync, apps, tasks, network requests, file system, data posting, photo sync,
 * ringtones, IDFA, media, messages, contacts and books, then device activation. From the photo
 * block on, most members take their value by implicit increment from one explicit base, so
 * inserting or reordering a member shifts the numbers of every member after it.
 */
using System.ComponentModel;

namespace IDBTool
{
    /// <summary>
    /// The underlying type is int, so an int status can be cast directly to this enum. A cast value
    /// that matches no member is still legal but has no name or Description. The largest member,
    /// 0x0F000003, fits easily in int.
    /// </summary>
    public enum XYSdkErrCode
    {
        /// <summary>
        /// These are the only negative codes, so a sign check separates these two from all other
        /// codes, although positive values are failures too.
        /// </summary>
        [Description("异常错误")]
        eSDK_EXCEPTION_ERROR = -2,//异常错误
        [Description("常规错误失败")]
        eSDK_FAIL_ERROR = -1,//常规错误失败
        /// <summary>
        /// Success is 0, which is also default(XYSdkErrCode), so an unassigned field of this type
        /// reads as success.
        /// </summary>
        [Description("没有错误")]
        eSDK_SUC = 0,//没有错误
        /// <summary>
        /// Values 1 to 4 are general failures that sit outside the high-byte category scheme used
        /// from 0x01000000 on.
        /// </summary>
        [Description("参数错误")]
        eSDK_PARAM_ERROR = 1,//参数错误
        [Description("对象为空错误")]
        eSDK_OBJECT_NULL = 2,//对象为空错误
        [Description("同步接口连接失败")]
        eSDK_SYNC_CONNECT_FAIL = 3,                    //同步接口连接失败
        [Description("ios系统版本过低")]
        eSDK_IOS_VER_LOWER = 4,                        //IOS系统版本过低

        /// <summary>
        /// Device block: high byte 0x01, with the low part counting up from 0 to 0x0C without gaps.
        /// </summary>
        [Description("设备没有信任")]
        eSDK_DEVICETRUST_ERROR = 0x01000000,      //设备没有信任
        [Description("设备无法连接")]
        eSDK_DEVICECONNECT_ERROR = 0x01000001,    //设备无法连接
        [Description("当前设备ios版本号过低")]
        eSDK_DEV_IOS_LOW_ERROR = 0x01000002,    //设备IOS系统版本小于7.0

        [Description("获取设备详细信息失败")]
        eSDK_GET_DEVICE_DETAILINFO_ERROR = 0x01000003,   //获取设备详细信息失败
        [Description("修改设备名称失败")]
        eSDK_SETDEVICENAME_ERROR = 0x01000004,           //修改设备名称失败
        [Description("通过ios服务获取设备容量信息失败")]
        eSDK_GET_DEVICE_CAPACITY_BY_IOS_SERVICE_ERROR = 0x01000005, //通过ios服务获取设备容量信息失败
        /// <summary>
        /// 0x1000006 is the same number as 0x01000006, because the missing leading zero does not
        /// change the value; the device sequence stays contiguous.
        /// </summary>
        [Description("获取设备基本信息失败")]
        eSDK_GET_DEVICE_BASEINFO_ERROR = 0x1000006,    //获取设备基本信息失败
        [Description("解析设备基本信息失败")]
        eSDK_PARSE_DEVICE_BASEINFO_ERROR = 0x1000007,  //解析设备基本信息失败

        [Description("开启同步接口，读取设备容量超时")]
        eSDK_READ_ASSERT_METRIC_TIMEOUT = 0x01000008, //开启同步接口，读取设备容量超时
        [Description("开启同步接口，读取设备容量异常")]
        eSDK_READ_ASSERT_METRIC_EXCEPTION = 0x01000009,//开启同步接口，读取设备容量异常

        [Description("检测是否安装appsync接口，打开afc2句柄失败*/")]
        eSDK_OPEN_AFC2_FAILED = 0x100000A,//检测是否安装appsync接口，打开afc2句柄失败
        [Description("检测是否安装appsync接口，读status文件失败")]
        eSDK_READ_STATU_FAILED = 0x100000B,//检测是否安装appsync接口，读status文件失败
        [Description("检测是否安装appsync接口，未安装appsync")]
        eSDK_NOT_INSTALL_APPSYSNC = 0x100000C,//检测是否安装appsync接口，未安装appsync

        /// <summary>
        /// RPC and iTunes initialization block, high byte 0x02, from 0x02000000 to 0x02000004.
        /// </summary>
        [Description("初始化本地RPC错误")]
        eSDK_LOCALRPC_ERROR = 0x02000000,         //初始化本地RPC错误
        [Description("初始化远程RPC错误")]
        eSDK_SERVERRPC_ERROR = 0x02000001,        //初始化远程RPC错误
        [Description("初始化Itunes错误")]
        eSDK_INITITUNES_ERROR = 0x02000002,       //初始化Itunes错误
        [Description("释放RPC资源错误")]
        eSDK_UNRPC_ERROR = 0x02000003,            //释放RPC资源错误
        [Description("释放服务器RPC资源错误")]
        eSDK_UNRPCSERVER_ERROR = 0x02000004,      //释放服务器RPC资源错误

        /// <summary>
        /// Authorization and sync-connection block, high byte 0x03, from 0x03000000 to 0x03000004.
        /// </summary>
        [Description("同步服务打开连接失败")]
        eSDK_Auth_CONNECTINVALID = 0x03000000,    //同步服务打开连接失败
        [Description("同步服务结果失败")]
        eSDK_Auth_SYNCFAIL = 0x03000001,          //同步服务结果失败
        [Description("授权错误")]
        eSDK_AUTH_ERROR = 0x03000002,             //授权错误
        [Description("不需要授权")]
        eSDK_NO_AUTH = 0x03000003,                //不需要授权
        [Description("同步连接错误")]
        eSDK_AUTH_CONNECT_ERROR = 0x03000004,     //同步连接错误

        /// <summary>
        /// App management block, high byte 0x04, running without gaps from 0x04000000 to
        /// 0x04000010.
        /// </summary>
        [Description("获取App列表失败")]
        eSDK_GETAPPLIST_ERROR        = 0x04000000,  //获取App列表失败
        [Description("创建fileaccesshandle失败")]
        eSDK_CREATE_ACCESS_HANDLE_ERROR = 0x04000001, //创建fileaccesshandle失败
        [Description("获取App图标失败")]
        eSDK_GETAPPICON_ERROR        = 0x04000002,     //获取App图标失败
        [Description("获取App大小失败")]
        eSDK_GETAPPSIZE_ERROR        = 0x04000003,     //获取App大小失败
        [Description("打开ipa包失败")]
        eSDK_OPENIPA_ERROR           = 0x04000004,     //打开ipa包失败
        [Description("解析ipa包失败")]
        eSDK_DECODEIPA_ERROR         = 0x04000005,     //解析ipa包失败
        [Description("ipa包不支持当前设备")]
        eSDK_IPA_NOSUPPORT_DEV_ERROR = 0x04000006,     //ipa包不支持当前设备
        [Description("应用安装限制被打开")]
        eSDK_APPINSTALL_CLOST_ERROR  = 0x04000007,     //应用安装限制被打开
        [Description("未安装appsync")]
        eSDK_NOTINSTALL_APPSYNC_ERROR = 0x04000008,    //未安装appsync
        [Description("安装APP失败")]
        eSDK_INSTALLAPP_ERROR = 0x04000009,            //安装APP失败
        [Description("卸载App失败")]
        eSDK_UNINSTALLAPP_ERROR = 0x0400000A,          //卸载App失败
        [Description("创建appfilesyshandle失败")]
        eSDK_CREATE_APPFILESYS_HANDLE_ERROR = 0x0400000B,//创建appfilesyshandle失败
        [Description("打开App文件系统失败")]
        eSDK_OPEN_APPFILESYS_ERROR = 0x0400000C,       //打开App文件系统失败
        [Description("添加文件到ipa中失败")]
        eSDK_APPEND_FILE_TO_IPA_ERROR = 0x0400000D,   //添加文件到ipa中失败
        [Description("diff包数据错误")]
        eSDK_DIFF_DATA_ERROR          = 0x0400000E,     //diff包数据错误

        [Description("获取图标状态失败")]
        eSDK_GET_ICONSTATE_DATA_ERROR = 0x0400000F,     //获取图标状态失败
        /// <summary>
        /// Carries the same Description text as the member above, so the two can be told apart only
        /// by name or value, not by the message shown.
        /// </summary>
        [Description("获取图标状态失败")]
        eSDK_PARSE_ICONSTATE_DATA_ERROR = 0x04000010,   //获取图标状态失败

        /// <summary>
        /// Task block, high byte 0x05, from 0x05000000 to 0x05000003.
        /// </summary>
        [Description("请求任务错误")]
        eSDK_PERSONAL_GETTASK_ERROR     = 0x05000000,   //请求任务错误
        [Description("做任务错误")]
        eSDK_PERSONAL_DOTASK_ERROR      = 0x05000001,   //做任务错误
        [Description("提交任务错误")]
        eSDK_PERSONAL_COMMITTASK_ERROR  = 0x05000002,   //提交任务错误
        /// <summary>
        /// Shares its Description text with eSDK_PERSONAL_COMMITTASK_ERROR, so only the value
        /// distinguishes the two.
        /// </summary>
        [Description("提交任务错误")]
        eSDK_PERSONAL_COMBINE_ERROR  = 0x05000003,   //提交任务错误

        /// <summary>
        /// Network request block, high byte 0x06.
        /// </summary>
        [Description("网络请求接口错误")]
        eSDK_REQUEST_ERROR = 0x06000000,                    //网络请求接口错误
        [Description("网络请求返回数据错误")]
        eSDK_REQUEST_RECVDATA_ERROR = 0x06000001,           //网络请求返回数据错误  
        [Description("检查任务是否结束错误")]
        eSDK_CHECK_TASKFINISH_ERROR = 0x06000002,           //检查任务是否结束错误

        /// <summary>
        /// File system block, high byte 0x07, from 0x07000000 to 0x0700000B.
        /// </summary>
        [Description("创建filesyshandle失败")]
        eSDK_CREATE_FILESYS_HANDLE_ERROR = 0x07000000,  //创建filesyshandle失败
        [Description("上传文件失败")]
        eSDK_UPLOADFILE_ERROR            = 0x07000001,  //上传文件失败
        [Description("读取设备文件失败")]
        eSDK_READ_DEVICE_FILE_FAIL       = 0x07000002,  //读取设备文件失败
        [Description("写入设备文件失败")]
        eSDK_WRITE_DEVICE_FILE_FAIL      = 0x07000003,  //写入设备文件失败
        [Description("目录枚举出错")]
        eSDK_FILE_DIR_ENUM_ERROR         = 0x07000004,  //目录枚举出错
        [Description("目录不存在")]
        eSDK_FILE_NOTEXIST               = 0x07000005,  //目录不存在
        [Description("复制文件错误")]
        eSDK_COMBINE_COPYFILE_ERROR      = 0x07000006,  //复制文件错误
        [Description("移动文件错误")]
        eSDK_COMBINE_MOVEFILE_ERROR      = 0x07000007,  //移动文件错误
        [Description("枚举目录失败")]
        eSDK_ENUMDIR_ERROR               = 0x07000008,  //枚举目录失败
        [Description("导出文件失败")]
        eSDK_EXPORTFILE_ERROR            = 0x07000009,  //导出文件失败
        [Description("移动文件失败")]
        eSDK_MOVE_FILE_ERROR             = 0x0700000A,  //移动文件失败
        [Description("删除目录文件失败")]
        eSDK_DEL_DIRFILE_ERROR           = 0x0700000B,  //删除目录文件失败

        /// <summary>
        /// Data posting block, high byte 0x08; the uppercase 0X prefix below is ordinary C# hex
        /// syntax with the same value.
        /// </summary>
        [Description("数据投递参数错误")]
        eSDK_POST_PARAM_ERROR           = 0x08000000,  //数据投递参数错误
        [Description("数据投递参数不完整")]
        eSDK_POST_PARAM_INCOMPLETE      = 0X08000001,  //数据投递参数不完整

        /// <summary>
        /// Photo sync block. Only this first member has an explicit value, and each following
        /// member is one greater, so eSDK_PHOTO_SYNC_READYSYNC is 0x09000001. The 24th and last
        /// member, eSDK_PHOTO_APP_READ_RESULT_TIMEOUT, is 0x09000017.
        /// </summary>
        [Description("同步照片,收到SYNCM_SYNCALLOWED消息")]
        eSDK_PHOTO_SYNC_ALLOWED = 0x09000000,
        [Description("同步照片，收到SYNCM_READYFORSYNC消息")]
        eSDK_PHOTO_SYNC_READYSYNC,
        [Description("同步照片，收到ASSETMAINFEST消息")]
        eSDK_PHOTO_SYNC_ASSETMAINFEST,
        [Description("同步照片，收到SYNCFINISHED消息")]
        eSDK_PHOTO_SYNC_SYNCFINISHED,
        [Description("同步照片，收到CONNECTINVALID消息")]
        eSDK_PHOTO_SYNC_CONNECTINVALID,
        [Description("同步照片，收到SYNCM_SYNCFAIL消息")]
        eSDK_PHOTO_SYNC_SYNCFAIL,
        [Description("同步照片超时")]
        eSDK_PHOTO_SYNC_TIMEOUT,
        /// <summary>
        /// Worked value: this is the eighth member of the photo block, so it is 0x09000007.
        /// </summary>
        [Description("发送sync请求失败")]
        eSDK_SYNC_START_SYNC_REQUEST,
        [Description("照片数据库文件不存在")]
        eSDK_PHOTO_DBFILE_NOTEXIST,
        [Description("照片shm数据库文件不存在")]
        eSDK_PHOTO_DBSHM_NOTEXIST,
        [Description("照片wal数据库文件不存在")]
        eSDK_PHOTO_DBWAL_NOTEXIST,
        [Description("当设备在操作数据库时，读取数据库会失败")]
        eSDK_MOVE_PHOTO_DBFILE_FAIL,
        [Description("打开照片数据库错误")]
        eSDK_PHOTO_OPENDBFILE_ERROR,
        [Description("本地路径不存在")]
        eSDK_PHOTO_PCDIR_NOTEXIST,
        [Description("导出照片缩略图失败")]
        eSDK_PHOTO_EXPORT_THUMBNAIL_ERROR,
        [Description("IOS7以下版本获取缩略图文件句柄失败")]
        eSDK_PHOTO_OPEN_THUMBNAIL_HANDLE_ERROR,
        [Description("IOS7以下读取缩略图文件失败")]
        eSDK_PHOTO_READ_THUMBNAIL_FILE_ERROR,
        /// <summary>
        /// Worked value: this is the eighteenth member of the photo block, so it is 0x09000011.
        /// </summary>
        [Description("插入相机胶卷使用的APPID")]
        eSDK_PHOTO_SYNC_APPID_ERROR,
        [Description("插入相机胶卷使用的APP未打开")]
        eSDK_PHOTO_SYNC_APP_NOT_OPEN,
        [Description("需要同步照片数量无效")]
        eSDK_PHOTO_SYNC_COUNT_INVALID,
        [Description("图片数据错误")]
        eSDK_PHOTO_APP_FILE_DATA_ERROR,
        [Description("相册访问没有权限")]
        eSDK_PHOTO_APP_ALBUM_NO_PERMISSION,
        [Description("读取APP导入结果发生异常")]
        eSDK_PHOTO_APP_READ_RESULT_EXCEPT,
        [Description("读取APP导入结果超时")]
        eSDK_PHOTO_APP_READ_RESULT_TIMEOUT,


        /// <summary>
        /// Ringtone block, numbered implicitly from 0x0A000000: eSDK_RING_SYNC_TIMEOUT is
        /// 0x0A000003, and the last member, eSDK_RING_SEND_ASSET_COMPLETE_ERROR, is 0x0A000009.
        /// </summary>
        [Description("eSDK_RING_SYNC_CALCIG")]
        eSDK_RING_SYNC_CALCIG = 0x0A000000,
        [Description("发送sync请求失败")]
        eSDK_RING_SYNC_START_REQUEST,
        [Description("停止sync请求失败")]
        eSDK_RING_SYNC_STOP_REQUEST,
        [Description("同步铃声超时")]
        eSDK_RING_SYNC_TIMEOUT,
        [Description("连接无效")]
        eSDK_RING_CONNECT_INVALID,
        [Description("同步失败")]
        eSDK_RING_SYNC_FAIL,
        [Description("读取铃声数据错误")]
        eSDK_RING_READFILE_ERROR,
        [Description("eSDK_RING_SYNC_SEND_FILE_ERROR")]
        eSDK_RING_SYNC_SEND_FILE_ERROR,
        [Description("导出路径不存在")]
        eSDK_RING_EXPORT_PATH_NOTEXIST,
        [Description("eSDK_RING_SEND_ASSET_COMPLETE_ERROR")]
        eSDK_RING_SEND_ASSET_COMPLETE_ERROR,

        /// <summary>
        /// IDFA block, numbered implicitly from 0x0B000000 to 0x0B000003.
        /// </summary>
        [Description("获取idfa错误")]
        eSDK_GETIDFA_FAILED  = 0x0B000000,
        [Description("获取idfa http请求错误")]
        eSDK_GETIDFA_HTTP,
        [Description("获取idfa 解析返回数据错误")]
        eSDK_GETIDFA_PARSE,
        [Description("获取idfa 服务器返回失败错误")]
        eSDK_GETIDFA_CODE_ERROR,

        /// <summary>
        /// Media block from 0x0C000000. Unlike the ringtone block, the export-path member comes
        /// first here, so members with matching names sit one higher. For example,
        /// eSDK_MEDIA_SYNC_TIMEOUT is 0x0C000004, while eSDK_RING_SYNC_TIMEOUT is 0x0A000003.
        /// </summary>
        [Description("导出路径不存在")]
        eSDK_MEDIA_EXPORT_PATH_NOTEXIST = 0x0C000000,
        [Description("eSDK_MEDIA_SYNC_CALCIG")]
        eSDK_MEDIA_SYNC_CALCIG,
        [Description("发送sync请求失败")]
        eSDK_MEDIA_SYNC_START_REQUEST,
        [Description("停止sync请求失败")]
        eSDK_MEDIA_SYNC_STOP_REQUEST,
        [Description("同步铃声超时")]
        eSDK_MEDIA_SYNC_TIMEOUT,
        [Description("连接无效")]
        eSDK_MEDIA_CONNECT_INVALID,
        [Description("同步失败")]
        eSDK_MEDIA_SYNC_FAIL,
        [Description("读取铃声数据错误")]
        eSDK_MEDIA_READFILE_ERROR,
        [Description("SendFileError失败")]
        eSDK_MEDIA_SYNC_SEND_FILE_ERROR,
        [Description("生成存放Media路径失败")]
        eSDK_MEDIA_MAKE_DIR_ERROR,
        /// <summary>
        /// Last media member, numbered 0x0C00000A.
        /// </summary>
        [Description("eSDK_MEDIA_SEND_ASSET_COMPLETE_ERROR")]
        eSDK_MEDIA_SEND_ASSET_COMPLETE_ERROR,

        /// <summary>
        /// Message block, numbered implicitly from 0x0D000000.
        /// </summary>
        [Description("设备未越狱")]
        eSDK_MSG_DEVICE_NOT_JAIL_BREAK = 0x0D000000,
        [Description("创建备份文件出错")]
        eSDK_MSG_CREATE_BACKUP_FILE_ERROR,
        [Description("读取短信文件出错")]
        eSDK_MSG_READ_MSG_DB_FILE_ERROR,
        [Description("打开短信数据库文件出错")]
        eSDK_MSG_OPEN_MSG_DB_FILE_ERROR,
        [Description("获取短信信息失败")]
        eSDK_MSG_GET_MSG_INFO_ERROR,

        /// <summary>
        /// The blank line does not reset implicit numbering, so this member is 0x0D000005.
        /// </summary>
        [Description("短信数据库文件接收不成功，文件不存在")]
        eSDK_MSG_SMS_DB_NOT_EXISTS,


        /// <summary>
        /// 0x0e000000 and 0x0E000001 are ordinary hex whatever the letter case. Contacts and books
        /// share the 0x0E block, and both values are written out explicitly.
        /// </summary>
        [Description("打开了icloud通讯录")]
        eSDK_CONTACT_OPEN_ICLOUD_CONTACT = 0x0e000000,

        [Description("读取电子书信息")]
        eSDK_BOOK_GET_MEDIA_ITEM = 0x0E000001,

        /// <summary>
        /// Device activation block, numbered implicitly from 0x0F000000.
        /// </summary>
        [Description("加载dll失败")]
        eSDK_DEVICE_ACTIVATE_LOAD_FAIL = 0x0f000000,
        [Description("获取函数地址失败")]
        eSDK_DEVICE_ACTIVATE_GET_FUNC,
        [Description("初始化失败")]
        eSDK_DEVICE_ACTIVATE_INIT_FAIL,
        /// <summary>
        /// Last member, 0x0F000003; a new member added after it without a value would take
        /// 0x0F000004.
        /// </summary>
        [Description("激活设备失败")]
        eSDK_DEVICE_ACTIVATE_ACTIVATE_FAIL,
    };
}
