// Stand-in for CefSharp (the Chromium browser the outer shell hosts; not rebuilt here): only the
// interfaces 006_CefDependency implements or calls. The shell implements IRequestResponse for each
// request and asks the registered ISchemeHandler for the pages of its own schemes.
using System.Collections.Generic;
using System.IO;

namespace CefSharp
{
    /// <summary>Answers the requests of one URL scheme: true with the MIME type and stream to send.</summary>
    public interface ISchemeHandler
    {
        bool ProcessRequest(string url, ref string mimeType, ref Stream stream);
    }

    public interface IRequest
    {
        string Url { get; }
    }

    /// <summary>A request about to load, which the handler may redirect or answer itself.</summary>
    public interface IRequestResponse
    {
        IRequest Request { get; }

        void Redirect(string url);

        void RespondWith(Stream stream, string mimeType);

        void RespondWithString(MemoryStream stream, string mimeType, string statusText, int statusCode, Dictionary<string, string> responseHeaders);
    }
}
