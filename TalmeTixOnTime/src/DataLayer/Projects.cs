/*
 * Project holds one project row, and ParentId links it to another project. Projects maps Project
 * objects onto the insert, update and select procedures. AddProject returns the new id through an
 * output parameter. GetProjectSummary passes the summary procedure's DataSet back unchanged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TalmeTix.Common.Utilities;
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for Project.
	/// </summary>
	public class Project
	{
		public int			ProjectId;
		public int			ParentId;
		public string		Name;
		public string		Description;
		public DateTime StartDate;
		public DateTime DueDate;
		public bool			IsActive;
		public Project()
		{}
	}
	
	/// <summary>
	/// Summary description for Projects.
	/// </summary>
	public class Projects : BaseDataClass
	{
		public Projects()
		{
			SelectSPName =	"spS_Projects";
			DeleteSPName =	"spD_Projects";
			InsertSPName =	"spI_Projects";
			UpdateSPName =	"spU_Projects";
			IdFieldName =		"ProjectId";
		}

		public Project GetByProjectId(int projectId)
		{
			DataSet dSet = GetById(projectId);
			// The result is null unless exactly one row matches.
			if (dSet.Tables[0].Rows.Count != 1) 
			{
				return null;
			}

			Project proj = new Project();
			proj.ProjectId	= (int)dSet.Tables[0].Rows[0]["ProjectId"];
			// ParentId, StartDate, DueDate and IsActive are cast directly, so a null column
			// throws. Name and Description go through ToString, so a DBNull there becomes an empty
			// string.
			proj.ParentId		= (int)dSet.Tables[0].Rows[0]["ParentId"];
			proj.Name				= dSet.Tables[0].Rows[0]["Name"].ToString();
			proj.Description	= dSet.Tables[0].Rows[0]["Description"].ToString();
			proj.StartDate		= (DateTime)dSet.Tables[0].Rows[0]["StartDate"];
			proj.DueDate		= (DateTime)dSet.Tables[0].Rows[0]["DueDate"];
			proj.IsActive		= (bool)dSet.Tables[0].Rows[0]["IsActive"];
			return proj;
		}

		public int AddProject(Project project)
		{
			SqlParameter[] paramArray = 
			{
				new SqlParameter("@" + IdFieldName,	SqlDbType.Int), 
				new SqlParameter("@ParentId",				project.ParentId),
				new SqlParameter("@Name",						project.Name),
				new SqlParameter("@Description",		project.Description),
				new SqlParameter("@StartDate",			project.StartDate),
				new SqlParameter("@DueDate",				project.DueDate),
				new SqlParameter("@IsActive",				project.IsActive),
			};
			paramArray[0].Direction = ParameterDirection.Output;

			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, InsertSPName, paramArray);
			return Convert.ToInt32(paramArray[0].Value);
		}

		public void UpdateProject(Project project)
		{
			SqlParameter[] paramArray = 
			{
				new SqlParameter("@" + IdFieldName,	project.ProjectId),
				new SqlParameter("@ParentId",				project.ParentId),
				new SqlParameter("@Name",						project.Name),
				new SqlParameter("@Description",		project.Description),
				new SqlParameter("@StartDate",			project.StartDate),
				new SqlParameter("@DueDate",				project.DueDate),
				new SqlParameter("@IsActive",				project.IsActive),
			};
			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, UpdateSPName, paramArray);
		}

		public DataSet GetProjectSummary()
		{
			// This uses a different SqlHelper overload from the other calls: it passes the
			// procedure name without a CommandType.
			return SqlHelper.ExecuteDataset(ConnectionString, "spS_Projects_Summary");
		}
	}
}
