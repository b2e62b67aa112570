using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;


/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="TTSServicesSoap", Namespace="http://tempuri.org/")]
public partial class TTSServices : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    private System.Threading.SendOrPostCallback DownloadSpeechStreamOperationCompleted;
    
    /// <remarks/>
    public TTSServices() {
        string urlSetting = System.Configuration.ConfigurationManager.AppSettings["TTSServicesUrl"];
        if ((urlSetting != null)) {
            this.Url = urlSetting;
        }
    }
    
    /// <remarks/>
    public event DownloadSpeechStreamCompletedEventHandler DownloadSpeechStreamCompleted;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DownloadSpeechStream", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public byte[] DownloadSpeechStream(string AppCode, string Text) {
        object[] results = this.Invoke("DownloadSpeechStream", new object[] {
                    AppCode,
                    Text});
        return ((byte[])(results[0]));
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public void DownloadSpeechStreamAsync(string AppCode, string Text) {
        this.DownloadSpeechStreamAsync(AppCode, Text, null);
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public void DownloadSpeechStreamAsync(string AppCode, string Text, object userState) {
        if ((this.DownloadSpeechStreamOperationCompleted == null)) {
            this.DownloadSpeechStreamOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDownloadSpeechStreamOperationCompleted);
        }
        this.InvokeAsync("DownloadSpeechStream", new object[] {
                    AppCode,
                    Text}, this.DownloadSpeechStreamOperationCompleted, userState);
    }
    
    private void OnDownloadSpeechStreamOperationCompleted(object arg) {
        if ((this.DownloadSpeechStreamCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.DownloadSpeechStreamCompleted(this, new DownloadSpeechStreamCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
public delegate void DownloadSpeechStreamCompletedEventHandler(object sender, DownloadSpeechStreamCompletedEventArgs e);

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
public partial class DownloadSpeechStreamCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal DownloadSpeechStreamCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public byte[] Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((byte[])(this.results[0]));
        }
    }
}
