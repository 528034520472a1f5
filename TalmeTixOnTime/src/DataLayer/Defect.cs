/*
 * Holds one defect record and implements IAttachable by handing each call to a new Attachments
 * instance, with attachments scoped to the Defect source type and this DefectId. AttachFile stamps
 * the owner onto the attachment, stores it, copies the generated id back and then reports the new
 * attachment to NotificationServices with a null old value.
 */
using System;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for Defect.
	/// </summary>
	public class Defect : IAttachable
	{
		public int DefectId;
		public int ProjectId;
		public int CreatorId;
		public int ReportedById;
		public int AssignedToId;
		public string Name;
		public string Description;
		public string BuildNumber;
		public float EstimatedDuration;
		public int DurationUnitTypeId;
		public float ActualDuration;
		public int ActualUnitTypeId;
		public DateTime DateFound;
		public DateTime DateFixed;
		public string BuildNumberOfFix;
		public int PriorityTypeId;
		public int StatusTypeId;
		public int SeverityTypeId;
		public string ReplicationProcedures;
		public string Resolution;
		public string Notes;
		public byte[] LastUpdated;
		public void AttachFile(Attachment attachment)
		{
			// DefectId must already be set, since it becomes the attachment's SourceId.
			attachment.SourceId=DefectId;
			attachment.SourceType=AttachmentSourceTypes.Defect;
			Attachments atts=new Attachments();
			attachment.AttachmentId=atts.AddAttachment(attachment);
			NotificationServices.ProcessNotifications(null, attachment);
		}
		public void UpdateAttachment(Attachment attachment)
		{
			Attachments atts=new Attachments();
			atts.UpdateAttachment(attachment);
		}
		public System.Data.DataSet GetAttachments()
		{
			Attachments atts=new Attachments();
			return atts.GetAllBySource(AttachmentSourceTypes.Defect,DefectId);
		}
		public void DeleteAllAttachments()
		{
			Attachments atts=new Attachments();
			atts.DeleteAllBySource(AttachmentSourceTypes.Defect,DefectId);
		}
		/// <summary>
		/// Looks up by attachment id alone; DefectId plays no part.
		/// </summary>
		public Attachment GetAttachmentById(int attachmentId)
		{
			Attachments atts=new Attachments();
			return atts.GetByAttachmentId(attachmentId);
		}
	}
}
