namespace IDBTool
{
    /// <summary>
    /// SDK回调错误码类型
    /// </summary>
    public enum XYSdkCallBackType
    {
        /// <summary>
        /// sdk异常错误
        /// </summary>
        CallBackType_EXCEPTION_ERROR = -1,  //sdk异常错误

        /// <summary>
        /// 安装itunes
        /// </summary>
        CallBackType_InitiTunes = 0,

        /// <summary>
        /// 开始扫描手机
        /// </summary>
        CallBackType_Device_Connect_Start = 256,

        /// <summary>
        /// 连接手机成功
        /// </summary>
        CallBackType_Device_Connect_Suc = 257,

        /// <summary>
        /// 手机断开连接
        /// </summary>
        CallBackType_Device_Disconnect = 258,

        /// <summary>
        /// 反注册成功
        /// </summary>
        CallBackType_UnInit = 259,

        /// <summary>
        /// 获取应用列表
        /// </summary>
        CallBackType_GetAppList = 512,

        /// <summary>
        /// 获取App的Icon
        /// </summary>
        CallBackType_GetAppIcon = 513,

        /// <summary>
        /// 获取App大小，以及对应的Doc文件大小
        /// </summary>
        CallBackType_GetAppSize = 514,

        /// <summary>
        /// app是否被破解
        /// </summary>
        CallBackType_GetAppIsCrack = 515,

        /// <summary>
        /// 安装应用
        /// </summary>
        CallBackType_InstallApp = 516,

        /// <summary>
        /// 安装应用 -- 解压IPA中
        /// </summary>
        CallBackType_DecodeIpa = 517,

        /// <summary>
        /// 安装应用 -- 上传中
        /// </summary>
        CallBackType_InstallApp_Upload = 518,

        /// <summary>
        /// 安装应用 -- 推送升级中
        /// </summary>
        CallBackType_InstallApp_Insall = 519,

        /// <summary>
        /// 安装应用 -- 导入应用数据
        /// </summary>
        CallBackType_InstallApp_RecoverDoc = 520,

        /// <summary>
        /// 卸载应用
        /// </summary>
        CallBackType_UninstallApp = 521,

        /// <summary>
        /// 导入应用数据
        /// </summary>
        CallBackType_ImportAppDoc = 522,

        /// <summary>
        /// 写入一个应用安装上报plist
        /// </summary>
        CallBackType_WriteAppInstallAplist = 523,

        /// <summary>
        /// SDK主动上传文件开始
        /// </summary>
        CallBackType_UploadAppFile = 524,

        /// <summary>
        /// SDK主动上传文件进度 - 返回Progress
        /// </summary>
        CallBackType_UploadAppFile_Progress = 525,

        /// <summary>
        /// 使用手机存储上的ipa临时文件安装应用
        /// </summary>
        CallBackType_InstallApp_ByDeviceFile = 526,

        /// <summary>
        /// 获取灰图标列表
        /// </summary>
        CallBackType_GetGreyIconList = 527,


        /// <summary>
        /// 备份App - 备份ipa
        /// </summary>
        CallBackType_BackupApp_BackupIpa = 768,

        /// <summary>
        /// 备份App - 提取文稿数据
        /// </summary>
        CallBackType_BackupApp_ExportIpa = 769,

        /// <summary>
        /// 备份App - 备份文稿数据
        /// </summary>
        CallBackType_BackupApp_BackupDoc = 770,

        /// <summary>
        /// 备份App - 文稿数据导入到ipa
        /// </summary>
        CallBackType_BackupApp_ImportDocToIpa = 771,

        /// <summary>
        /// 备份App，包含ipa与doc
        /// </summary>
        CallBackType_BackupApp = 772,

        /// <summary>
        /// 备份App，只备份doc
        /// </summary>
        CallBackType_BackupAppDoc = 773,


        /// <summary>
        /// 信任设备
        /// </summary>
        CallBackType_Device_Trust = 1024,

        /// <summary>
        /// 获取设备基本信息,有限信息
        /// </summary>
        CallBackType_GetDeviceInfo = 1025,

        /// <summary>
        /// 获取设备基本信息，更多信息
        /// </summary>
        CallBackType_GetDeviceDetailInfo = 1026,

        /// <summary>
        /// 主动修改设备名称
        /// </summary>
        CallBackType_SetDeviceName = 1027,

        /// <summary>
        /// 获取手机存储空间大小
        /// </summary>
        CallBackType_GetDeviceCapacity = 1028,

        /// <summary>
        /// 获取设备基本信息，基础版，只有数据
        /// </summary>
        CallBackType_GetDeviceBaseInfo = 1029,

        /// <summary>
        /// 安装描述文件
        /// </summary>
        CallBackType_InstallMobileConfig = 1030,

        /// <summary>
        /// 手机激活状态
        /// </summary>
        CallBackType_DeviceActivate = 1031,
        


        /// <summary>
        /// 获取设备个性化签名
        /// </summary>
        CallBackType_DevicePersonalSign = 1280,

        /// <summary>
        /// 安装个性化签名APP
        /// </summary>
        CallBackType_InstallPersonalSignAPP = 1281,


        /// <summary>
        /// 获取系统文件列表
        /// </summary>
        CallBackType_EnumSysDirFile = 1536,

        /// <summary>
        /// 创建目录
        /// </summary>
        CallBackType_MakeSysDir = 1537,

