using IDBTool;
using Logger;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace IDBTool.API
{
    /// <summary>
    /// SDK的调用方法
    /// </summary>
    class XYSdkApi
    {
        /// <summary>
        /// SDK错误码对内部名的映射
        /// </summary>
        private static Dictionary<XYSdkErrCode, string> sXYSdkErrCodeDic;

        /// <summary>
        /// 获取联系人
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetContactData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 备份联系人
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_BackupContactData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 恢复联系人
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_RecoverContactData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 获取设备媒体资料
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetMediaData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 导出歌曲
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_ExportMusicData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun, DevCallbackMsgDelegate progressCallback);

        /// <summary>
        /// 导入歌曲
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_ImportMusicData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun, DevCallbackMsgDelegate progressCallback);

        /// <summary>
        /// 删除歌曲
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_DelMusicData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 导出视频
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_ExportVedioData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun, DevCallbackMsgDelegate progressCallback);

        /// <summary>
        /// 导入视频
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_ImportVedioData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun, DevCallbackMsgDelegate progressCallback);

        /// <summary>
        /// 删除视频
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_DelVedioData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 获取相册库
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetAlbumData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 获取照片的缩略图
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetPhotoIconData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 导出相片
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_ExportPhotoData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 导入照片
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_ImportPhotoData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// App导入相片，以App身份方式
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_ImportPhotoByApp(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 删除相片
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_DelPhotoData(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);
        
        /// <summary>
        /// 获取相册缩略图
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetAlbumThumbnail(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 相册改名字
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_RenameAlbum(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 获取指定目录文件
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetDirList(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 创建目录
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_MakeDir(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 删除文件或文件夹
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_DeleteFile(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 重命名文件或者文件夹
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_RenameFile(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 导入文件
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_ImportFile(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 导出文件
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_ExportFile(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 初始化SDK
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InitXYSDK(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// SDK验证
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_Auth(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 获取应用列表
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetAppList(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 安装应用
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_InstallApp(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 主动读取ipa包并复制到ipad里
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_UploadAppFile(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 使用临时文件安装应用
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_InstallAppByDeviceFile(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 卸载应用
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_UninstallApp(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 反注册SDK
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnInitXYSDK(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 获取App的Icon，返回一个保存在文件中的图片
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetAppIcon(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// Same parameter layout as the other calls: input bytes and their length, an output buffer
        /// and its capacity, and a callback.
        /// </summary>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetAppSize(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 向手机中写入一个安装上报Plist
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_WriteAppInstallPostPlist(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 获取手机存储空间大小
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetDeviceCapacity(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 同步接口，获取手机存储空间大小，调用完SDK_FileIsExist即可
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetDeviceCapacityBySync(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 获取手机基本信息
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetDeviceBaseInfo(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 获取指定的设备信息
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetDeviceInfo(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);
        
        /// <summary>
        /// 获取所有设备信息
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetDeviceDetailInfo(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 同步接口，文件是否存在，建议只用在获取存储空间的回调中
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SDK_FileIsExist(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// 同步接口，读文件,调用SDK_ReadFileSync_GetContent才能得到文件内容
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_ReadFileSync(byte[] szIn, int nInLen);
        
        /// <summary>
        /// 同步接口，向文件中写内容,调用SDK_ReadFileSync才能到制定文件
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_WriteFileSync(byte[] szIn, int nInLen);
        
        /// <summary>
        /// 获取手机Idfa的值
        /// </summary>
        /// <param name="szIn"></param>
        /// <param name="nInLen"></param>
        /// <param name="szOut"></param>
        /// <param name="nOutLen"></param>
        /// <param name="pFun"></param>
        /// <returns></returns>
        [DllImport("XYSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDK_GetDeviceIdfa(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen, DevCallbackMsgDelegate pFun);

        /// <summary>
        /// Signature the SDK uses to call back into managed code: a pointer to the payload, its
        /// length in bytes, and an int. The Cdecl convention matches the imports above. The
        /// delegate instance passed to the SDK must stay referenced for as long as the SDK may call
        /// it. If it is collected, the native side is left holding a dangling function pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DevCallbackMsgDelegate(IntPtr szIn, int nLength, int n);

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static XYSdkApi()
        {
            //初始化所有SDK错误码与对应的中文错误信息
            sXYSdkErrCodeDic = new Dictionary<XYSdkErrCode, string>();
            // Build the code-to-text table once, by reflection over XYSdkErrCode. Adding a member,
            // with or without a Description, needs no change here.
            Type enumType = typeof(XYSdkErrCode);
            // Enum.GetValues returns one entry per member, including members that share a value.
            // It returns them in order of the underlying value.
            foreach (var item in Enum.GetValues(enumType))
            {
                // For a value held by several members, GetName returns one of their names.
                string name = Enum.GetName(enumType, item);
                // GetField(name) takes the field named by GetName. For members that share a value,
                // this is the same field each time, so the text comes from that member's
                // Description only.
                var description = Attribute.GetCustomAttribute(enumType.GetField(name), typeof(DescriptionAttribute), false) as DescriptionAttribute;
                // Members without a DescriptionAttribute fall back to their identifier. Every
                // defined value therefore maps to some string, and ConvertErrCodeToString never
                // returns null for a defined member.
                if (description != null)
                {
                    // Guard each Add separately so a single collision does not stop the rest of
                    // the table from being built.
                    try
                    {
                        // Dictionary.Add throws on a duplicate key. If two members share one
                        // numeric value, Enum.GetValues yields that value twice, and the second
                        // Add fails. Only the first entry is kept for that code.
                        sXYSdkErrCodeDic.Add((XYSdkErrCode)item, description.Description);
                    }
                    catch (Exception e)
                    {
                        // The catch is per entry. One failed Add is logged and skipped, and the
                        // loop goes on filling the table. An exception that escaped the static
                        // constructor would make the type unusable for every later call.
                        Logger.Logger.GetLogger("XYSdkErrCode").Error("动态添加错误信息异常1", e);
                    }
                }
                else
                {
                    // Same per-entry guard as the Description branch.
                    try
                    {
                        // The member name is used as the message when no Description is present.
                        sXYSdkErrCodeDic.Add((XYSdkErrCode)item, name);
                    }
                    catch (Exception e)
                    {
                        // Same per-entry guard as above: a duplicate value is logged, and the
                        // first mapping stays in place.
                        Logger.Logger.GetLogger("XYSdkErrCode").Error("动态添加错误信息异常2", e);
                    }
                }
            }
        }

        /// <summary>
        /// 根据int类型的错误码获取对应的中文错误信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string ConvertErrCodeToString(int code)
        {
            // Stays null only if neither branch assigns it. Both branches do, so the method always
            // returns a non-null string.
            string resultStr = null;
            // Both parse and lookup failures end in the catch below. No exception leaves this
            // method for any int input.
            try
            {
                // Enum.Parse on a numeric string succeeds even when no member has that value, so
                // an undefined code gets past this call. The dictionary lookup in the overload
                // below then throws KeyNotFoundException, and the catch turns that into the
                // unknown-code message. Either failure ends in the same fallback.
                resultStr = ConvertErrCodeToString((XYSdkErrCode)Enum.Parse(typeof(XYSdkErrCode), code.ToString()));
            }
            catch (Exception)
            {
                // Keep the raw code in the text so an unmapped SDK return value can still be
                // identified from logs or the UI. For example, an undefined 9999 gives
                // "未知：未定义的返回值,code =9999".
                resultStr = "未知：未定义的返回值,code =" + code;
            }

            // Either the mapped text for a defined code or the unknown-code message.
            return resultStr;
        }

        /// <summary>
        /// 根据XYSdkErrCode获取对应的中文错误信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string ConvertErrCodeToString(XYSdkErrCode code)
        {
            // This indexer throws KeyNotFoundException for a value that is not in the table, such
            // as a cast integer with no member. Only the int overload catches that, so callers
            // passing an enum value directly must pass a defined member.
            return sXYSdkErrCodeDic[code];
        }
    }
}
