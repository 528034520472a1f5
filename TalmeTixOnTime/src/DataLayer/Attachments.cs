/*
 * Reads and writes attachment rows through the stored procedures named in the constructor, using
 * the connection and id handling inherited from BaseDataClass. The one select procedure serves
 * lookups by id and by owner, depending on which parameters are sent, and the delete procedure
 * likewise removes one row by id or all rows of an owner. Defect and Feature create an instance
 * per call and route their attachment work here. Deleting by id reports the removed attachment to
 * NotificationServices; new attachments are reported by the owning Defect or Feature.
 */
using System;
using System.Data.SqlClient;
using TalmeTix.Common.Data;
using TalmeTix.OnTime.Settings;
using System.Data;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for Attachments.
	/// </summary>
	public class Attachments : BaseDataClass
	{
		public Attachments()
		{
			SelectSPName="spS_Attachments";
			DeleteSPName="spD_Attachments";
			InsertSPName="spI_Attachments";
			UpdateSPName="spU_Attachments";
			IdFieldName="AttachmentId";
		}
		/// <summary>
		/// Maps the first row of the select result onto an Attachment, so the id must exist: an
		/// empty result throws at Rows[0]. FileData is read only when StoreInDB is true; otherwise
		/// it is set to null whatever the column holds.
		/// </summary>
		public Attachment GetByAttachmentId(int attachmentId)
		{
			DataSet ds=GetById(attachmentId);
			Attachment attachment=new Attachment();
			attachment.AttachDate=(DateTime)ds.Tables[0].Rows[0]["AttachDate"];
			attachment.AttachmentId=(int)ds.Tables[0].Rows[0]["AttachmentId"];
			attachment.CreatedById=(int)ds.Tables[0].Rows[0]["CreatedById"];
			attachment.Description=ds.Tables[0].Rows[0]["Description"].ToString();
			attachment.FileName=ds.Tables[0].Rows[0]["FileName"].ToString();
			attachment.FullPath=ds.Tables[0].Rows[0]["FullPath"].ToString();
			attachment.SourceId=(int)ds.Tables[0].Rows[0]["SourceId"];
			attachment.SourceType=(AttachmentSourceTypes)ds.Tables[0].Rows[0]["SourceType"];
			attachment.StoreInDB=(bool)ds.Tables[0].Rows[0]["StoreInDB"];
			if(attachment.StoreInDB)
			{
				attachment.FileData=(byte[])ds.Tables[0].Rows[0]["FileData"];
			}
			else
			{
				attachment.FileData=null;
			}
			return attachment;
		}
		public DataSet GetAllBySource(AttachmentSourceTypes sourceType, int sourceId)
		{
			SqlParameter[] sqlParams=new SqlParameter[2];
			sqlParams[0]=new SqlParameter("@SourceType",sourceType);
			sqlParams[1]=new SqlParameter("@SourceId",sourceId);
			return SqlHelper.ExecuteDataset(this.ConnectionString,CommandType.StoredProcedure,SelectSPName,sqlParams);
		}
		/// <summary>
		/// Removes all attachments of one owner in a single procedure call, without loading them or
		/// sending notifications.
		/// </summary>
		public void DeleteAllBySource(AttachmentSourceTypes sourceType, int sourceId)
		{
			SqlParameter[] sqlParams=new SqlParameter[2];
			sqlParams[0]=new SqlParameter("@SourceType",sourceType);
			sqlParams[1]=new SqlParameter("@SourceId",sourceId);
			SqlHelper.ExecuteNonQuery(this.ConnectionString,CommandType.StoredProcedure,DeleteSPName,sqlParams);
		}
		public int AddAttachment(Attachment attachment)
		{
			// Parameter 0 is an output slot that the insert procedure fills with the new id, which
			// is read back after execution and returned.
			SqlParameter[]sqlParams=new SqlParameter[10];
			sqlParams[0]=new SqlParameter("@" + IdFieldName, SqlDbType.Int);
			sqlParams[0].Direction=ParameterDirection.Output;
			sqlParams[1]=new SqlParameter("@AttachDate",attachment.AttachDate);
			sqlParams[2]=new SqlParameter("@Description",attachment.Description);
			// Stored files go as an Image parameter sized to the byte count, so StoreInDB true
			// requires non-null FileData; otherwise DBNull is sent.
			if(attachment.StoreInDB)
			{
				sqlParams[3]=new SqlParameter("@FileData",SqlDbType.Image,attachment.FileData.Length);
				sqlParams[3].Value=attachment.FileData;
			}
			else
			{
				sqlParams[3]=new SqlParameter("@FileData",SqlDbType.Image);
				sqlParams[3].Value=System.DBNull.Value;
			}
			sqlParams[4]=new SqlParameter("@FileName",attachment.FileName);
			sqlParams[5]=new SqlParameter("@FullPath",attachment.FullPath);
			sqlParams[6]=new SqlParameter("@SourceId",attachment.SourceId);
			sqlParams[7]=new SqlParameter("@SourceType",attachment.SourceType);
			sqlParams[8]=new SqlParameter("@StoreInDB",attachment.StoreInDB);
			sqlParams[9]=new SqlParameter("@CreatedById",attachment.CreatedById);
			SqlHelper.ExecuteNonQuery(ConnectionString,CommandType.StoredProcedure,InsertSPName,sqlParams);
			return Convert.ToInt32(sqlParams[0].Value);

		}
		public void UpdateAttachment(Attachment attachment)
		{
			// Same ten parameters as AddAttachment, except the id is an input naming the row to
			// change; SourceId and SourceType are written as they are on the object.
			SqlParameter[]sqlParams=new SqlParameter[10];
			sqlParams[0]=new SqlParameter("@" + IdFieldName,attachment.AttachmentId);
			sqlParams[1]=new SqlParameter("@AttachDate",attachment.AttachDate);
			sqlParams[2]=new SqlParameter("@Description",attachment.Description);
			if(attachment.StoreInDB)
			{
				sqlParams[3]=new SqlParameter("@FileData",SqlDbType.Image,attachment.FileData.Length);
				sqlParams[3].Value=attachment.FileData;
			}
			else
			{
				sqlParams[3]=new SqlParameter("@FileData",SqlDbType.Image);
				sqlParams[3].Value=System.DBNull.Value;
			}
			sqlParams[4]=new SqlParameter("@FileName",attachment.FileName);
			sqlParams[5]=new SqlParameter("@FullPath",attachment.FullPath);
			sqlParams[6]=new SqlParameter("@SourceId",attachment.SourceId);
			sqlParams[7]=new SqlParameter("@SourceType",attachment.SourceType);
			sqlParams[8]=new SqlParameter("@StoreInDB",attachment.StoreInDB);
			sqlParams[9]=new SqlParameter("@CreatedById",attachment.CreatedById);

			SqlHelper.ExecuteNonQuery(ConnectionString,CommandType.StoredProcedure,UpdateSPName,sqlParams);
		}
		public override void Delete(int id) 
		{
			// The attachment is loaded before the row is deleted, because afterwards
			// GetByAttachmentId would find no row; the loaded copy goes to notifications as the
			// old value with null as the new one.
			Attachment attachment=GetByAttachmentId(id);
			base.Delete(id);
			NotificationServices.ProcessNotifications(attachment,null);
		}
	}
}
