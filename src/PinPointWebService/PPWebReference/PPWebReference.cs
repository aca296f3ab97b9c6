namespace PinPointWebService.PPWebReference {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Credential))]
    [System.Web.Services.WebServiceBindingAttribute(Name="JobMessagingSoapBinding", Namespace="http://www.pinpointmds.com/")]
    public partial class JobMessaging : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback SendTextMessageOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendDataMessageOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDataMessagesOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public JobMessaging() {
            this.Url = global::PinPointWebService.Properties.Settings.Default.PinPointWebService_PPWebReference_JobMessaging;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event SendTextMessageCompletedEventHandler SendTextMessageCompleted;
        
        /// <remarks/>
        public event SendDataMessageCompletedEventHandler SendDataMessageCompleted;
        
        /// <remarks/>
        public event GetDataMessagesCompletedEventHandler GetDataMessagesCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.pinpointmds.com/SendTextMessage", RequestNamespace="http://www.pinpointmds.com/", ResponseNamespace="http://www.pinpointmds.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SendTextMessageResponse SendTextMessage([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] SendTextMessageRequest request) {
            object[] results = this.Invoke("SendTextMessage", new object[] {
                        request});
            return ((SendTextMessageResponse)(results[0]));
        }
        
        /// <remarks/>
        public void SendTextMessageAsync(SendTextMessageRequest request, object userState) {
            if ((this.SendTextMessageOperationCompleted == null)) {
                this.SendTextMessageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendTextMessageOperationCompleted);
            }
            this.InvokeAsync("SendTextMessage", new object[] {
                        request}, this.SendTextMessageOperationCompleted, userState);
        }
        
        private void OnSendTextMessageOperationCompleted(object arg) {
            if ((this.SendTextMessageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendTextMessageCompleted(this, new SendTextMessageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.pinpointmds.com/SendDataMessage", RequestNamespace="http://www.pinpointmds.com/", ResponseNamespace="http://www.pinpointmds.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SendDataMessageResponse SendDataMessage([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] SendDataMessageRequest request) {
            object[] results = this.Invoke("SendDataMessage", new object[] {
                        request});
            return ((SendDataMessageResponse)(results[0]));
        }
        
        /// <remarks/>
        public void SendDataMessageAsync(SendDataMessageRequest request, object userState) {
            if ((this.SendDataMessageOperationCompleted == null)) {
                this.SendDataMessageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendDataMessageOperationCompleted);
            }
            this.InvokeAsync("SendDataMessage", new object[] {
                        request}, this.SendDataMessageOperationCompleted, userState);
        }
        
        private void OnSendDataMessageOperationCompleted(object arg) {
            if ((this.SendDataMessageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendDataMessageCompleted(this, new SendDataMessageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.pinpointmds.com/GetDataMessages", RequestNamespace="http://www.pinpointmds.com/", ResponseNamespace="http://www.pinpointmds.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GetDataMessagesResponse GetDataMessages([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] GetDataMessagesRequest request) {
            object[] results = this.Invoke("GetDataMessages", new object[] {
                        request});
            return ((GetDataMessagesResponse)(results[0]));
        }
        
        /// <remarks/>
        public void GetDataMessagesAsync(GetDataMessagesRequest request, object userState) {
            if ((this.GetDataMessagesOperationCompleted == null)) {
                this.GetDataMessagesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDataMessagesOperationCompleted);
            }
            this.InvokeAsync("GetDataMessages", new object[] {
                        request}, this.GetDataMessagesOperationCompleted, userState);
        }
        
        private void OnGetDataMessagesOperationCompleted(object arg) {
            if ((this.GetDataMessagesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDataMessagesCompleted(this, new GetDataMessagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pinpointmds.com/")]
    public partial class SendTextMessageRequest {
        
        /// <remarks/>
        public Credential Credentials;
        
        /// <remarks/>
        public string RequestId;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public MessageTransferClass[] SendMessages;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pinpointmds.com/")]
    public partial class MessageTransferClass {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Body", DataType="base64Binary")]
        public byte[] Body;
        
        /// <remarks/>
        public short Expires;
        
        /// <remarks/>
        public System.DateTime CreationTime;
        
        /// <remarks/>
        public string MessageCode;
        
        /// <remarks/>
        public string VehicleCode;
        
        /// <remarks/>
        public string Status;
        
        /// <remarks/>
        public string TransferType;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pinpointmds.com/")]
    public partial class Credential {
        
        /// <remarks/>
        public string UserName;
        
        /// <remarks/>
        public string Password;
        
        /// <remarks/>
        public string Identity;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.pinpointmds.com/")]
    [System.Xml.Serialization.XmlRootAttribute("SendTextMessageResponse", Namespace="http://www.pinpointmds.com/", IsNullable=false)]
    public partial class SendTextMessageResponse {
        
        /// <remarks/>
        public string RequestId;
        
        /// <remarks/>
        public string ResultCode;
        
        /// <remarks/>
        public string ErrorMessage;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public bool[] Result;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pinpointmds.com/")]
    public partial class SendDataMessageRequest {
        
        /// <remarks/>
        public Credential Credentials;
        
        /// <remarks/>
        public string RequestId;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public MessageTransferClass[] SendMessages;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.pinpointmds.com/")]
    [System.Xml.Serialization.XmlRootAttribute("SendDataMessageResponse", Namespace="http://www.pinpointmds.com/", IsNullable=false)]
    public partial class SendDataMessageResponse {
        
        /// <remarks/>
        public string RequestId;
        
        /// <remarks/>
        public string ResultCode;
        
        /// <remarks/>
        public string ErrorMessage;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public bool[] Result;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.pinpointmds.com/")]
    public partial class GetDataMessagesRequest {
        
        /// <remarks/>
        public Credential Credentials;
        
        /// <remarks/>
        public string RequestId;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.pinpointmds.com/")]
    [System.Xml.Serialization.XmlRootAttribute("GetDataMessagesResponse", Namespace="http://www.pinpointmds.com/", IsNullable=false)]
    public partial class GetDataMessagesResponse {
        
        /// <remarks/>
        public string RequestId;
        
        /// <remarks/>
        public string ResultCode;
        
        /// <remarks/>
        public string ErrorMessage;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public MessageTransferClass[] ReceivedMessages;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void SendTextMessageCompletedEventHandler(object sender, SendTextMessageCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SendTextMessageCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SendTextMessageCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public SendTextMessageResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SendTextMessageResponse)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void SendDataMessageCompletedEventHandler(object sender, SendDataMessageCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SendDataMessageCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SendDataMessageCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public SendDataMessageResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SendDataMessageResponse)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetDataMessagesCompletedEventHandler(object sender, GetDataMessagesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetDataMessagesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetDataMessagesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public GetDataMessagesResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetDataMessagesResponse)(this.results[0]));
            }
        }
    }
}
