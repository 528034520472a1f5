/*
 * Calls a SOAP web service that returns update information for a product. AppUpdater sends a
 * product name, a starting version, a product key and a language id, and gets back an array of
 * ProductInfo records. The call can block through GetNewVersionInfo, or run in two steps through
 * BeginGetNewVersionInfo and EndGetNewVersionInfo. The base SoapHttpClientProtocol serializes the
 * arguments as a wrapped literal document request and fills the public fields of each ProductInfo
 * from the matching XML elements.
 */
#pragma warning disable 1591 // generated file

namespace TalmeTix.OnTime.UserInterface.AppUpdaterService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AppUpdaterSoap", Namespace="http://talmetix.example/webservices/")]
    public class AppUpdater : System.Web.Services.Protocols.SoapHttpClientProtocol {
		
		/// <remarks/>
		public AppUpdater() {
			// The endpoint is set only here and is not read from configuration; to use another
			// address, set Url on the instance before calling.
			this.Url = "http://www.talmetix.example/webservices/appupdater.asmx";
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talmetix.example/webservices/GetNewVersionInfo", RequestNamespace="http://talmetix.example/webservices/", ResponseNamespace="http://talmetix.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public ProductInfo[] GetNewVersionInfo(string productName, string fromVersion, string productKey, string languageId) {
			// Invoke finds this method's SOAP attribute by the given name and serializes the
			// values by position, so the array order must match the parameter list.
			object[] results = this.Invoke("GetNewVersionInfo", new object[] {
																				 productName,
																				 fromVersion,
																				 productKey,
																				 languageId});
			// The service's return value arrives as the first element of the result array and is
			// cast to the declared array type.
			return ((ProductInfo[])(results[0]));
		}
		
		/// <remarks/>
		public System.IAsyncResult BeginGetNewVersionInfo(string productName, string fromVersion, string productKey, string languageId, System.AsyncCallback callback, object asyncState) {
			// Starts the same request without blocking; pass the returned IAsyncResult to
			// EndGetNewVersionInfo to get the products or any SOAP fault.
			return this.BeginInvoke("GetNewVersionInfo", new object[] {
																	  productName,
																	  fromVersion,
																	  productKey,
																	  languageId}, callback, asyncState);
		}
		
		/// <remarks/>
		public ProductInfo[] EndGetNewVersionInfo(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((ProductInfo[])(results[0]));
		}
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://talmetix.example/webservices/")]
	public class ProductInfo {
		
		/// <remarks/>
		public string ProductName;
		
		/// <remarks/>
		public string ProductDescription;
		
		/// <remarks/>
		public string UpdateUrl;
		
		/// <remarks/>
		public bool QualifiesForFreeUpgrade;
		
		/// <remarks/>
		public string ReasonIfNotQualified;

		/// <remarks/>
		public bool IsRelated;
		
	}
}
#pragma warning restore 1591
