/*
 * Loads and saves the single notification settings row through the stored procedures named in the
 * constructor, using the connection string and SqlHelper calls that come from BaseDataClass.
 * GetNotificationSettings runs the select procedure with no parameters and hands the returned row
 * to NotificationSettingsFromDataRow. UpdateNotificationSettings sends every field back to the
 * update procedure. The SMTP password goes through Security.EncryptString on the way in and
 * Security.DecryptString on the way out, so these two calls must stay matched or saved passwords
 * will not read back.
 */
using System.Data;
using System.Data.SqlClient;
using TalmeTix.Common.Utilities;
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// This class handles database interactions with the NotificationSettings table.
	/// </summary>
	public class NotificationSettingsHandler: BaseDataClass
	{

		/// <summary>
		/// The constructor
		/// </summary>
		public NotificationSettingsHandler()
		{
			// The select procedure is called without any parameters, so it must return the
			// settings row unfiltered.
			SelectSPName =	"spS_NotificationSettings";
			UpdateSPName =	"spU_NotificationSettings";
			// IdFieldName builds the id parameter name in UpdateNotificationSettings, so changing
			// it renames the parameter sent to the update procedure.
			IdFieldName =		"NotificationSettingsId";
		}

		/// <summary>
		/// This method returns the current notification settings.
		/// </summary>
		public NotificationSettings GetNotificationSettings()
		{
			DataSet dSet = SqlHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, 
				SelectSPName);
			// Zero rows and more than one row are both treated as no settings, so callers must
			// handle a null result.
			if (dSet.Tables[0].Rows.Count != 1) 
			{
				return null;
			}

			return NotificationSettingsFromDataRow(dSet.Tables[0].Rows[0]);
		}

		/// <summary>
		/// This method updates the notification settings
		/// </summary>
		/// <param name="ns"></param>
		public void UpdateNotificationSettings(NotificationSettings ns)
		{
			// Each parameter name must match a parameter of the update procedure. The id name
			// comes from IdFieldName, giving "@NotificationSettingsId".
			SqlParameter[] paramArray = 
				{
					new SqlParameter("@" + IdFieldName,	ns.NotificationSettingsId),
					new SqlParameter("@DefectCreatedNotifyReportedBy",				ns.DefectCreatedNotifyReportedBy),
					new SqlParameter("@DefectCreatedNotifyAssignee",					ns.DefectCreatedNotifyAssignee),
					new SqlParameter("@DefectChangedNotifyReportedBy",					ns.DefectChangedNotifyReportedBy),
					new SqlParameter("@DefectChangedNotifyAssignee",					ns.DefectChangedNotifyAssignee),
					new SqlParameter("@DefectDeletedNotifyReportedBy",					ns.DefectDeletedNotifyReportedBy),
					new SqlParameter("@DefectDeletedNotifyAssignee",					ns.DefectDeletedNotifyAssignee),
					new SqlParameter("@FeatureCreatedNotifyRequestedBy",				ns.FeatureCreatedNotifyRequestedBy),
					new SqlParameter("@FeatureCreatedNotifyAssignee",					ns.FeatureCreatedNotifyAssignee),
					new SqlParameter("@FeatureChangedNotifyRequestedBy",			ns.FeatureChangedNotifyRequestedBy),
					new SqlParameter("@FeatureChangedNotifyAssignee",					ns.FeatureChangedNotifyAssignee),
					new SqlParameter("@FeatureDeletedNotifyRequestedBy",			ns.FeatureDeletedNotifyRequestedBy),
					new SqlParameter("@FeatureDeletedNotifyAssignee",					ns.FeatureDeletedNotifyAssignee),
					new SqlParameter("@DoNotNotifyCauser",										ns.DoNotNotifyCauser),
					new SqlParameter("@MailFormat",														ns.mailFormat),
					new SqlParameter("@SmtpServer",														ns.SmtpServer),
					new SqlParameter("@SmtpRequiresAuth",											ns.SmtpRequiresAuth),
					new SqlParameter("@SmtpUserId",														ns.SmtpUserId),
					new SqlParameter("@SmtpPassword",													Security.EncryptString(ns.SmtpPassword)),
					new SqlParameter("@SmtpFromEmail",												ns.SmtpFromEmail),
					new SqlParameter("@IncludeWebLink",												ns.IncludeWebLink),
					new SqlParameter("@WebLinkBaseURL",												ns.WebLinkBaseURL)
				};
			// Nothing is returned, so this method does not report whether any row was actually
			// changed.
			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, UpdateSPName, paramArray);
		}

		/// <summary>
		/// Converts the given DataRow into a NotificationSettings object.
		/// </summary>
		private NotificationSettings NotificationSettingsFromDataRow(DataRow row)
		{
			// Each column is cast directly, so a DBNull in any column throws InvalidCastException
			// instead of producing a default value.
			NotificationSettings newNs = new NotificationSettings();
			newNs.NotificationSettingsId								= (int)row["NotificationSettingsId"];
			newNs.DefectCreatedNotifyReportedBy		= (bool)row["DefectCreatedNotifyReportedBy"];
			newNs.DefectCreatedNotifyAssignee			= (bool)row["DefectCreatedNotifyAssignee"];
			newNs.DefectChangedNotifyReportedBy		= (bool)row["DefectChangedNotifyReportedBy"];
			newNs.DefectChangedNotifyAssignee			= (bool)row["DefectChangedNotifyAssignee"];
			newNs.DefectDeletedNotifyReportedBy		= (bool)row["DefectDeletedNotifyReportedBy"];
			newNs.DefectDeletedNotifyAssignee			= (bool)row["DefectDeletedNotifyAssignee"];
			newNs.FeatureCreatedNotifyRequestedBy	= (bool)row["FeatureCreatedNotifyRequestedBy"];
			newNs.FeatureCreatedNotifyAssignee	= (bool)row["FeatureCreatedNotifyAssignee"];
			newNs.FeatureChangedNotifyRequestedBy	= (bool)row["FeatureChangedNotifyRequestedBy"];
			newNs.FeatureChangedNotifyAssignee	= (bool)row["FeatureChangedNotifyAssignee"];
			newNs.FeatureDeletedNotifyRequestedBy	= (bool)row["FeatureDeletedNotifyRequestedBy"];
			newNs.FeatureDeletedNotifyAssignee	= (bool)row["FeatureDeletedNotifyAssignee"];
			newNs.DoNotNotifyCauser										= (bool)row["DoNotNotifyCauser"];
			// Unboxing to MessageType only succeeds when the stored value's type matches the
			// enum's underlying type.
			newNs.mailFormat															= (MessageType)row["MailFormat"];
			newNs.SmtpServer															= (string)row["SmtpServer"];
			newNs.SmtpRequiresAuth												= (bool)row["SmtpRequiresAuth"];
			newNs.SmtpUserId															= (string)row["SmtpUserId"];
			// This reverses the EncryptString call in UpdateNotificationSettings, so the column
			// must hold text produced by that call.
			newNs.SmtpPassword														= Security.DecryptString((string)row["SmtpPassword"]);
			newNs.SmtpFromEmail														= (string)row["SmtpFromEmail"];
			newNs.IncludeWebLink													= (bool)row["IncludeWebLink"];
			newNs.WebLinkBaseURL													= (string)row["WebLinkBaseURL"];

			// Create the new NS.
			return newNs;
		}
	}

}
