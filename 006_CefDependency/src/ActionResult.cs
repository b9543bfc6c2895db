/*
 * Wraps a response as a MIME type plus content stream, and splits an action URL into an action
 * name and query parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;

namespace CefDependency
{
    /// <summary>
    ///执行自定义额外操作
    /// </summary>
    public class ActionResult
    {
        /// <summary>
        ///获取页面的LoadUrl(action://mytest?id=100
        /// http://action.test/mytest?id=100
        /// action
        /// mytest
        /// ?id=100
        /// 提供一个静态方法处理对应的操作名称和参数
        /// </summary>
        private static readonly Regex ActionNameRegex = new Regex("(action)://([^/&^?]*)");

        private readonly string _mimeType;
        private readonly Stream _stream;

        public ActionResult(string mimeType, Stream stream)
        {
            this._mimeType = mimeType;
            this._stream = stream;
        }

        /// <summary>
        ///Gets the mime type.
        /// </summary>
        /// <value>The mime type.</value>
        public string MimeType
        {
            get { return _mimeType; }
        }

        /// <summary>
        ///Gets the stream.
        /// </summary>
        /// <value>The stream.</value>
        public Stream Stream
        {
            get { return _stream; }
        }

        public static bool getActionName(Uri uri, out string actionName, out IDictionary<string, string> parameters)
        {
            actionName = null;
            parameters = null;
            var match = ActionNameRegex.Match(uri.OriginalString);
            if (match.Success)
            {
                actionName = match.Groups[2].Value;
                // The parameters come from the parsed Uri's query, not from the regex, so the
                // example gives {id: "100"}; a key repeated in the query gets its values joined by
                // commas.
                var qs = HttpUtility.ParseQueryString(uri.Query);
                if (qs != null)
                {
                    parameters = new Dictionary<string, string>();
                    // A bare token with no "=" has no key and is left out.
                    for (var i = 0; i < qs.Count; i++)
                    {
                        if (qs.GetKey(i) != null)
                        {
                            parameters[qs.GetKey(i)] = qs.Get(i);
                        }
                    }
                }
                return true;
            }

            return false;
        }
    }
}
