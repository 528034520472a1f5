/*
 * Maps defect rows to Defect objects and back through the defect stored procedures, and reports
 * each change to NotificationServices as an old/new pair: null old on create, both on update, null
 * new on delete. Updates can send the LastUpdated timestamp read with the defect, and zero
 * affected rows raises RecordNotUpdatedException. Deleting a defect removes its attachments first,
 * then the row, then notifies.
 */
using System;
using System.Data.SqlClient;
using TalmeTix.Common.Data;
using TalmeTix.OnTime.Settings;
using System.Data;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for Defects.
	/// </summary>
	public class Defects: BaseDataClass
	{
		public Defects()
		{
			SelectSPName="spS_Defects";
			DeleteSPName="spD_Defects";
			InsertSPName="spI_Defects";
			UpdateSPName="spU_Defects";
			IdFieldName="DefectId";
		}
		/// <summary>
		/// Returns null unless the select yields exactly one row, so callers must check. Each
		/// column is unboxed with a cast, so a NULL in any cast column throws InvalidCastException.
		/// </summary>
		public Defect GetByDefectId(int defectId)
		{
			DataSet ds=base.GetById(defectId);
			if(ds.Tables[0].Rows.Count!=1)
			{
				return null;
			}
			Defect defect=new Defect();
			defect.ActualDuration=(float)ds.Tables[0].Rows[0]["ActualDuration"];
			defect.ActualUnitTypeId=(int)ds.Tables[0].Rows[0]["ActualUnitTypeId"];
			defect.AssignedToId=(int)ds.Tables[0].Rows[0]["AssignedToId"];
			defect.BuildNumber=ds.Tables[0].Rows[0]["BuildNumber"].ToString();
			defect.BuildNumberOfFix=ds.Tables[0].Rows[0]["BuildNumberOfFix"].ToString();
			defect.CreatorId=(int)ds.Tables[0].Rows[0]["CreatorId"];
			defect.DateFixed=(DateTime)ds.Tables[0].Rows[0]["DateFixed"];
			defect.DateFound=(DateTime)ds.Tables[0].Rows[0]["DateFound"];
			defect.DefectId=(int)ds.Tables[0].Rows[0]["DefectId"];
			defect.Description=ds.Tables[0].Rows[0]["Description"].ToString();
			defect.DurationUnitTypeId=(int)ds.Tables[0].Rows[0]["DurationUnitTypeId"];
			defect.EstimatedDuration=(float)ds.Tables[0].Rows[0]["EstimatedDuration"];
			defect.Name=ds.Tables[0].Rows[0]["Name"].ToString();
			defect.Notes=ds.Tables[0].Rows[0]["Notes"].ToString();
			defect.ProjectId=(int)ds.Tables[0].Rows[0]["ProjectId"];
			defect.PriorityTypeId=(int)ds.Tables[0].Rows[0]["PriorityTypeId"];
			defect.ReplicationProcedures=ds.Tables[0].Rows[0]["ReplicationProcedures"].ToString();
			defect.ReportedById=(int)ds.Tables[0].Rows[0]["ReportedById"];
			defect.Resolution=ds.Tables[0].Rows[0]["Resolution"].ToString();
			defect.SeverityTypeId=(int)ds.Tables[0].Rows[0]["SeverityTypeId"];
			defect.StatusTypeId=(int)ds.Tables[0].Rows[0]["StatusTypeId"];
			// The row's timestamp bytes, kept so UpdateDefect can send them back when the update
			// is not forced.
			defect.LastUpdated=(byte[])ds.Tables[0].Rows[0]["LastUpdated"];
			return defect;
		}
		/// <summary>
		/// Runs a separate procedure with no parameters and returns its result unchanged.
		/// </summary>
		public DataSet GetAllDefectsWithNames()
		{
			return SqlHelper.ExecuteDataset(this.ConnectionString,"spS_Defects_WithNames");
		}
		public int AddDefect(Defect defect)
		{
			// Parameter 0 is an output slot filled by the insert procedure with the new id.
			// LastUpdated is not sent or read back, so a new defect must be reloaded to get its
			// timestamp before a non-forced update.
			SqlParameter[]sqlParams=new SqlParameter[21];
			sqlParams[0]=new SqlParameter("@" + IdFieldName, SqlDbType.Int);
			sqlParams[0].Direction=ParameterDirection.Output;
			sqlParams[1]=new SqlParameter("@ProjectId",defect.ProjectId);
			sqlParams[2]=new SqlParameter("@CreatorId",defect.CreatorId);
			sqlParams[3]=new SqlParameter("@ReportedById",defect.ReportedById);
			sqlParams[4]=new SqlParameter("@AssignedToId",defect.AssignedToId);
			sqlParams[5]=new SqlParameter("@Name",defect.Name);
			sqlParams[6]=new SqlParameter("@Description",defect.Description);
			sqlParams[7]=new SqlParameter("@BuildNumber",defect.BuildNumber);
			sqlParams[8]=new SqlParameter("@DateFound",defect.DateFound);
			sqlParams[9]=new SqlParameter("@DateFixed",defect.DateFixed);
			sqlParams[10]=new SqlParameter("@BuildNumberOfFix",defect.BuildNumberOfFix);
			sqlParams[11]=new SqlParameter("@PriorityTypeId",defect.PriorityTypeId);
			sqlParams[12]=new SqlParameter("@StatusTypeId",defect.StatusTypeId);
			sqlParams[13]=new SqlParameter("@SeverityTypeId",defect.SeverityTypeId);
			sqlParams[14]=new SqlParameter("@ReplicationProcedures",defect.ReplicationProcedures);
			sqlParams[15]=new SqlParameter("@Resolution",defect.Resolution);
			sqlParams[16]=new SqlParameter("@Notes",defect.Notes);
			sqlParams[17]=new SqlParameter("@EstimatedDuration",defect.EstimatedDuration);
			sqlParams[18]=new SqlParameter("@DurationUnitTypeId",defect.DurationUnitTypeId);
			sqlParams[19]=new SqlParameter("@ActualDuration",defect.ActualDuration);
			sqlParams[20]=new SqlParameter("@ActualUnitTypeId",defect.ActualUnitTypeId);;
			SqlHelper.ExecuteNonQuery(this.ConnectionString,CommandType.StoredProcedure,InsertSPName,sqlParams);
			// The id is written back before notifying, so listeners see the defect with its new
			// id; the (int) cast throws if the output comes back null.
			defect.DefectId=(int)sqlParams[0].Value;
			NotificationServices.ProcessNotifications(null,defect);
			return defect.DefectId;
		}
		public void UpdateDefect(Defect defect)
		{
			// The default overload always forces, sending DBNull in place of the timestamp.
			UpdateDefect(defect,true);
		}
		public void UpdateDefect(Defect defect, bool forceUpdate)
		{			
			SqlParameter[]sqlParams=new SqlParameter[22];
			// The stored copy is read before the update so the notification gets the before and
			// after states; it is null if no single row matches.
			Defect oldDefect=this.GetByDefectId(defect.DefectId);
			sqlParams[0]=new SqlParameter("@" + IdFieldName, defect.DefectId);
			sqlParams[1]=new SqlParameter("@ProjectId",defect.ProjectId);
			sqlParams[2]=new SqlParameter("@CreatorId",defect.CreatorId);
			sqlParams[3]=new SqlParameter("@ReportedById",defect.ReportedById);
			sqlParams[4]=new SqlParameter("@AssignedToId",defect.AssignedToId);
			sqlParams[5]=new SqlParameter("@Name",defect.Name);
			sqlParams[6]=new SqlParameter("@Description",defect.Description);
			sqlParams[7]=new SqlParameter("@BuildNumber",defect.BuildNumber);
			sqlParams[8]=new SqlParameter("@DateFound",defect.DateFound);
			sqlParams[9]=new SqlParameter("@DateFixed",defect.DateFixed);
			sqlParams[10]=new SqlParameter("@BuildNumberOfFix",defect.BuildNumberOfFix);
			sqlParams[11]=new SqlParameter("@PriorityTypeId",defect.PriorityTypeId);
			sqlParams[12]=new SqlParameter("@StatusTypeId",defect.StatusTypeId);
			sqlParams[13]=new SqlParameter("@SeverityTypeId",defect.SeverityTypeId);
			sqlParams[14]=new SqlParameter("@ReplicationProcedures",defect.ReplicationProcedures);
			sqlParams[15]=new SqlParameter("@Resolution",defect.Resolution);
			sqlParams[16]=new SqlParameter("@Notes",defect.Notes);
			sqlParams[17]=new SqlParameter("@EstimatedDuration",defect.EstimatedDuration);
			sqlParams[18]=new SqlParameter("@DurationUnitTypeId",defect.DurationUnitTypeId);
			sqlParams[19]=new SqlParameter("@ActualDuration",defect.ActualDuration);
			sqlParams[20]=new SqlParameter("@ActualUnitTypeId",defect.ActualUnitTypeId);
			// With forceUpdate the timestamp goes as DBNull; otherwise the value loaded with the
			// defect is sent, both typed as Timestamp. Example: two users load one defect and the
			// first saves; if the procedure matches on the old timestamp, the second non-forced
			// save changes no row and the exception below is thrown.
			if(forceUpdate)
			{
				sqlParams[21]=new SqlParameter("@LastUpdated",System.DBNull.Value);
			}
			else
			{
				sqlParams[21]=new SqlParameter("@LastUpdated",defect.LastUpdated);
			}
			sqlParams[21].SqlDbType=System.Data.SqlDbType.Timestamp;
			// Zero affected rows throws before notifications run, so a failed update reports
			// nothing.
			if(SqlHelper.ExecuteNonQuery(this.ConnectionString,CommandType.StoredProcedure,UpdateSPName,sqlParams)==0)
			{
				throw new RecordNotUpdatedException();
			}
			NotificationServices.ProcessNotifications(oldDefect,defect);
		}
		public override void Delete(int defectId)
		{
			// A fresh Defects instance loads the record, which must happen before the delete so
			// the notification still has the defect's data.
			Defects defects=new Defects();
			Defect defect=defects.GetByDefectId(defectId);
			// A defect that is already gone leaves nothing to delete or notify.
			if(defect==null)
				return;
			// Attachments go first, in one procedure call, so none remain under this defect's
			// source id; they are removed without per-attachment notifications.
			defect.DeleteAllAttachments();
			base.Delete(defect.DefectId);
			NotificationServices.ProcessNotifications(defect,null);
		}
	}
}
