namespace CefDependency
{
    using log4net;
    using DrareLio;
    using Tools;
    using Newtonsoft.Json;
    using System.Windows.Forms;
    using System.Web;
    using Security;


    /// <summary>
    /// Manage custom lifespan of the browser window.
    /// </summary>
    public class CustomLifeSpanHandler
    {
    }
}
