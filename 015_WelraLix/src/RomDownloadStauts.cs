namespace WelraLix
{
   /// <summary>
   /// States of one firmware download; values count from zero in declaration order.
   /// </summary>
   public  enum RomDownloadStauts
    {
       Downloading,    //正在下载
       DownloadSuccess, //已下载
       DownloadFail,   //下载失败
       WaitingDownload,//等待下载
    }
}
