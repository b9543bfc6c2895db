namespace IDBTool.Module
{
    /// <summary>
    /// The underlying type is long, so casting from a native 64-bit value keeps the full range.
    /// Values are sparse, and any number not listed does not map to a named member.
    /// </summary>
    public enum PhotoType : long
    {
        EUnknown_Photo = -1,//未知类型

        EPhoto_Stream = 0,//图片流

        ETake_Photo = 3,//拍摄照片

        EPhoto_Import = 256, //导入照片

        EPhoto_IOS4  =257, //ios4 图片 
    }
}
