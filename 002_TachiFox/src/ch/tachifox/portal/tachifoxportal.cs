using System;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace TachiFox.ch.tachifox.portal
{

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "https://tachifox.portal.example/", IsNullable = false)]
	public class SecuredWebServiceHeader : System.Web.Services.Protocols.SoapHeader
	{

		private string usernameField;

		private string passwordField;

		private string installationNbrField;

		private string emailField;

		private string authenticatedTokenField;

		/// <remarks/>
		public string Username
		{
			get
			{
				return this.usernameField;
			}
			set
			{
				this.usernameField = value;
			}
		}

		/// <remarks/>
		public string Password
		{
			get
			{
				return this.passwordField;
			}
			set
			{
				this.passwordField = value;
			}
		}

		/// <remarks/>
		public string InstallationNbr
		{
			get
			{
				return this.installationNbrField;
			}
			set
			{
				this.installationNbrField = value;
			}
		}

		/// <remarks/>
		public string Email
		{
			get
			{
				return this.emailField;
			}
			set
			{
				this.emailField = value;
			}
		}

		/// <remarks/>
		public string AuthenticatedToken
		{
			get
			{
				return this.authenticatedTokenField;
			}
			set
			{
				this.authenticatedTokenField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name = "TachiFoxPortalSoap", Namespace = "https://tachifox.portal.example/")]
	public class TachiFoxPortal : System.Web.Services.Protocols.SoapHttpClientProtocol
	{

		private SecuredWebServiceHeader securedWebServiceHeaderValueField;

		private System.Threading.SendOrPostCallback GetCommStateOperationCompleted;

		private System.Threading.SendOrPostCallback GetInstallationNextCommDateOperationCompleted;

		private System.Threading.SendOrPostCallback GetInstallationExpireDateOperationCompleted;

		private System.Threading.SendOrPostCallback SetInstallationNbrOperationCompleted;

		private System.Threading.SendOrPostCallback GetIniResponseOperationCompleted;

		private System.Threading.SendOrPostCallback UpdateIniOperationCompleted;

		private System.Threading.SendOrPostCallback CreateXmlContentOperationCompleted;

		private System.Threading.SendOrPostCallback GetIniSignOperationCompleted;

		private System.Threading.SendOrPostCallback AuthenticateInstClientOperationCompleted;

		private bool useDefaultCredentialsSetExplicitly;

		/// <remarks/>
		public TachiFoxPortal()
		{
			this.Url = global::TachiFox.Properties.Settings.Default.TachiFox_ch_tachifox_portal_TachiFoxPortal;
			if ((this.IsLocalFileSystemWebService(this.Url) == true))
			{
				this.UseDefaultCredentials = true;
				this.useDefaultCredentialsSetExplicitly = false;
			}
			else
			{
				this.useDefaultCredentialsSetExplicitly = true;
			}
		}

		/// <remarks/>
		public SecuredWebServiceHeader SecuredWebServiceHeaderValue
		{
			get
			{
				return this.securedWebServiceHeaderValueField;
			}
			set
			{
				this.securedWebServiceHeaderValueField = value;
			}
		}

		/// <remarks/>
		public new string Url
		{
			get
			{
				return base.Url;
			}
			set
			{
				if ((((this.IsLocalFileSystemWebService(base.Url) == true)
							&& (this.useDefaultCredentialsSetExplicitly == false))
							&& (this.IsLocalFileSystemWebService(value) == false)))
				{
					base.UseDefaultCredentials = false;
				}
				base.Url = value;
			}
		}

		/// <remarks/>
		public new bool UseDefaultCredentials
		{
			get
			{
				return base.UseDefaultCredentials;
			}
			set
			{
				base.UseDefaultCredentials = value;
				this.useDefaultCredentialsSetExplicitly = true;
			}
		}

		/// <remarks/>
		public event GetCommStateCompletedEventHandler GetCommStateCompleted;

		/// <remarks/>
		public event GetInstallationNextCommDateCompletedEventHandler GetInstallationNextCommDateCompleted;

		/// <remarks/>
		public event GetInstallationExpireDateCompletedEventHandler GetInstallationExpireDateCompleted;

		/// <remarks/>
		public event SetInstallationNbrCompletedEventHandler SetInstallationNbrCompleted;

		/// <remarks/>
		public event GetIniResponseCompletedEventHandler GetIniResponseCompleted;

		/// <remarks/>
		public event UpdateIniCompletedEventHandler UpdateIniCompleted;

		/// <remarks/>
		public event CreateXmlContentCompletedEventHandler CreateXmlContentCompleted;

		/// <remarks/>
		public event GetIniSignCompletedEventHandler GetIniSignCompleted;

		/// <remarks/>
		public event AuthenticateInstClientCompletedEventHandler AuthenticateInstClientCompleted;

		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://tachifox.portal.example/GetCommState", RequestNamespace = "https://tachifox.portal.example/", ResponseNamespace = "https://tachifox.portal.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int GetCommState()
		{
			object[] results = this.Invoke("GetCommState", new object[0]);
			return ((int)(results[0]));
		}

		/// <remarks/>
		public void GetCommStateAsync()
		{
			this.GetCommStateAsync(null);
		}

		/// <remarks/>
		public void GetCommStateAsync(object userState)
		{
			if ((this.GetCommStateOperationCompleted == null))
			{
				this.GetCommStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCommStateOperationCompleted);
			}
			this.InvokeAsync("GetCommState", new object[0], this.GetCommStateOperationCompleted, userState);
		}

		private void OnGetCommStateOperationCompleted(object arg)
		{
			if ((this.GetCommStateCompleted != null))
			{
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetCommStateCompleted(this, new GetCommStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://tachifox.portal.example/GetInstallationNextCommDate", RequestNamespace = "https://tachifox.portal.example/", ResponseNamespace = "https://tachifox.portal.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string GetInstallationNextCommDate()
		{
			object[] results = this.Invoke("GetInstallationNextCommDate", new object[0]);
			return ((string)(results[0]));
		}

		/// <remarks/>
		public void GetInstallationNextCommDateAsync()
		{
			this.GetInstallationNextCommDateAsync(null);
		}

		/// <remarks/>
		public void GetInstallationNextCommDateAsync(object userState)
		{
			if ((this.GetInstallationNextCommDateOperationCompleted == null))
			{
				this.GetInstallationNextCommDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInstallationNextCommDateOperationCompleted);
			}
			this.InvokeAsync("GetInstallationNextCommDate", new object[0], this.GetInstallationNextCommDateOperationCompleted, userState);
		}

		private void OnGetInstallationNextCommDateOperationCompleted(object arg)
		{
			if ((this.GetInstallationNextCommDateCompleted != null))
			{
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetInstallationNextCommDateCompleted(this, new GetInstallationNextCommDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://tachifox.portal.example/GetInstallationExpireDate", RequestNamespace = "https://tachifox.portal.example/", ResponseNamespace = "https://tachifox.portal.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string GetInstallationExpireDate()
		{
			object[] results = this.Invoke("GetInstallationExpireDate", new object[0]);
			return ((string)(results[0]));
		}

		/// <remarks/>
		public void GetInstallationExpireDateAsync()
		{
			this.GetInstallationExpireDateAsync(null);
		}

		/// <remarks/>
		public void GetInstallationExpireDateAsync(object userState)
		{
			if ((this.GetInstallationExpireDateOperationCompleted == null))
			{
				this.GetInstallationExpireDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInstallationExpireDateOperationCompleted);
			}
			this.InvokeAsync("GetInstallationExpireDate", new object[0], this.GetInstallationExpireDateOperationCompleted, userState);
		}

		private void OnGetInstallationExpireDateOperationCompleted(object arg)
		{
			if ((this.GetInstallationExpireDateCompleted != null))
			{
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetInstallationExpireDateCompleted(this, new GetInstallationExpireDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://tachifox.portal.example/SetInstallationNbr", RequestNamespace = "https://tachifox.portal.example/", ResponseNamespace = "https://tachifox.portal.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void SetInstallationNbr(string instNumber)
		{
			this.Invoke("SetInstallationNbr", new object[] {
					instNumber});
		}

		/// <remarks/>
		public void SetInstallationNbrAsync(string instNumber)
		{
			this.SetInstallationNbrAsync(instNumber, null);
		}

		/// <remarks/>
		public void SetInstallationNbrAsync(string instNumber, object userState)
		{
			if ((this.SetInstallationNbrOperationCompleted == null))
			{
				this.SetInstallationNbrOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetInstallationNbrOperationCompleted);
			}
			this.InvokeAsync("SetInstallationNbr", new object[] {
					instNumber}, this.SetInstallationNbrOperationCompleted, userState);
		}

		private void OnSetInstallationNbrOperationCompleted(object arg)
		{
			if ((this.SetInstallationNbrCompleted != null))
			{
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.SetInstallationNbrCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("SecuredWebServiceHeaderValue")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://tachifox.portal.example/GetIniResponse", RequestNamespace = "https://tachifox.portal.example/", ResponseNamespace = "https://tachifox.portal.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string[] GetIniResponse(string[] requestParam)
		{
			object[] results = this.Invoke("GetIniResponse", new object[] {
					requestParam});
			return ((string[])(results[0]));
		}

		/// <remarks/>
		public void GetIniResponseAsync(string[] requestParam)
		{
			this.GetIniResponseAsync(requestParam, null);
		}

		/// <remarks/>
		public void GetIniResponseAsync(string[] requestParam, object userState)
		{
			if ((this.GetIniResponseOperationCompleted == null))
			{
				this.GetIniResponseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIniResponseOperationCompleted);
			}
			this.InvokeAsync("GetIniResponse", new object[] {
					requestParam}, this.GetIniResponseOperationCompleted, userState);
		}

		private void OnGetIniResponseOperationCompleted(object arg)
		{
			if ((this.GetIniResponseCompleted != null))
			{
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetIniResponseCompleted(this, new GetIniResponseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("SecuredWebServiceHeaderValue")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://tachifox.portal.example/UpdateIni", RequestNamespace = "https://tachifox.portal.example/", ResponseNamespace = "https://tachifox.portal.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
		public byte[] UpdateIni([System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] iniBytes, string requestParam)
		{
			object[] results = this.Invoke("UpdateIni", new object[] {
					iniBytes,
					requestParam});
			return ((byte[])(results[0]));
		}

		/// <remarks/>
		public void UpdateIniAsync(byte[] iniBytes, string requestParam)
		{
			this.UpdateIniAsync(iniBytes, requestParam, null);
		}

		/// <remarks/>
		public void UpdateIniAsync(byte[] iniBytes, string requestParam, object userState)
		{
			if ((this.UpdateIniOperationCompleted == null))
			{
				this.UpdateIniOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateIniOperationCompleted);
			}
			this.InvokeAsync("UpdateIni", new object[] {
					iniBytes,
					requestParam}, this.UpdateIniOperationCompleted, userState);
		}

		private void OnUpdateIniOperationCompleted(object arg)
		{
			if ((this.UpdateIniCompleted != null))
			{
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.UpdateIniCompleted(this, new UpdateIniCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://tachifox.portal.example/CreateXmlContent", RequestNamespace = "https://tachifox.portal.example/", ResponseNamespace = "https://tachifox.portal.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
		public byte[] CreateXmlContent(string ident, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] iniBytes, string requestParam)
		{
			object[] results = this.Invoke("CreateXmlContent", new object[] {
					ident,
					iniBytes,
					requestParam});
			return ((byte[])(results[0]));
		}

		/// <remarks/>
		public void CreateXmlContentAsync(string ident, byte[] iniBytes, string requestParam)
		{
			this.CreateXmlContentAsync(ident, iniBytes, requestParam, null);
		}

		/// <remarks/>
		public void CreateXmlContentAsync(string ident, byte[] iniBytes, string requestParam, object userState)
		{
			if ((this.CreateXmlContentOperationCompleted == null))
			{
				this.CreateXmlContentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateXmlContentOperationCompleted);
			}
			this.InvokeAsync("CreateXmlContent", new object[] {
					ident,
					iniBytes,
					requestParam}, this.CreateXmlContentOperationCompleted, userState);
		}

		private void OnCreateXmlContentOperationCompleted(object arg)
		{
			if ((this.CreateXmlContentCompleted != null))
			{
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.CreateXmlContentCompleted(this, new CreateXmlContentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("SecuredWebServiceHeaderValue")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://tachifox.portal.example/GetIniSign", RequestNamespace = "https://tachifox.portal.example/", ResponseNamespace = "https://tachifox.portal.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
		public byte[] GetIniSign(string ident, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] iniBytes, string requestParam)
		{
			object[] results = this.Invoke("GetIniSign", new object[] {
					ident,
					iniBytes,
					requestParam});
			return ((byte[])(results[0]));
		}

		/// <remarks/>
		public void GetIniSignAsync(string ident, byte[] iniBytes, string requestParam)
		{
			this.GetIniSignAsync(ident, iniBytes, requestParam, null);
		}

		/// <remarks/>
		public void GetIniSignAsync(string ident, byte[] iniBytes, string requestParam, object userState)
		{
			if ((this.GetIniSignOperationCompleted == null))
			{
				this.GetIniSignOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIniSignOperationCompleted);
			}
			this.InvokeAsync("GetIniSign", new object[] {
					ident,
					iniBytes,
					requestParam}, this.GetIniSignOperationCompleted, userState);
		}

		private void OnGetIniSignOperationCompleted(object arg)
		{
			if ((this.GetIniSignCompleted != null))
			{
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetIniSignCompleted(this, new GetIniSignCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		[System.Web.Services.Protocols.SoapHeaderAttribute("SecuredWebServiceHeaderValue")]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://tachifox.portal.example/AuthenticateInstClient", RequestNamespace = "https://tachifox.portal.example/", ResponseNamespace = "https://tachifox.portal.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string AuthenticateInstClient()
		{
			object[] results = this.Invoke("AuthenticateInstClient", new object[0]);
			return ((string)(results[0]));
		}

		/// <remarks/>
		public void AuthenticateInstClientAsync()
		{
			this.AuthenticateInstClientAsync(null);
		}

		/// <remarks/>
		public void AuthenticateInstClientAsync(object userState)
		{
			if ((this.AuthenticateInstClientOperationCompleted == null))
			{
				this.AuthenticateInstClientOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthenticateInstClientOperationCompleted);
			}
			this.InvokeAsync("AuthenticateInstClient", new object[0], this.AuthenticateInstClientOperationCompleted, userState);
		}

		private void OnAuthenticateInstClientOperationCompleted(object arg)
		{
			if ((this.AuthenticateInstClientCompleted != null))
			{
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.AuthenticateInstClientCompleted(this, new AuthenticateInstClientCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		/// <remarks/>
		public new void CancelAsync(object userState)
		{
			base.CancelAsync(userState);
		}

		private bool IsLocalFileSystemWebService(string url)
		{
			if (((url == null)
						|| (url == string.Empty)))
			{
				return false;
			}
			System.Uri wsUri = new System.Uri(url);
			if (((wsUri.Port >= 1024)
						&& (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0)))
			{
				return true;
			}
			return false;
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	public delegate void GetCommStateCompletedEventHandler(object sender, GetCommStateCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class GetCommStateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{

		private object[] results;

		internal GetCommStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public int Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((int)(this.results[0]));
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	public delegate void GetInstallationNextCommDateCompletedEventHandler(object sender, GetInstallationNextCommDateCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class GetInstallationNextCommDateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{

		private object[] results;

		internal GetInstallationNextCommDateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public string Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((string)(this.results[0]));
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	public delegate void GetInstallationExpireDateCompletedEventHandler(object sender, GetInstallationExpireDateCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class GetInstallationExpireDateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{

		private object[] results;

		internal GetInstallationExpireDateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public string Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((string)(this.results[0]));
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	public delegate void SetInstallationNbrCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	public delegate void GetIniResponseCompletedEventHandler(object sender, GetIniResponseCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class GetIniResponseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{

		private object[] results;

		internal GetIniResponseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public string[] Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((string[])(this.results[0]));
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	public delegate void UpdateIniCompletedEventHandler(object sender, UpdateIniCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class UpdateIniCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{

		private object[] results;

		internal UpdateIniCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public byte[] Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((byte[])(this.results[0]));
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	public delegate void CreateXmlContentCompletedEventHandler(object sender, CreateXmlContentCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class CreateXmlContentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{

		private object[] results;

		internal CreateXmlContentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public byte[] Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((byte[])(this.results[0]));
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	public delegate void GetIniSignCompletedEventHandler(object sender, GetIniSignCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class GetIniSignCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{

		private object[] results;

		internal GetIniSignCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
		public byte[] Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((byte[])(this.results[0]));
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	public delegate void AuthenticateInstClientCompletedEventHandler(object sender, AuthenticateInstClientCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class AuthenticateInstClientCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{

		private object[] results;

		internal AuthenticateInstClientCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState)
		{
			this.results = results;
		}

		/// <remarks/>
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
