/*
 * Holds one feature record and implements IAttachable like Defect, with every attachment call
 * scoped to the Feature source type and this FeatureId through a new Attachments instance.
 */
using System;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for Feature.
	/// </summary>
	public class Feature : IAttachable
	{
		public int FeatureId;
		public int ProjectId;
		public int CreatorId;
		public string PlannedBuildNumber;
		public int AssignedToId;
		public int RequestedById;
		public string Name;
		public string Description;
		public float EstimatedDuration;
		public int DurationUnitTypeId;
		public float ActualDuration;
		public int ActualUnitTypeId;
		public DateTime CompletionDate;
		public int PriorityTypeId;
		public int StatusTypeId;
		/// <summary>
		/// A byte, so it holds 0 to 255; nothing here keeps it at or below 100.
		/// </summary>
		public byte PercentComplete;
		public DateTime StartDate;
		public DateTime DueDate;
		public string Notes;
		public byte[] LastUpdated;
		public void AttachFile(Attachment attachment)
		{
			// FeatureId must be set before attaching; after the insert the generated id is stored
			// on the attachment and the addition is reported with a null old value.
			attachment.SourceId=FeatureId;
			attachment.SourceType=AttachmentSourceTypes.Feature;
			Attachments atts=new Attachments();
			attachment.AttachmentId=atts.AddAttachment(attachment);
			NotificationServices.ProcessNotifications(null,attachment);
			
		}
		public void UpdateAttachment(Attachment attachment)
		{
			Attachments atts=new Attachments();
			atts.UpdateAttachment(attachment);
		}
		public System.Data.DataSet GetAttachments()
		{
			Attachments atts=new Attachments();
			return atts.GetAllBySource(AttachmentSourceTypes.Feature,FeatureId);
		}
		public void DeleteAllAttachments()
		{
			Attachments atts=new Attachments();
			atts.DeleteAllBySource(AttachmentSourceTypes.Feature,FeatureId);
		}
	}
}
