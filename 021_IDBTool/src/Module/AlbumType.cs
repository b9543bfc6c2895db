namespace IDBTool.Module
{
    /// <summary>
    /// 相册类型
    /// </summary>
    public enum AlbumType
    {
        /// <summary>
        /// 未知确定类型
        /// </summary>
        EUnknownAlbum = -1,

        /// <summary>
        /// 默认类型
        /// </summary>
        EDefaultAlbum = 0,

        /// <summary>
        /// 新建类型
        /// </summary>
        ENewAlbum = 1,

        /// <summary>
        /// 普通类型
        /// </summary>
        ENormalAlbum = 2,

        /// <summary>
        /// 视频类型
        /// </summary>
        EVideoAlbum = 3,

        /// <summary>
        /// 屏幕快照类型
        /// </summary>
        ESCREENALBUM = 4,

        /// <summary>
        /// 全景类型
        /// </summary>
        EPANORAMAALBUM = 5,

        /// <summary>
        /// 相机胶卷
        /// </summary>
        ECameraAlbum = 6,

        /// <summary>
        /// 图片流
        /// </summary>
        EPhotoStream = 7
    }
}