        /// <summary>
        /// 导入文件
        /// </summary>
        CallBackType_ImportSysDirFile = 1538,

        /// <summary>
        /// 导出文件
        /// </summary>
        CallBackType_ExportSysDirFile = 1539,

        /// <summary>
        /// 删除文件
        /// </summary>
        CallBackType_DeleteSysDirFile = 1540,

        /// <summary>
        /// 重命名文件
        /// </summary>
        CallBackType_RenameSysDirFile = 1541,

        /// <summary>
        /// 获取相册库
        /// </summary>
        CallBackType_GetAlbumData = 1792,

        /// <summary>
        /// 获取相册缩略图
        /// </summary>
        CallbackType_GetAlbumThumbnail = 1793,

        /// <summary>
        /// 获取相片基本信息 - 使用ios自身导入的图片
        /// </summary>
        CallBackType_GetImportPhotoInfo = 1794,
        
        /// <summary>
        /// 获取相片基本信息 - 使用AppDocument目录导入的图片
        /// </summary>
        CallBackType_GetAppImportPhotoInfo = 1795,

        /// <summary>
        /// 获取图片的预览图
        /// </summary>
        CallBackType_GetPhotoIcon = 1796,

        /// <summary>
        /// 获取照片的预览图 - 来自DCIM/100Media-XX目录
        /// </summary>
        CallBackType_GetImportPhotoIcon = 1797,

        /// <summary>
        /// 导出相片
        /// </summary>
        CallBackType_ExportPhoto = 1798,

        /// <summary>
        /// 导入相片
        /// </summary>
        CallBackType_ImportPhoto = 1799,

        /// <summary>
        /// App导入相片 - 转换jpeg到heic(同xy)
        /// </summary>
        CallBackType_AppImportPhoto = 1800,

        /// <summary>
        /// 导入摄像相片
        /// </summary>
        CallBackType_ImportCameraPhoto = 1801,

        /// <summary>
        /// 删除相片
        /// </summary>
        CallBackType_DelPhoto = 1802,

        /// <summary>
        /// 删除摄像相片
        /// </summary>
        CallBackType_DelCameraPhoto = 1803,

        /// <summary>
        /// 强制更改相册名称
        /// </summary>
        CallBackType_RenameAlbum = 1804,


        /// <summary>
        /// 获取Post数据库
        /// </summary>
        CallBackType_PostData = 2048,

        /// <summary>
        /// 获取AndroidPost数据库
        /// </summary>
        CallBackType_AndroidPostData = 2049,


        /// <summary>
        /// 获取铃声列表
        /// </summary>
        CallBackType_GetRing = 2304,

        /// <summary>
        /// 导出铃声
        /// </summary>
        CallBackType_ExportRing = 2305,

        /// <summary>
        /// 导入铃声
        /// </summary>
        CallBackType_ImportRing = 2306,

        /// <summary>
        /// 删除铃声
        /// </summary>
        CallBackType_DelRing = 2307,


        /// <summary>
        /// 获取设备广告标识
        /// </summary>
        CallBackType_GetDeviceIdfa = 2560,

        /// <summary>
        /// SDK图片下载错误
        /// </summary>
        CallBackType_RPC_ERROR = 2561,

        /// <summary>
        /// SDK验证状态
        /// </summary>
        CallBackType_Auth = 2562,

        /// <summary>
        /// SDK锁
        /// </summary>
        CallBackType_SYNC_Mutex = 2563,



        /// <summary>
        /// 获取设备媒体资料
        /// </summary>
        CallBackType_GetMedia = 2816,

        /// <summary>
        /// 导出歌曲
        /// </summary>
        CallBackType_ExportMusic = 2817,

        /// <summary>
        /// 导入歌曲
        /// </summary>
        CallBackType_ImportMusic = 2818,

        /// <summary>
        /// 删除歌曲
        /// </summary>
        CallBackType_DelMusic = 2819,

        /// <summary>
        /// 导出视频
        /// </summary>
        CallBackType_ExportVedio = 2820,

        /// <summary>
        /// 导入视频
        /// </summary>
        CallBackType_ImportVedio = 2821,

        /// <summary>
        /// 删除视频
        /// </summary>
        CallBackType_DelVedio = 2822,

        /// <summary>
        /// 获取联系人
        /// </summary>
        CallbackType_GetContact = 2823,

        /// <summary>
        /// 备份联系人
        /// </summary>
        CallbackType_BackupContact = 2824,

        /// <summary>
        /// 恢复联系人
        /// </summary>
        CallbackType_RecoverContact = 2825,

        /// <summary>
        /// 获取短信库
        /// </summary>
        CallbackType_GetMsg = 2826,

        /// <summary>
        /// 备份短信库
        /// </summary>
        CallbackType_BackupMsg = 2827,

        /// <summary>
        /// 导入短信库
        /// </summary>
        CallbackType_ImportMsg = 2828,

        /// <summary>
        /// 获取电子书籍
        /// </summary>
        CallbackType_GetBook = 2829,

        /// <summary>
        /// 导出电子书籍
        /// </summary>
        CallbackType_ExportBook = 2830,

        /// <summary>
        /// 导入电子书籍
        /// </summary>
        CallbackType_ImportBook = 2831,

        /// <summary>
        /// 删除电子书籍
        /// </summary>
        CallbackType_DeleteBook = 2832,
    }
}
