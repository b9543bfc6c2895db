using System;
using System.ComponentModel;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace SampOutWebService
{
    /// <summary>
    /// Client proxy of the SOAP service SampOutWebService (document/literal, wrapped). Every
    /// operation takes one string, in0, and answers one string, out: the caller's encrypted,
    /// base64-encoded JSON text. Url is set by the caller.
    /// </summary>
    [WebServiceBinding(Name = "SampOutWebServiceSoapBinding", Namespace = SampOutWebService.Namespace)]
    [DesignerCategory("code")]
    public class SampOutWebService : SoapHttpClientProtocol
    {
        public const string Namespace = "http://tempuri.org/";
        private SendOrPostCallback appTransferOperationCompleted;
        private SendOrPostCallback repUnkownModelOperationCompleted;
        private SendOrPostCallback putFlowGiveDataOperationCompleted;

        public event appTransferCompletedEventHandler appTransferCompleted;
        public event repUnkownModelCompletedEventHandler repUnkownModelCompleted;
        public event putFlowGiveDataCompletedEventHandler putFlowGiveDataCompleted;

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string getWorkOrderId([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("getWorkOrderId", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string createWorkOrder([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("createWorkOrder", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string attemperWorkOrder([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("attemperWorkOrder", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string createClubMember([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("createClubMember", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string submitWorkOrder([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("submitWorkOrder", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string submitWorkOrderV21118([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("submitWorkOrderV21118", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string updateAppDownloadTime([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("updateAppDownloadTime", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string dealAppSetupResult([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("dealAppSetupResult", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string getMmzsData([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("getMmzsData", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string putMmzsResult([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("putMmzsResult", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string putFlowGiveData([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("putFlowGiveData", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string putFlowGiveClickData([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("putFlowGiveClickData", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string getMobileModel([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("getMobileModel", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string getPackageList([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("getPackageList", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string getMobileSynData([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("getMobileSynData", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string appTransfer([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("appTransfer", new object[] { in0 });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("out", IsNullable = true)]
        public string repUnkownModel([XmlElement(IsNullable = true)] string in0)
        {
            object[] results = this.Invoke("repUnkownModel", new object[] { in0 });
            return ((string)(results[0]));
        }

        public void appTransferAsync(string in0)
        {
            if ((this.appTransferOperationCompleted == null))
            {
                this.appTransferOperationCompleted = new SendOrPostCallback(this.OnappTransferOperationCompleted);
            }
            this.InvokeAsync("appTransfer", new object[] { in0 }, this.appTransferOperationCompleted, null);
        }

        private void OnappTransferOperationCompleted(object arg)
        {
            if ((this.appTransferCompleted != null))
            {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.appTransferCompleted(this, new appTransferCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public void repUnkownModelAsync(string in0)
        {
            if ((this.repUnkownModelOperationCompleted == null))
            {
                this.repUnkownModelOperationCompleted = new SendOrPostCallback(this.OnrepUnkownModelOperationCompleted);
            }
            this.InvokeAsync("repUnkownModel", new object[] { in0 }, this.repUnkownModelOperationCompleted, null);
        }

        private void OnrepUnkownModelOperationCompleted(object arg)
        {
            if ((this.repUnkownModelCompleted != null))
            {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.repUnkownModelCompleted(this, new repUnkownModelCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public void putFlowGiveDataAsync(string in0)
        {
            if ((this.putFlowGiveDataOperationCompleted == null))
            {
                this.putFlowGiveDataOperationCompleted = new SendOrPostCallback(this.OnputFlowGiveDataOperationCompleted);
            }
            this.InvokeAsync("putFlowGiveData", new object[] { in0 }, this.putFlowGiveDataOperationCompleted, null);
        }

        private void OnputFlowGiveDataOperationCompleted(object arg)
        {
            if ((this.putFlowGiveDataCompleted != null))
            {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.putFlowGiveDataCompleted(this, new putFlowGiveDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }

    public delegate void appTransferCompletedEventHandler(object sender, appTransferCompletedEventArgs e);

    public class appTransferCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal appTransferCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void repUnkownModelCompletedEventHandler(object sender, repUnkownModelCompletedEventArgs e);

    public class repUnkownModelCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal repUnkownModelCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void putFlowGiveDataCompletedEventHandler(object sender, putFlowGiveDataCompletedEventArgs e);

    public class putFlowGiveDataCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal putFlowGiveDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
