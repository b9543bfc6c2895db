/*
 * Declares two delegate shapes for SDK calls: each takes a request byte buffer with its length, an
 * output StringBuilder with its size, and a DevCallbackMsgDelegate that receives the result.
 */
using System.Text;
using IDBTool.API;

namespace IDBTool.Module.Base
{
    /// <summary>
    /// SDK通用接口--函数定义
    /// </summary>
    /// <param name="szIn">[in]网络请求数据</param>
    /// <param name="nInLen">[in]请求数据的长度</param>
    /// <param name="szOut">[out]返回网络数据(理论该值为空，数据由回调方式返回)</param>
    /// <param name="nOutLen">[in]网络数据缓冲大小(理论该值为0)</param>
    /// <param name="pFun">回调函数</param>
    /// <returns></returns>
    internal delegate int XYSdkApiDelegate(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen,
                                           XYSdkApi.DevCallbackMsgDelegate pFun);

    /// <summary>
    /// Same parameters as XYSdkApiDelegate, plus a second DevCallbackMsgDelegate for progress,
    /// passed after the result callback.
    /// </summary>
    internal delegate int XYSdkApiDelegate2(byte[] szIn, int nInLen, StringBuilder szOut, int nOutLen,
                                            XYSdkApi.DevCallbackMsgDelegate pFun,
                                            XYSdkApi.DevCallbackMsgDelegate progressCallback);
}
