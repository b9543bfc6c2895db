/*
 * Entry object the browser host creates. The constructor warms up logging and the UI resource
 * manager on two threads, and Initialize hooks the browser's icon callback into InnerCommon and
 * builds the main view. The view lives in static fields, so every instance in the process shares
 * it. Page script reaches the view through the stub text from GetJavascriptExtensionText or
 * through ReflectionInvoke, which finds a view method by name and converts JSON arguments to its
 * parameter types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using VELRINIX;

using CefDependency;
using UiResource;
using ClientUtils;
using Newtonsoft.Json;
using System.Threading;

using Newtonsoft.Json.Linq;


using Logger;

using Tools;
using System.Text;

using UserLogin;

using log4net.Config;

namespace VELRINIX
{
    public class FunctionLibrary
    {
        private static VELRINIX.View.VelrinixMainView velrinixMainView;
        private static string m_CacheRule = string.Empty;
        private static IBrowserContext browserWindow = null;
        private static bool initialized = false;
        private List<Func<System.Uri, ActionResult>> _linkRedirectFuncs;
        public static string CacheRule
        {
            get { return m_CacheRule; }
            set { m_CacheRule = value; }
        }

        public FunctionLibrary()
        {
            _linkRedirectFuncs = new List<Func<System.Uri, ActionResult>>();
            // Neither thread is joined, so the constructor returns before logging or UI resources
            // are ready.
            Thread thread1 = new Thread(InitLog4)
            {
                Priority = ThreadPriority.Highest
            };
            thread1.Start();
            Thread thread2 = new Thread((_) =>
            {
                UiResource.UiResourceManager.GetInstance();
            })
            {
                Priority = ThreadPriority.Highest,
            };
            thread2.Start();
        }

        public static VELRINIX.View.VelrinixMainView VelrinixMainView
        {
            get { return velrinixMainView; }
        }

        public static bool Initialized
        {
            get { return initialized; }
        }

        public void Initialize(string args, IBrowserContext browserWindow)
        {
            FunctionLibrary.browserWindow = browserWindow;

            // This must precede InnerCommon.Init, which only starts the icon export when a handler
            // is already attached. Each call with a non-null browser adds another subscription.
            if (FunctionLibrary.browserWindow != null)
            {
                InnerCommon.OnResourceInitialized += FunctionLibrary.browserWindow.SetWindowResource;
            }
            InnerCommon.Init(AppDomain.CurrentDomain.BaseDirectory);
            // Only the first call builds the view and parses args; later calls reuse it.
            if (velrinixMainView == null)
            {
                DratenixMain fzsmain = new DratenixMain(Resolve(args), browserWindow);
                velrinixMainView = fzsmain.mVelrinixMainView;
            }
          
            initialized = true;
        }

        public void OnWindowClose()
        {
            if (velrinixMainView != null)
            {
                velrinixMainView.OnWindowClose();
            }
        }

        /// <summary>
        /// Emits a JavaScript object literal named className with one forwarding function per
        /// public instance method of VelrinixMainView, inherited ones and property accessors
        /// included. For Add(int a, int b) it writes Add : function (a,b) { ... return
        /// VELRINIX['Add'](a,b); }, so the page must already hold a VELRINIX object with the real
        /// functions. Overloads repeat a key.
        /// </summary>
        public static string GetJavascriptExtensionText(string className)
        {

            var propertyStr = new StringBuilder();
            propertyStr.AppendFormat(@"{0} = {{", className);
            Type myType = typeof(VELRINIX.View.VelrinixMainView);
            MethodInfo[] methodInfos = myType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
            for (int i = 0; i < methodInfos.Length; i++)
            {
                MethodInfo item = methodInfos[i];
                var parameters = item.GetParameters();
                string[] ps = new string[parameters.Length];
                for (int j = 0; j < parameters.Length; j++)
                {
                    ps[j] = parameters[j].Name;
                }

                string pstr = string.Join(",", ps);

                propertyStr.AppendFormat("\n    {0} : function ({1}) {{", item.Name, pstr);
                propertyStr.AppendFormat("\n        console.log('typeof {0} ', typeof VELRINIX['{0}'])", item.Name);
                propertyStr.AppendFormat("\n        return VELRINIX['{0}']({1});", item.Name, pstr);//return VELRINIX['add'](a, b);
                propertyStr.Append("\n    },");
            }
            propertyStr.Append("\n}");
            return propertyStr.ToString();
        }



        [Obsolete("use IVelrinixWrapper::GetUiIndexFile")]
        public string GetUiIndexFile()
        {
            string res = InnerCommon.UiIndexFile;
            return res;
        }
        [Obsolete("use IVelrinixWrapper::Invoke")]
        public string ReflectionInvoke(string json)
        {
            string result = "";
            try
            {
                // Only the first array element is read; its Parameters value is turned back into
                // text and parsed again, so it must be an array or a string holding one.
                var jsonObject=(Newtonsoft.Json.Linq.JArray)JsonConvert.DeserializeObject(json);
                var temp = (Newtonsoft.Json.Linq.JObject)jsonObject[0];
                var funStr = temp["Function"].ToString();
                var parameters = temp["Parameters"].ToString();
                var parameterObject = (Newtonsoft.Json.Linq.JArray)JsonConvert.DeserializeObject(parameters);
                Type type = velrinixMainView.GetType();
                // The method is looked up by name alone; an unknown or overloaded name fails here
                // or at its next use, and the catch turns that into an empty result.
                MethodInfo m = type.GetMethod(funStr);
                List<object> oArray = new List<object>();
                if (parameterObject != null)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    // Arguments match parameters by position: fewer JSON items than parameters
                    // makes the indexer throw, extra items are ignored, and a null item is
                    // rejected.
                    for (int j = 0; j < ps.Length; j++)
                    {
                        var obj=parameterObject[j].ToObject(ps[j].ParameterType);
                        if (obj == null)
                        {
                            throw new Exception("exceed param lenth");
                        }
                        else
                        {
                            oArray.Add(obj);
                        }
                    }
                }
                
                var resultStr = m.Invoke(velrinixMainView, parameters == null ? null : oArray.ToArray());
                if (resultStr != null)
                {
                    result = resultStr.ToString();
                }
               
            }
            catch(Exception e)
            {
                // Every failure, including one thrown inside the invoked method, is logged with
                // the raw input and yields an empty string instead of an exception.
                Logger.Logger.GetLogger(this).Info(e.ToString() + " param: " + json);
            }
            return result;
        }

        /// <summary>
        /// Splits on spaces but rejoins tokens between quote marks, keeping the quotes; a token
        /// with an odd quote count opens or closes a group. Example: a "b c" d splits into a, "b,
        /// c", d; "b opens, c" closes, giving [a, "b c", d]. An open group also absorbs the last
        /// token. Empty input gives an empty array.
        /// </summary>
        public string[] Resolve(string str)
        {
            string[] _string = str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> list = new List<string>();

            string tempStr = "";

            for (int i = 0; i < _string.Length; i++)
            {
                // Splitting on the quote yields one more piece than there are quotes, so this
                // counts quotes: "b gives 2 pieces, count 1.
                int doubleCou = _string[i].Split(new string[] { "\"" }, StringSplitOptions.None).Length - 1;

                if (i == 0)
                {
                    if (doubleCou % 2 == 1)
                    {
                        tempStr += _string[i];
                    }
                    else
                    {
                        list.Add(_string[i]);
                    }
                }
                else if (i == _string.Length - 1)
                {
                    if (tempStr != "")
                    {
                        list.Add(tempStr + " " + _string[i]);
                        continue;
                    }
                    list.Add(_string[i]);
                }
                else
                {
                    if (doubleCou % 2 == 1)
                    {
                        if (tempStr == "")
                        {
                            tempStr += _string[i];
                        }
                        else
                        {
                            tempStr += " " + _string[i];
                            list.Add(tempStr);
                            tempStr = "";
                        }
                    }
                    else
                    {
                        if (tempStr == "")
                        {
                            list.Add(_string[i]);
                        }
                        else
                        {
                            tempStr += " " + _string[i];
                        }
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Its only work is one log call, made on its own thread so any logger setup that call
        /// triggers stays off the caller's thread.
        /// </summary>
        private void InitLog4(object e)
        {
            Logger.Logger.GetLogger(this).Info("Complete Initialize");
        }
    }
}
