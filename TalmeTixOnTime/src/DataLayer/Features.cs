/*
 * Reads feature rows into Feature objects and writes them back through stored procedures, and each
 * write ends with a call to NotificationServices.ProcessNotifications. That call receives the
 * state before and after the change: null and the new feature on insert, the reloaded row and the
 * new feature on update, and the deleted feature and null on delete. UpdateFeature therefore reads
 * the current row before it writes. Delete reads the row, removes its attachments and only then
 * removes the record.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TalmeTix.Common.Utilities;
using TalmeTix.Common.Data;



namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for Features.
	/// </summary>
	public class Features : BaseDataClass
	{
		/// <summary>
		/// Constructor for the class.
		/// </summary>
		public Features()
		{
			// AddFeature and UpdateFeature below call InsertSPName and UpdateSPName, and
			// IdFieldName forms the "@FeatureId" parameter name for both.
			this.SelectSPName		= "spS_Features";
			this.DeleteSPName		= "spD_Features";
			this.InsertSPName		= "spI_Features";
			this.UpdateSPName		= "spU_Features";
			this.IdFieldName		= "FeatureId";
		}

		#region Get Methods
		/// <summary>
		/// Returns a Feature based on its FeatureId
		/// </summary>
		/// <param name="featureId">int representing the FeatureId of the Feature you want returned</param>
		/// <returns>if record is found, returns a Feature, otherwise null</returns>
		public Feature GetByFeatureId(int featureId)
		{
			DataSet featureByFeatureIdDataSet = GetById(featureId);
			// Zero rows, and also more than one row, fall through to the null return.
			if(featureByFeatureIdDataSet.Tables[0].Rows.Count == 1)
			{
				Feature feature = new Feature();
				// A direct cast throws InvalidCastException if its column comes back NULL. The
				// ToString() columns such as Description turn NULL into an empty string instead.
				feature.ActualDuration = (Single)featureByFeatureIdDataSet.Tables[0].Rows[0]["ActualDuration"];
				feature.ActualUnitTypeId = (int)featureByFeatureIdDataSet.Tables[0].Rows[0]["ActualUnitTypeId"];
				feature.AssignedToId = (int)featureByFeatureIdDataSet.Tables[0].Rows[0]["AssignedToId"];
				feature.CompletionDate = (DateTime)featureByFeatureIdDataSet.Tables[0].Rows[0]["CompletionDate"];
				feature.CreatorId = (int)featureByFeatureIdDataSet.Tables[0].Rows[0]["CreatorId"];
				feature.Description = featureByFeatureIdDataSet.Tables[0].Rows[0]["Description"].ToString();
				feature.DueDate = (DateTime)featureByFeatureIdDataSet.Tables[0].Rows[0]["DueDate"];
				feature.EstimatedDuration = (Single)featureByFeatureIdDataSet.Tables[0].Rows[0]["EstimatedDuration"];
				feature.DurationUnitTypeId = (int)featureByFeatureIdDataSet.Tables[0].Rows[0]["DurationUnitTypeId"];
				feature.FeatureId = (int)featureByFeatureIdDataSet.Tables[0].Rows[0]["FeatureId"];
				feature.Name = featureByFeatureIdDataSet.Tables[0].Rows[0]["Name"].ToString();
				feature.Notes = featureByFeatureIdDataSet.Tables[0].Rows[0]["Notes"].ToString();
				feature.PercentComplete = (byte)featureByFeatureIdDataSet.Tables[0].Rows[0]["PercentComplete"];
				feature.PlannedBuildNumber = featureByFeatureIdDataSet.Tables[0].Rows[0]["PlannedBuildNumber"].ToString();
				feature.PriorityTypeId = (int)featureByFeatureIdDataSet.Tables[0].Rows[0]["PriorityTypeId"];
				feature.ProjectId = (int)featureByFeatureIdDataSet.Tables[0].Rows[0]["ProjectId"];
				feature.RequestedById = (int)featureByFeatureIdDataSet.Tables[0].Rows[0]["RequestedById"];
				feature.StartDate = (DateTime)featureByFeatureIdDataSet.Tables[0].Rows[0]["StartDate"];
				feature.StatusTypeId = (int)featureByFeatureIdDataSet.Tables[0].Rows[0]["StatusTypeId"];
				// LastUpdated is kept as raw bytes so that UpdateFeature can send it back
				// unchanged when forceUpdate is false.
				feature.LastUpdated = (Byte[])featureByFeatureIdDataSet.Tables[0].Rows[0]["LastUpdated"];
				return feature;
			}
			return null;
		}

		/// <summary>
		/// Returns a DataSet containing all Features and the user given names
		/// of associated other Features.
		/// </summary>
		/// <returns>all Features in the database</returns>
		public DataSet GetAllFeaturesWithNames()
		{
			return SqlHelper.ExecuteDataset(ConnectionString, "spS_Features_WithNames");
		}
		#endregion Get Methods
		#region Save Methods
		/// <summary>
		/// adds a Feature to the database
		/// </summary>
		/// <param name="feature">the Feature to add</param>
		/// <returns>the Feature's FeatureId</returns>
		public int AddFeature(Feature feature)
		{
            // Slot 0 is the output id. Slots 1 to 18 carry the Feature fields, and LastUpdated is
            // not sent on insert.
            SqlParameter[] insertParameters = new SqlParameter[19];
            insertParameters[0] = new SqlParameter("@" + this.IdFieldName,					SqlDbType.Int);
            insertParameters[0].Direction = ParameterDirection.Output;
            insertParameters[1] = new SqlParameter("@ProjectId",						feature.ProjectId);	
            insertParameters[2] = new SqlParameter("@CreatorId",						feature.CreatorId);	
            insertParameters[3] = new SqlParameter("@AssignedToId",						feature.AssignedToId);	
            insertParameters[4] = new SqlParameter("@PlannedBuildNumber",				feature.PlannedBuildNumber);	
            insertParameters[5] = new SqlParameter("@Name",								feature.Name);	
            insertParameters[6] = new SqlParameter("@Description",						feature.Description);	
            insertParameters[7] = new SqlParameter("@EstimatedDuration",				feature.EstimatedDuration);	
            insertParameters[8] = new SqlParameter("@DurationUnitTypeId",				feature.DurationUnitTypeId);	
            insertParameters[9] = new SqlParameter("@PriorityTypeId",					feature.PriorityTypeId);	
            insertParameters[10] = new SqlParameter("@StatusTypeId",					feature.StatusTypeId);	
            insertParameters[11] = new SqlParameter("@PercentComplete",					feature.PercentComplete);	
            insertParameters[12] = new SqlParameter("@StartDate",						feature.StartDate);	
            insertParameters[13] = new SqlParameter("@DueDate",							feature.DueDate);	
            insertParameters[14] = new SqlParameter("@Notes",							feature.Notes);	
            insertParameters[15] = new SqlParameter("@RequestedById",					feature.RequestedById);	
            insertParameters[16] = new SqlParameter("@ActualDuration",					feature.ActualDuration);	
            insertParameters[17] = new SqlParameter("@ActualUnitTypeId",				feature.ActualUnitTypeId);	
            insertParameters[18] = new SqlParameter("@CompletionDate",					feature.CompletionDate);	

			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, this.InsertSPName, insertParameters);

			// The output parameter holds the new id only after ExecuteNonQuery returns, and the
			// cast throws if the procedure leaves it NULL. The id is written onto the caller's
			// object before notification, so the notified feature carries its new key.
			feature.FeatureId = (int)insertParameters[0].Value;

			NotificationServices.ProcessNotifications(null, feature);
			return feature.FeatureId;
		}

		/// <summary>
		/// Updates the Features to the database
		/// </summary>
		/// <param name="feature">the Feature to save</param>
		public void UpdateFeature(Feature feature)
		{
			// Passing true sends a NULL timestamp in place of the feature's LastUpdated.
			UpdateFeature(feature, true);
		}

		/// <summary>
		/// Updates the Features to the database
		/// </summary>
		/// <param name="feature">the Feature to save</param>
		public void UpdateFeature(Feature feature, bool forceUpdate)
		{
			SqlParameter[] updateParameters = new SqlParameter[20];
			Features features = new Features();
			// The stored row is read before the write so that the notification gets the values as
			// they were. Moving this after the update would hand it the changed values. If no row
			// matches, oldFeature is null.
			Feature oldFeature = features.GetByFeatureId(feature.FeatureId);
			updateParameters[0] = new SqlParameter("@" + this.IdFieldName,		feature.FeatureId);
			updateParameters[1] = new SqlParameter("@ProjectId",				feature.ProjectId);
			updateParameters[2] = new SqlParameter("@CreatorId",				feature.CreatorId);
			updateParameters[3] = new SqlParameter("@AssignedToId",				feature.AssignedToId);
			updateParameters[4] = new SqlParameter("@PlannedBuildNumber",		feature.PlannedBuildNumber);
			updateParameters[5] = new SqlParameter("@Name",						feature.Name);
			updateParameters[6] = new SqlParameter("@Description",				feature.Description);
			updateParameters[7] = new SqlParameter("@EstimatedDuration",		feature.EstimatedDuration);
			updateParameters[8] = new SqlParameter("@DurationUnitTypeId",		feature.DurationUnitTypeId);
			updateParameters[9] = new SqlParameter("@PriorityTypeId",			feature.PriorityTypeId);
			updateParameters[10] = new SqlParameter("@StatusTypeId",			feature.StatusTypeId);
			updateParameters[11] = new SqlParameter("@PercentComplete",			feature.PercentComplete);
			updateParameters[12] = new SqlParameter("@StartDate",				feature.StartDate);
			updateParameters[13] = new SqlParameter("@DueDate",					feature.DueDate);
			updateParameters[14] = new SqlParameter("@Notes",					feature.Notes);
			updateParameters[15] = new SqlParameter("@RequestedById",			feature.RequestedById);
			updateParameters[16] = new SqlParameter("@ActualDuration",			feature.ActualDuration);
			updateParameters[17] = new SqlParameter("@ActualUnitTypeId",		feature.ActualUnitTypeId);
			updateParameters[18] = new SqlParameter("@CompletionDate",			feature.CompletionDate);
			// With forceUpdate false, the timestamp that GetByFeatureId loaded goes back to the
			// procedure. With true, NULL is sent.
			if(forceUpdate)
			{
				updateParameters[19] = new SqlParameter("@LastUpdated",			DBNull.Value);
			}
			else
			{
				updateParameters[19] = new SqlParameter("@LastUpdated",			feature.LastUpdated);
			}
			// Setting SqlDbType.Timestamp after construction gives both branches the same
			// parameter type, whatever value was passed.
			updateParameters[19].SqlDbType = SqlDbType.Timestamp;

			// ExecuteNonQuery returns the number of affected rows. Zero raises
			// RecordNotUpdatedException before the notification call, so a failed update is never
			// passed on.
			int rowsAffected = SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, this.UpdateSPName, updateParameters);
			if(rowsAffected == 0)
			{
				throw new RecordNotUpdatedException();
			}

			NotificationServices.ProcessNotifications(oldFeature, feature);
		}

		/// <summary>
		/// deletes a Feature from the database
		/// </summary>
		/// <param name="featureId">the FeatureId of the Feature to delete from the database</param>
		public override void Delete(int featureId)
		{
			// Reloading the feature gives the notification a full copy of the row that is about to
			// be removed.
			Features features = new Features();
			Feature existingFeature = features.GetByFeatureId(featureId);
			// A feature that is already gone leaves nothing to delete or notify.
			if(existingFeature == null)
				return;
			// DeleteAllAttachments runs on the loaded feature before the row itself is deleted.
			existingFeature.DeleteAllAttachments();

			base.Delete(existingFeature.FeatureId);

			// The loaded object still holds the deleted values, so it serves as the old state,
			// with null as the new state.
			NotificationServices.ProcessNotifications(existingFeature, null);
		}
		#endregion
	}
}
