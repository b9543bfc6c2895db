using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace AssistantDataProvider.WorkOrderWebService
{
    /// <summary>
    /// Client proxy of the SOAP service WorkOrderWebService; no operation of it is called. Url is
    /// set by the caller.
    /// </summary>
    [WebServiceBinding(Name = "WorkOrderWebServiceSoapBinding", Namespace = "http://tempuri.org/")]
    [DesignerCategory("code")]
    public class WorkOrderWebService : SoapHttpClientProtocol
    {
    }
}
