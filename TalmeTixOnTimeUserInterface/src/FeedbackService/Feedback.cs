/*
 * Sends user feedback to a SOAP web service and returns the service's boolean reply. The
 * constructor takes the endpoint from the application setting it names and uses a built-in address
 * when that key is absent. SendFeedback blocks until the reply arrives, and a Begin/End pair sends
 * the same request without blocking. The base SoapHttpClientProtocol serializes the six arguments
 * in order as a wrapped literal document message.
 */
#pragma warning disable 1591 // generated file

namespace TalmeTix.OnTime.UserInterface.FeedbackService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FeedbackSoap", Namespace="http://talmetix.example/webservices/")]
    public class Feedback : System.Web.Services.Protocols.SoapHttpClientProtocol {
		
		/// <remarks/>
		public Feedback() {
			// The setting is read once, at construction, so changing the configured address does
			// not affect an instance that already exists.
			string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["OnTime.FeedbackService.Feedback"];
			// Only a missing key, which reads as null, selects the built-in address; any value
			// that is present is taken as the Url.
			if ((urlSetting != null)) {
				this.Url = urlSetting+"";
			}
			else {
				this.Url = "http://www.talmetix.example/webservices/feedback.asmx";
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talmetix.example/webservices/SendFeedback", RequestNamespace="http://talmetix.example/webservices/", ResponseNamespace="http://talmetix.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool SendFeedback(string productKey, int feedbackType, string companyName, string contactName, string contactEmail, string comments) {
			// feedbackType travels as a plain int, and the values are serialized by position, so
			// this order must follow the parameter list.
			object[] results = this.Invoke("SendFeedback", new object[] {
																			productKey,
																			feedbackType,
																			companyName,
																			contactName,
																			contactEmail,
																			comments});
			// The service's answer is unboxed from the first result slot.
			return ((bool)(results[0]));
		}
		
		/// <remarks/>
		public System.IAsyncResult BeginSendFeedback(string productKey, int feedbackType, string companyName, string contactName, string contactEmail, string comments, System.AsyncCallback callback, object asyncState) {
			// Pair this with EndSendFeedback, which returns the reply or rethrows any fault from
			// the request.
			return this.BeginInvoke("SendFeedback", new object[] {
																	 productKey,
																	 feedbackType,
																	 companyName,
																	 contactName,
																	 contactEmail,
																	 comments}, callback, asyncState);
		}
		
		/// <remarks/>
		public bool EndSendFeedback(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((bool)(results[0]));
		}
	}
}
#pragma warning restore 1591
