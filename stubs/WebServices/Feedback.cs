// Stands in for the vendor's feedback service, the SendFeedback operation of feedback.asmx:
// keeps each feedback it gets as a file in DIR/feedback.
namespace WebServicesStandIn
{
	using System;
	using System.IO;
	using System.Xml.Linq;

	public class Feedback
	{
		/// <summary>
		/// Saves the call with all its fields as DIR/feedback/NNNN.xml; answers false when the
		/// comments are empty, true otherwise.
		/// </summary>
		public static XElement SendFeedback(XElement call, string data)
		{
			string folder = Directory.CreateDirectory(Path.Combine(data, "feedback")).FullName;
			call.SetAttributeValue("received", DateTime.Now.ToString("s"));
			call.Save(Path.Combine(folder, (Directory.GetFiles(folder).Length + 1).ToString("D4") + ".xml"));
			bool accepted = ((string)call.Element(Program.Ns + "comments") ?? "").Trim() != "";
			return new XElement(Program.Ns + "SendFeedbackResponse", new XElement(Program.Ns + "SendFeedbackResult", accepted));
		}
	}
}
