/*
 * Plain data record for one attachment, filled and saved by Attachments and tied to its owner
 * through SourceType and SourceId.
 */
using System;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for Attachment.
	/// </summary>
	public class Attachment
	{
		public int AttachmentId;
		public string FileName;
		public DateTime AttachDate;
		public string Description;
		public byte[] FileData;
		public int SourceId;
		public bool StoreInDB;
		public string FullPath;
		public int CreatedById;
		public AttachmentSourceTypes SourceType;
		public Attachment()
		{
		}
	}
}
