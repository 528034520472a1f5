/*
 * Builds and sends email notifications when a defect, feature or attachment is created, changed or
 * deleted. ProcessNotifications wraps the before and after objects in an EmailNotifications
 * instance and runs its SendNotificationMessage on a new thread, so the caller does not wait for
 * mail delivery. CreateNotificationMessage works out recipient addresses from the objects' user
 * ids, picks a resource template by event and mail format, fills its tokens through the
 * replacement helpers, and adds recipients according to NotificationSettings flags. Mail goes out
 * only when at least one recipient was added, and send errors are swallowed. The current
 * principal's identity name is parsed as a numeric user id in several places.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Resources;

using TalmeTix.Common.Data;
using TalmeTix.Common.Utilities;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// This class is a container class for Notifications sending 
	/// </summary>
	public class NotificationServices
	{
		/// <summary>
		/// The pair of objects decides the event: original null means creation, changed null means
		/// deletion, and both set means a change; an Attachment in original reports a removal and
		/// an Attachment in changed reports a new attachment.
		/// </summary>
		private class EmailNotifications
		{
			#region Private declarations.
			/// <summary>
			/// Set once in the constructor and read later on the worker thread started by
			/// ProcessNotifications.
			/// </summary>
			private object _original = null;
			private object _changed = null;
			#endregion

			#region Constructor(s).
			/// <summary>
			/// Default constructor
			/// </summary>
			public EmailNotifications(object original, object changed)
			{
				_original = original;
				_changed = changed;
			}
			#endregion

			/// <summary>
			/// Recipients are gathered in two passes: the plain slots from the original object,
			/// then the "Backup" slots from the changed object, which stay null when they repeat
			/// the original address. For example, a defect reassigned from user A to user B gives
			/// assignedTo = A and assignedToBackup = B, so both are told; if A stays assigned, the
			/// backup is null and A gets one copy.
			/// </summary>
			private MailMessage CreateNotificationMessage(object original, object changed)
			{
				System.Resources.ResourceManager resMgr = DataTools.GetResourceManager();
				NotificationSettings notificationSettings = (new NotificationSettingsHandler()).GetNotificationSettings();

				MailMessage message = new MailMessage();
				// The format's name is appended to every body resource key below, so each body
				// template needs one entry per format, while subject keys have no such suffix.
				message.EmailMessageType = notificationSettings.mailFormat;

				// The "Backup" slots are filled only from the changed object, and only when they
				// differ from the matching plain slot.
				string assignedTo = null;
				string assignedToBackup = null;
				string reportedBy = null;
				string reportedByBackup = null;
				string requestedBy = null;
				string requestedByBackup = null;

				Users users = new Users();
				User user;

				// Types are matched exactly with GetType(), so an instance of a subclass of Defect
				// or Feature would match none of these branches.
				if (original != null && original.GetType() == typeof(Defect))
				{
					user = users.GetByUserId(((Defect)original).AssignedToId);
					if (user != null)
						assignedTo = (user.Email == null || user.Email == "") ? null : user.Email;

					user = users.GetByUserId(((Defect)original).ReportedById);
					if (user != null)
						reportedBy = (user.Email == null || user.Email == "") ? null : user.Email;
				}
				else if (original != null && original.GetType() == typeof(Feature))
				{
					user = users.GetByUserId(((Feature)original).AssignedToId);
					if (user != null)
						assignedTo = (user.Email == null || user.Email == "") ? null : user.Email;

					user = users.GetByUserId(((Feature)original).RequestedById);
					if (user != null)
						requestedBy = (user.Email == null || user.Email == "") ? null : user.Email;
				}
				else if (original != null && original.GetType() == typeof(Attachment))
				{
					Attachment originalAttachment = (Attachment)original;
					// An attachment removal builds and returns its message right here, before the
					// changed-side lookups and the DoNotNotifyCauser filter run, so its backup
					// slots stay null and the causer is not removed from the recipients.
					switch (originalAttachment.SourceType)
					{
						case AttachmentSourceTypes.Defect:
							// The attachment's SourceId is used as the defect id; the defect is
							// then read for its assignee, reporter, name and id.
							Defect defect = (new Defects()).GetByDefectId(originalAttachment.SourceId);

							user = users.GetByUserId(defect.AssignedToId);
							if (user != null)
								assignedTo = (user.Email == null || user.Email == "") ? null : user.Email;

							user = users.GetByUserId(defect.ReportedById);
							if (user != null)
								reportedBy = (user.Email == null || user.Email == "") ? null : user.Email;


							// The body is filled in two passes: first the defect tokens, then
							// {ATTACHMENTNAME} from the removed attachment.
							message.EmailMessage = DefectMessageReplacements(resMgr.GetString("notifyDefectAttachmentRemoved" + message.EmailMessageType.ToString()), defect);
							message.EmailMessage = AttachmentMessageReplacements(message.EmailMessage, originalAttachment);
							message.EmailSubject = DefectMessageReplacements(resMgr.GetString("notifyDefectAttachmentRemovedSubject"), defect);

							// Attachment events are governed by the "Changed" flags; there are no
							// separate attachment settings.
							if (notificationSettings.DefectChangedNotifyAssignee)
							{
								if (assignedTo != null)
									message.AddEmailTo(assignedTo);

								if (assignedToBackup != null)
									message.AddEmailTo(assignedToBackup);
							}

							if (notificationSettings.DefectChangedNotifyReportedBy)
							{
								if (reportedBy != null)
									message.AddEmailTo(reportedBy);

								if (reportedByBackup != null)
									message.AddEmailTo(reportedByBackup);
							}

							return message;
						case AttachmentSourceTypes.Feature:
							Feature feature = (new Features()).GetByFeatureId(originalAttachment.SourceId);

							user = users.GetByUserId(feature.AssignedToId);
							if (user != null)
								assignedTo = (user.Email == null || user.Email == "") ? null : user.Email;

							user = users.GetByUserId(feature.RequestedById);
							if (user != null)
								requestedBy = (user.Email == null || user.Email == "") ? null : user.Email;

							message.EmailMessage = FeatureMessageReplacements(resMgr.GetString("notifyFeatureAttachmentRemoved" + message.EmailMessageType.ToString()), feature);
							message.EmailMessage = AttachmentMessageReplacements(message.EmailMessage, originalAttachment);
							message.EmailSubject = FeatureMessageReplacements(resMgr.GetString("notifyFeatureAttachmentRemovedSubject"), feature);

							if (notificationSettings.FeatureChangedNotifyAssignee)
							{
								if (assignedTo != null)
									message.AddEmailTo(assignedTo);

								if (assignedToBackup != null)
									message.AddEmailTo(assignedToBackup);
							}

							if (notificationSettings.FeatureChangedNotifyRequestedBy)
							{
								if (requestedBy != null)
									message.AddEmailTo(requestedBy);

								if (requestedByBackup != null)
									message.AddEmailTo(requestedByBackup);
							}

							return message;
					}
				}

				// Each backup address is compared with the plain slot filled above, so the same
				// person is not added twice for one role.
				if (changed != null && changed.GetType() == typeof(Defect))
				{
					user = users.GetByUserId(((Defect)changed).AssignedToId);
					if (user != null)
						assignedToBackup = (user.Email == null || user.Email == "" || user.Email == assignedTo) ? null : user.Email;

					user = users.GetByUserId(((Defect)changed).ReportedById);
					if (user != null)
						reportedByBackup = (user.Email == null || user.Email == "" || user.Email == reportedBy) ? null : user.Email;
				}
				else if (changed != null && changed.GetType() == typeof(Feature))
				{
					user = users.GetByUserId(((Feature)changed).AssignedToId);
					if (user != null)
						assignedToBackup = (user.Email == null || user.Email == "" || user.Email == assignedTo) ? null : user.Email;

					user = users.GetByUserId(((Feature)changed).RequestedById);
					if (user != null)
						requestedByBackup = (user.Email == null || user.Email == "" || user.Email == requestedBy) ? null : user.Email;
				}
				else if (changed != null && changed.GetType() == typeof(Attachment))
				{
					// A new attachment is reported from here and returns at once, again skipping
					// the DoNotNotifyCauser filter below.
					Attachment changedAttachment = (Attachment)changed;
					switch (changedAttachment.SourceType)
					{
						case AttachmentSourceTypes.Defect:
							Defect defect = (new Defects()).GetByDefectId(changedAttachment.SourceId);

							user = users.GetByUserId(defect.AssignedToId);
							if (user != null)
								assignedTo = (user.Email == null || user.Email == "") ? null : user.Email;

							user = users.GetByUserId(defect.ReportedById);
							if (user != null)
								reportedBy = (user.Email == null || user.Email == "") ? null : user.Email;

							message.EmailMessage = DefectMessageReplacements(resMgr.GetString("notifyDefectNewAttachment" + message.EmailMessageType.ToString()), defect);
							message.EmailMessage = AttachmentMessageReplacements(message.EmailMessage, changedAttachment);
							message.EmailSubject = DefectMessageReplacements(resMgr.GetString("notifyDefectNewAttachmentSubject"), defect);

							if (notificationSettings.DefectChangedNotifyAssignee)
							{
								if (assignedTo != null)
									message.AddEmailTo(assignedTo);

								if (assignedToBackup != null)
									message.AddEmailTo(assignedToBackup);
							}

							if (notificationSettings.DefectChangedNotifyReportedBy)
							{
								if (reportedBy != null)
									message.AddEmailTo(reportedBy);

								if (reportedByBackup != null)
									message.AddEmailTo(reportedByBackup);
							}

							return message;
						case AttachmentSourceTypes.Feature:
							Feature feature = (new Features()).GetByFeatureId(changedAttachment.SourceId);

							user = users.GetByUserId(feature.AssignedToId);
							if (user != null)
								assignedTo = (user.Email == null || user.Email == "") ? null : user.Email;

							user = users.GetByUserId(feature.RequestedById);
							if (user != null)
								requestedBy = (user.Email == null || user.Email == "") ? null : user.Email;

							message.EmailMessage = FeatureMessageReplacements(resMgr.GetString("notifyFeatureNewAttachment" + message.EmailMessageType.ToString()), feature);
							message.EmailMessage = AttachmentMessageReplacements(message.EmailMessage, changedAttachment);
							message.EmailSubject = FeatureMessageReplacements(resMgr.GetString("notifyFeatureNewAttachmentSubject"), feature);

							if (notificationSettings.FeatureChangedNotifyAssignee)
							{
								if (assignedTo != null)
									message.AddEmailTo(assignedTo);

								if (assignedToBackup != null)
									message.AddEmailTo(assignedToBackup);
							}

							if (notificationSettings.FeatureChangedNotifyRequestedBy)
							{
								if (requestedBy != null)
									message.AddEmailTo(requestedBy);

								if (requestedByBackup != null)
									message.AddEmailTo(requestedByBackup);
							}

							return message;
					}
				}

				// Clears every slot that holds the acting user's address; the acting user is
				// looked up by parsing Thread.CurrentPrincipal.Identity.Name as a user id, so a
				// non-numeric name throws int.Parse's FormatException here.
				if (notificationSettings.DoNotNotifyCauser)
				{
					string causerEmail = users.GetByUserId((int.Parse(Thread.CurrentPrincipal.Identity.Name))).Email;

					if (causerEmail == assignedTo)
						assignedTo = null;
					
					if (causerEmail == assignedToBackup)
						assignedToBackup = null;
					
					if (causerEmail == reportedBy)
						reportedBy = null;
					
					if (causerEmail == reportedByBackup)
						reportedByBackup = null;
					
					if (causerEmail == requestedBy)
						requestedBy = null;
					
					if (causerEmail == requestedByBackup)
						requestedByBackup = null;
				}

				// At least one of the two objects must be non-null: with both null this branch
				// calls changed.GetType() and throws.
				if (original == null)
				{
					if (changed.GetType() == typeof(Defect))
					{
						Defect defect = (Defect)changed;

						message.EmailMessage = DefectMessageReplacements(resMgr.GetString("notifyDefectCreated" + message.EmailMessageType.ToString()), defect);
						message.EmailSubject = DefectMessageReplacements(resMgr.GetString("notifyDefectCreatedSubject"), defect);

						if (notificationSettings.DefectCreatedNotifyAssignee)
						{
							if (assignedTo != null)
								message.AddEmailTo(assignedTo);

							if (assignedToBackup != null)
								message.AddEmailTo(assignedToBackup);
						}

						if (notificationSettings.DefectCreatedNotifyReportedBy)
						{
							if (reportedBy != null)
								message.AddEmailTo(reportedBy);

							if (reportedByBackup != null)
								message.AddEmailTo(reportedByBackup);
						}
					}
					else if (changed.GetType() == typeof(Feature))
					{
						Feature feature = (Feature)changed;

						message.EmailMessage = FeatureMessageReplacements(resMgr.GetString("notifyFeatureCreated" + message.EmailMessageType.ToString()), feature);
						message.EmailSubject = FeatureMessageReplacements(resMgr.GetString("notifyFeatureCreatedSubject"), feature);

						if (notificationSettings.FeatureCreatedNotifyAssignee)
						{
							if (assignedTo != null)
								message.AddEmailTo(assignedTo);

							if (assignedToBackup != null)
								message.AddEmailTo(assignedToBackup);
						}

						if (notificationSettings.FeatureCreatedNotifyRequestedBy)
						{
							if (requestedBy != null)
								message.AddEmailTo(requestedBy);

							if (requestedByBackup != null)
								message.AddEmailTo(requestedByBackup);
						}
					}
				}
				else if (changed == null)
				{
					// Deletion uses the original object for tokens and the "Deleted" flags; only
					// the plain slots can be set here because changed is null.
					if (original.GetType() == typeof(Defect))
					{
						Defect defect = (Defect)original;

						message.EmailMessage = DefectMessageReplacements(resMgr.GetString("notifyDefectDeleted" + message.EmailMessageType.ToString()), defect);
						message.EmailSubject = DefectMessageReplacements(resMgr.GetString("notifyDefectDeletedSubject"), defect);

						if (notificationSettings.DefectDeletedNotifyAssignee)
						{
							if (assignedTo != null)
								message.AddEmailTo(assignedTo);

							if (assignedToBackup != null)
								message.AddEmailTo(assignedToBackup);
						}

						if (notificationSettings.DefectDeletedNotifyReportedBy)
						{
							if (reportedBy != null)
								message.AddEmailTo(reportedBy);

							if (reportedByBackup != null)
								message.AddEmailTo(reportedByBackup);
						}
					}
					else if (original.GetType() == typeof(Feature))
					{
						Feature feature = (Feature)original;

						message.EmailMessage = FeatureMessageReplacements(resMgr.GetString("notifyFeatureDeleted" + message.EmailMessageType.ToString()), feature);
						message.EmailSubject = FeatureMessageReplacements(resMgr.GetString("notifyFeatureDeletedSubject"), feature);

						if (notificationSettings.FeatureDeletedNotifyAssignee)
						{
							if (assignedTo != null)
								message.AddEmailTo(assignedTo);

							if (assignedToBackup != null)
								message.AddEmailTo(assignedToBackup);
						}

						if (notificationSettings.FeatureDeletedNotifyRequestedBy)
						{
							if (requestedBy != null)
								message.AddEmailTo(requestedBy);

							if (requestedByBackup != null)
								message.AddEmailTo(requestedByBackup);
						}
					}
				}
				else if (changed.GetType() == typeof(Defect))
				{
					Defect defect = (Defect)original;

					message.EmailMessage = DefectMessageReplacements(resMgr.GetString("notifyDefectChanged" + message.EmailMessageType.ToString()), defect);
					// ObjectCompare reads fields from both objects through the original's type, so
					// original and changed must be the same type here.
					message.EmailMessage = message.EmailMessage.Replace("{CHANGEDETAILS}", ObjectCompare(original, changed, message.EmailMessageType));

					message.EmailSubject = DefectMessageReplacements(resMgr.GetString("notifyDefectChangedSubject"), defect);

					if (notificationSettings.DefectChangedNotifyAssignee)
					{
						if (assignedTo != null)
							message.AddEmailTo(assignedTo);

						if (assignedToBackup != null)
							message.AddEmailTo(assignedToBackup);
					}

					if (notificationSettings.DefectChangedNotifyReportedBy)
					{
						if (reportedBy != null)
							message.AddEmailTo(reportedBy);

						if (reportedByBackup != null)
							message.AddEmailTo(reportedByBackup);
					}
				}
				else if (changed.GetType() == typeof(Feature))
				{
					Feature feature = (Feature)original;

					message.EmailMessage = FeatureMessageReplacements(resMgr.GetString("notifyFeatureChanged" + message.EmailMessageType.ToString()), feature);
					message.EmailMessage = message.EmailMessage.Replace("{CHANGEDETAILS}", ObjectCompare(original, changed, message.EmailMessageType));

					message.EmailSubject = FeatureMessageReplacements(resMgr.GetString("notifyFeatureChangedSubject"), feature);

					if (notificationSettings.FeatureChangedNotifyAssignee)
					{
						if (assignedTo != null)
							message.AddEmailTo(assignedTo);

						if (assignedToBackup != null)
							message.AddEmailTo(assignedToBackup);
					}

					if (notificationSettings.FeatureChangedNotifyRequestedBy)
					{
						if (requestedBy != null)
							message.AddEmailTo(requestedBy);

						if (requestedByBackup != null)
							message.AddEmailTo(requestedByBackup);
					}
				}

				// If no branch matched, the message has no recipients and SendNotificationMessage
				// sends nothing.
				return message;
			}

			// This function does the token replacements in notification messages for Defect objects
			private string DefectMessageReplacements(string msg, Defect defect)
			{
				// The acting user is looked up again on every call, for {CHANGEDBY} as first name,
				// a space and last name.
				User causer = (new Users()).GetByUserId(int.Parse(Thread.CurrentPrincipal.Identity.Name));
				NotificationSettings notificationSettings = (new NotificationSettingsHandler()).GetNotificationSettings();

				if (notificationSettings.IncludeWebLink)
				{
					// The link is plain concatenation, so WebLinkBaseURL must end with a slash;
					// for defect 42 the path part becomes Defects/ViewDefect.aspx?DefectId=42.
					msg = msg.Replace("{WEBLINK}", notificationSettings.WebLinkBaseURL + "Defects/ViewDefect.aspx?DefectId=" + defect.DefectId.ToString());
				}
				else
				{
					// The token is removed when links are turned off, so the placeholder never
					// reaches the reader.
					msg = msg.Replace("{WEBLINK}", "");
				}
				msg = msg.Replace("{NAME}", defect.Name);
				msg = msg.Replace("{ID}", defect.DefectId.ToString());
				msg = msg.Replace("{CHANGEDBY}", causer.FirstName + " " + causer.LastName);

				return msg;
			}

			// This function does the token replacements in notification messages for Feature objects
			private string FeatureMessageReplacements(string msg, Feature feature)
			{
				// Same steps as DefectMessageReplacements, with the feature page path and
				// FeatureId.
				User causer = (new Users()).GetByUserId(int.Parse(Thread.CurrentPrincipal.Identity.Name));
				NotificationSettings notificationSettings = (new NotificationSettingsHandler()).GetNotificationSettings();

				if (notificationSettings.IncludeWebLink)
				{
					msg = msg.Replace("{WEBLINK}", notificationSettings.WebLinkBaseURL + "Features/ViewFeature.aspx?FeatureId=" + feature.FeatureId.ToString());
				}
				else
				{
					msg = msg.Replace("{WEBLINK}", "");
				}
				msg = msg.Replace("{NAME}", feature.Name);
				msg = msg.Replace("{ID}", feature.FeatureId.ToString());
				msg = msg.Replace("{CHANGEDBY}", causer.FirstName + " " + causer.LastName);

				return msg;
			}

			// This function does the token replacements in notification messages for Attachment objects as they appear within another object
			private string AttachmentMessageReplacements(string msg, Attachment attachment)
			{
				// {ATTACHMENTNAME} is the only attachment token; it is applied after the defect or
				// feature tokens.
				msg = msg.Replace("{ATTACHMENTNAME}", attachment.FileName);

				return msg;
			}

			// This function compares two objects to see if their properties are different, if different it returns a notification message for the difference
			// This messaging assumes a naming convention for resources
			private string ObjectCompare(object original, object changed, MessageType type)
			{
				// Walks the public instance fields of the original's type, reads each on both
				// objects, and for every field whose values differ by object.Equals (which also
				// handles nulls and boxed values) appends the resource text "notify" + field name
				// + "Changed" + format. For example, a differing field Name appends the entry
				// keyed notifyNameChanged followed by the format name; a key with no resource
				// makes GetString return null, which Append skips, so that change is silently left
				// out.
				StringBuilder sb = new StringBuilder();

				FieldInfo[] fields;
				Type t = original.GetType();
				// Only public fields are compared; properties and non-public members are not.
				fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
				foreach (FieldInfo field in fields)
				{
					object o1 = t.InvokeMember(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetField, null, original, null);
					object o2 = t.InvokeMember(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetField, null, changed, null);

					if (!object.Equals(o1, o2))
					{
						sb.Append(DataTools.GetResourceManager().GetString("notify" + field.Name + "Changed" + type.ToString()));
					}
				}

				return sb.ToString();
			}

			/// <summary>
			/// The method that does the work to send an email notification for an item
			/// </summary>
			public void SendNotificationMessage()
			{
				// Settings are read here for the sender and server, independently of the read
				// inside CreateNotificationMessage.
				NotificationSettings notificationSettings = (new NotificationSettingsHandler()).GetNotificationSettings();
				MailMessage message = CreateNotificationMessage(_original, _changed);
			
				// No recipients means no connection to the mail server at all.
				if (message.EmailTo != null && message.EmailTo.Count > 0)
				{
					message.EmailFrom = notificationSettings.SmtpFromEmail;

					Smtp smtp = new Smtp();

					smtp.SmtpServer = notificationSettings.SmtpServer;
					// Credentials are passed only when the settings say the server needs
					// authentication.
					if (notificationSettings.SmtpRequiresAuth)
					{
						smtp.SmtpUser = notificationSettings.SmtpUserId;
						smtp.SmtpPassword = notificationSettings.SmtpPassword;
					}

					// For now we just fail silently if the message cannot be sent
					try
					{
						// Any send failure is caught and dropped; nothing reports it to the code
						// that called ProcessNotifications.
						smtp.SendEmail(message);
					}
					catch{}
				}
			}
		}

		/// <summary>
		/// Starts one new thread per call and returns at once; the message is built on that thread,
		/// so all database lookups and the principal's identity name are read there and not on the
		/// calling thread.
		/// </summary>
		public static void ProcessNotifications(object original, object changed)
		{
			// Create an instance of the EmailNotifications class to send the message
			EmailNotifications emailNotifications = new EmailNotifications(original, changed);

			// Create a thread to send the notification in
			Thread thread = new Thread(new ThreadStart(emailNotifications.SendNotificationMessage));

			// Start the thread
			thread.Start();
		}
	}

	/// <summary>
	/// Represents a single NotificationSettings class.
	/// </summary>
	public class NotificationSettings
	{
		/// <summary>
		/// Each bool below pairs an event (created, changed, deleted) for defects or features with
		/// a role (assignee, reporter or requester) and turns mail to that role on or off.
		/// </summary>
		public int NotificationSettingsId;
		public bool DefectCreatedNotifyReportedBy;
		public bool DefectCreatedNotifyAssignee;
		public bool DefectChangedNotifyReportedBy;
		public bool DefectChangedNotifyAssignee;
		public bool DefectDeletedNotifyReportedBy;
		public bool DefectDeletedNotifyAssignee;
		public bool FeatureCreatedNotifyRequestedBy;
		public bool FeatureCreatedNotifyAssignee;
		public bool FeatureChangedNotifyRequestedBy;
		public bool FeatureChangedNotifyAssignee;
		public bool FeatureDeletedNotifyRequestedBy;
		public bool FeatureDeletedNotifyAssignee;
		/// <summary>
		/// When true, the acting user's address is cleared from the recipients before created,
		/// deleted and changed messages are addressed.
		/// </summary>
		public bool DoNotNotifyCauser;
		/// <summary>
		/// Its name is appended to resource keys for message bodies and is set as the message's
		/// EmailMessageType.
		/// </summary>
		public MessageType mailFormat;
		public string SmtpServer;
		public bool SmtpRequiresAuth;
		public string SmtpUserId;
		public string SmtpPassword;
		public string SmtpFromEmail;
		/// <summary>
		/// Together with WebLinkBaseURL, decides whether {WEBLINK} becomes a page link or an empty
		/// string.
		/// </summary>
		public bool IncludeWebLink;
		public string WebLinkBaseURL;

		/// <summary>
		/// Four strings start empty rather than null; SmtpFromEmail is not set here and stays null
		/// until assigned.
		/// </summary>
		public NotificationSettings()
		{
			SmtpServer = "";
			SmtpUserId = "";
			SmtpPassword = "";
			WebLinkBaseURL = "";
		}
	}

}
