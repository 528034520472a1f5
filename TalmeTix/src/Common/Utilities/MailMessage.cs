/*
 * Holds one mail message: its format, body, subject, sender and recipient list, which
 * Smtp.SendEmail copies into a System.Net.Mail message. It defaults to plain text with empty
 * strings, and recipients are added through AddEmailTo.
 */
using System;
using System.Collections;

namespace TalmeTix.Common.Utilities
{
	/// <summary>
	/// A mail message for Smtp.SendEmail.
	/// </summary>
	public class MailMessage
	{
		private MessageType emailMessageType = MessageType.Text;
		private string emailMessage = "";
		private string emailSubject = "";
		private string emailFrom = "";
		private ArrayList emailTo = new ArrayList();

		public MessageType EmailMessageType
		{
			get{return emailMessageType;}
			set{emailMessageType=value;}
		}
		public string EmailMessage
		{
			get{return emailMessage;}
			set{emailMessage=value;}
		}
		public string EmailSubject
		{
			get{return emailSubject;}
			set{emailSubject=value;}
		}
		public string EmailFrom
		{
			get{return emailFrom;}
			set{emailFrom=value;}
		}
		/// <summary>
		/// The recipients' addresses, each once.
		/// </summary>
		public ArrayList EmailTo
		{
			get{return emailTo;}
		}

		public MailMessage()
		{
		}

		public void AddEmailTo(string address)
		{
			// ArrayList.Contains compares with string equality, so addresses that differ only in
			// case are both added.
			if (!emailTo.Contains(address))
				emailTo.Add(address);
		}
	}
}
