using System;
using System.IO;
using CefSharp;

namespace CefDependency
{
    /// <summary>
    ///自定义地址请求的处理，可用于返回自定义的Html页面，类似WebAPi
    /// </summary>
    public class ActionSchemeHandler : ISchemeHandler
    {
        private readonly Func<Uri, ActionResult> getAction;

        /// <summary>
        ///Initializes a new instance of the <see cref="ActionSchemeHandler" /> class.
        /// </summary>
        public ActionSchemeHandler(Func<Uri, ActionResult> getAction)
        {
            this.getAction = getAction;
        }

        /// <summary>
        ///Processes the request.
        /// </summary>
        /// <param name="url">The url.</param>
        /// <param name="mimeType">Type of the MIME.</param>
        /// <param name="stream">The stream.</param>
        /// <returns>System.Boolean.</returns>
        public bool ProcessRequest(string url, ref string mimeType, ref Stream stream)
        {
            // A relative or malformed url throws UriFormatException here, before the delegate is
            // called.
            var uri = new Uri(url);

            // The delegate alone decides the response. Returning null means this handler does not
            // serve the address.
            var actionResult = getAction(uri);

            if (actionResult != null)
            {
                mimeType = actionResult.MimeType;
                stream = actionResult.Stream;
                return true;
            }
            // On false, mimeType and stream are left exactly as the caller passed them.
            return false;
        }
    }
}
