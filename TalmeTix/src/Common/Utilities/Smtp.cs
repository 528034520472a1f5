/*
 * Sends a MailMessage by copying it into a System.Net.Mail.MailMessage and passing it to an
 * SmtpClient. The host, optional port and optional credentials come from this object's fields.
 */
using System;
using System.Net;

namespace TalmeTix.Common.Utilities
{
	/// <summary>
	/// Sends a MailMessage through an SMTP server.
	/// </summary>
	public class Smtp
	{
		private string smtpServer = "";
		private string smtpUser = null;
		private string smtpPassword = null;

		/// <summary>
		/// The server's host name, optionally followed by ":port" (25 when left out).
		/// </summary>
		public string SmtpServer
		{
			get{return smtpServer;}
			set{smtpServer=value;}
		}
		public string SmtpUser
		{
			get{return smtpUser;}
			set{smtpUser=value;}
		}
		public string SmtpPassword
		{
			get{return smtpPassword;}
			set{smtpPassword=value;}
		}

		public Smtp()
		{
		}

		public void SendEmail(MailMessage message)
		{
			string host = smtpServer;
			int port = 25;
			// For "smtphost:587" the host is "smtphost" and the port is 587. A colon at index 0 is
			// not treated as a separator, and a non-numeric suffix makes int.Parse throw.
			int colon = host.LastIndexOf(':');
			if (colon > 0)
			{
				port = int.Parse(host.Substring(colon + 1));
				host = host.Substring(0, colon);
			}

			System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();
			// MailAddress throws when EmailFrom is empty, which is its default value.
			mail.From = new System.Net.Mail.MailAddress(message.EmailFrom);
			foreach (string address in message.EmailTo)
				mail.To.Add(address);
			mail.Subject = message.EmailSubject;
			mail.Body = message.EmailMessage;
			mail.IsBodyHtml = (message.EmailMessageType == MessageType.Html);

			System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient(host, port);
			// Credentials are sent only when a user is set; the password may still be null.
			if (smtpUser != null)
				client.Credentials = new NetworkCredential(smtpUser, smtpPassword);
			client.Send(mail);
		}
	}
}
