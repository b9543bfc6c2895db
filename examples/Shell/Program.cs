using System;
using System.Configuration;
using System.Windows.Forms;
using ClientUtils;
using VELRINIX;

namespace Shell
{
    /// <summary>
    /// The page's browser as the plug-in sees it: every call it makes is printed.
    /// </summary>
    class ConsoleBrowserContext : IBrowserContext
    {
        public void ExecuteJavaScript(string jsCode)
        {
            Console.WriteLine("js: " + jsCode);
        }

        public void SetWindowResource(WindowResourceType resourceType, string iconPath, string displayName)
        {
            Console.WriteLine("resource: " + resourceType + " " + iconPath + " " + displayName);
        }
    }

    /// <summary>
    /// What the browser shell does with the plug-in: creates FunctionLibrary, initialises it with the
    /// command line and the browser, then passes the page's calls to ReflectionInvoke, one JSON call
    /// a line on standard input ([{"Function":"Name","Parameters":"[...]"}]), printing each result.
    /// The end of input closes the window.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            // The XY app API the client asks for app downloads (app setting xyApiUrl).
            Tools.XYApi.XYZSWebApi.ApiUrl = ConfigurationManager.AppSettings["xyApiUrl"];

            // The browser's window, the owner of the plug-in's file dialogs.
            Form window = new Form();
            ClientSetting.MainForm = window;
            ClientSetting.MaximumForm = window;

            FunctionLibrary library = new FunctionLibrary();
            library.Initialize(string.Join(" ", args), new ConsoleBrowserContext());
            Console.WriteLine("index: " + library.GetUiIndexFile());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    Console.WriteLine("result: " + library.ReflectionInvoke(line));
                }
            }
            library.OnWindowClose();
            Environment.Exit(0);
        }
    }
}
