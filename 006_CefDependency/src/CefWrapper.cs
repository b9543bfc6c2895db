/*
 * Process-wide wrapper kept in a static field: InitInstance creates and stores it, and GetInstance
 * returns the stored one, which is null before any InitInstance. It keeps registered URL action
 * handlers and a static rule JSON string, and Dispose writes two log entries. The nested
 * SchemeResourceWrapper writes received byte chunks into a destination stream, then flushes and
 * closes it on completion.
 */
namespace CefDependency
{
    using System;
    using System.Windows.Forms;
    using System.IO;
    using System.Collections.Generic;

    using UiResource;
    using log4net;
    using DrareLio;
    using Newtonsoft.Json;
    using System.Web;
    using Tools;

    public class CefWrapper : IDisposable
    {
        private static CefWrapper _instance;
        private List<Func<Uri, ActionResult>> _actionHandlerList = new List<Func<Uri, ActionResult>>();
        private String mUrlRoot;

        public static CefWrapper InitInstance(String websiteRoot)
        {
            // Each call replaces the stored instance; GetInstance returns whichever was created
            // last.
            _instance = new CefWrapper(websiteRoot);
            return _instance;
        }

        public static CefWrapper GetInstance()
        {
            return (_instance);
        }

        public void RegisterActionHandler(Func<Uri, ActionResult> actionHandler)
        {
            // Handlers are kept in registration order, and the same handler may be added more than
            // once.
            _actionHandlerList.Add(actionHandler);
        }

        private static string _ruleJson = String.Empty;
        public void SetCacheRule(String ruleJson)
        {
            // Stored as given, without parsing, in a static field shared by every instance.
            _ruleJson = ruleJson;
        }

        private bool mInit = false;


        protected void OnDragDrop(DragDropEventArgs e)
        {

        }

        public void Dispose()
        {
            Logger.Logger.GetLogger(this).Info("Cef wrapper call dispose");

            Logger.Logger.GetLogger(this).Info("Cef Wrapper Dipose finish");
        }

        /// <summary>
        /// Initialize the Cef wrapper.
        /// </summary>
        private CefWrapper(String websiteRoot)
        {
        }

        /// <summary>
        /// OnDataReadCallback2 writes each chunk whole and returns true. onComplete2 must come
        /// after the last chunk, since it closes the stream.
        /// </summary>
        class SchemeResourceWrapper
        {
            Stream mCacheFileWriteStream;
            String mUrl;

            public SchemeResourceWrapper(String url, Stream destStream)
            {
                mCacheFileWriteStream = destStream;
                mUrl = url;
            }

            public void onComplete2()
            {
                this.mCacheFileWriteStream.Flush();
                this.mCacheFileWriteStream.Close();
                MessageBox.Show(String.Format("off line cache complete {0}", this.mUrl));
            }

            public bool OnDataReadCallback2(byte[] data)
            {
                this.mCacheFileWriteStream.Write(data, 0, data.Length);
                return (true);
            }
        }

        /// <summary>
        /// Carries a method name and URL, which are read-only after construction.
        /// </summary>
        public class DragDropEventArgs : EventArgs
        {
            public string Method { get; private set; }
            public string Url { get; private set; }

            public DragDropEventArgs(string method, string url)
            {
                this.Method = method;
                this.Url = url;
            }
        }
    }
}
