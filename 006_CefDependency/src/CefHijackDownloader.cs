/*
 * Offers a resource download method that ignores its arguments and returns null.
 */
using DrareLio;

namespace CefDependency
{
    public class CefHijackDownloader
    {
        public ResourceCache download(string urlMd5, string dynamicUrl, string staticUrl, string etag, string path)
        {
            return null;
        }
    }
}
