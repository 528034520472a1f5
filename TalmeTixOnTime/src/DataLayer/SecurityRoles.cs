/*
 * SecurityRole mirrors one role row, and SecurityRoles provides the lookup, insert, update and
 * listing of roles. SecurityFeatures lists features along with their access state for one role.
 * SecurityRoleFeatures stores role-to-feature links, and its IdFieldName is the role id, so the
 * inherited GetById returns every link of a role. SecurityPermissions combines these. A role
 * flagged IsAdmin passes every check. For other roles, the constructor loads the role's feature
 * ids once into a sorted list that the instance HasPermission searches, while the static
 * HasPermission queries the database on every call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TalmeTix.Common.Utilities;
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for SecurityRole.
	/// </summary>
	public class SecurityRole
	{
		public int			SecurityRoleId;
		public string		RoleName;
		public bool			IsAdmin;
		public SecurityRole()
		{}
	}
	
	/// <summary>
	/// Summary description for SecurityRoles.
	/// </summary>
	public class SecurityRoles : BaseDataClass
	{
		public SecurityRoles()
		{
			SelectSPName =	"spS_SecurityRoles";
			DeleteSPName =	"spD_SecurityRoles";
			InsertSPName =	"spI_SecurityRoles";
			UpdateSPName =	"spU_SecurityRoles";
			IdFieldName =		"SecurityRoleId";
		}

		public SecurityRole GetBySecurityRoleId(int securityRoleId)
		{
			// This calls the select procedure with an explicit @SecurityRoleId parameter instead
			// of using the inherited GetById.
			SqlParameter[] paramArray = new SqlParameter[] 
			{
				new SqlParameter("@SecurityRoleId", securityRoleId),
			};
			DataSet dSet = SqlHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, SelectSPName, paramArray);
			// The result is null unless exactly one row matches.
			if (dSet.Tables[0].Rows.Count != 1) 
			{
				return null;
			}

			SecurityRole secRole = new SecurityRole();
			secRole.IsAdmin					= (bool)dSet.Tables[0].Rows[0]["IsAdmin"];
			secRole.RoleName				= dSet.Tables[0].Rows[0]["RoleName"].ToString();
			secRole.SecurityRoleId	= (int)dSet.Tables[0].Rows[0]["SecurityRoleId"];
			return secRole;
		}

		public override void Delete(int securityRoleId)
		{
			base.Delete(securityRoleId);
		}
		
		public int AddSecurityRole(SecurityRole securityRole)
		{
			SqlParameter[] paramArray = 
				{
					new SqlParameter("@" + IdFieldName,	SqlDbType.Int), 
					new SqlParameter("@IsAdmin",					securityRole.IsAdmin),
					new SqlParameter("@RoleName",					securityRole.RoleName)
				};
			// The new role id comes back through this output parameter.
			paramArray[0].Direction = ParameterDirection.Output;

			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, InsertSPName, paramArray);
			return Convert.ToInt32(paramArray[0].Value);
		}

		public void UpdateSecurityRole(SecurityRole securityRole)
		{
			SqlParameter[] paramArray = 
				{
					new SqlParameter("@" + IdFieldName,	securityRole.SecurityRoleId),
					new SqlParameter("@IsAdmin",					securityRole.IsAdmin),
					new SqlParameter("@RoleName",					securityRole.RoleName)
				};

			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, UpdateSPName, paramArray);
		}

		/// <summary>
		/// With includeAdmins false, DataTools.CopySubTable keeps only rows matching "IsAdmin = 0";
		/// with true, the first table is returned as is.
		/// </summary>
		public DataTable GetAllDataSet(bool includeAdmins)
		{
			if (includeAdmins) 
			{
				return GetAllDataSet().Tables[0];
			}
			DataSet dSet = GetAllDataSet();
			return DataTools.CopySubTable(dSet.Tables[0], "IsAdmin = 0", "");
		}

		public bool IsRoleUsed(int SecurityRoleId) 
		{
			SqlParameter[] paramArray = new SqlParameter[] 
				{ 
					new SqlParameter("@SecurityRoleId",	SecurityRoleId),
				};
			// The cast requires the procedure to return a non-null bit value.
			return (bool)SqlHelper.ExecuteScalar(ConnectionString, CommandType.StoredProcedure, "spS_SecurityRole_IsUsed", paramArray);
		}

	}


	//******************************************************************

	public class SecurityFeatures : BaseDataClass
	{
		public SecurityFeatures()
		{
			SelectSPName =	"spS_SecurityFeatures";
			IdFieldName =		"SecurityFeatureId";
		}

		public DataSet GetAllWithRoleAccessInfo(int securityRoleId)
		{
			SqlParameter[] paramArray = 
			{
				new SqlParameter("@SecurityRoleId", securityRoleId),
			};
			return SqlHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, "spS_SecurityFeatures_WithRoleAccessInfo", paramArray);
		}

	}

	//******************************************************************

	public class SecurityRoleFeatures : BaseDataClass
	{
		public SecurityRoleFeatures()
		{
			SelectSPName =	"spS_SecurityRoleFeatures";
			InsertSPName =	"spI_SecurityRoleFeatures";
			DeleteSPName =	"spD_SecurityRoleFeatures";
			// The role id is the id field here, so GetById returns all of a role's feature links;
			// SecurityPermissions relies on this.
			IdFieldName =		"SecurityRoleId";
		}

		public DataSet GetByRoleAndFeature(int securityRoleId, int securityFeatureId)
		{
			SqlParameter[] paramArray = 
				{
					new SqlParameter("@SecurityRoleId", securityRoleId),
					new SqlParameter("@SecurityFeatureId", securityFeatureId),
				};
			return	SqlHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, SelectSPName, paramArray);
		}

		public void AddNewRoleFeature(int securityRoleId, int securityFeatureId)
		{
			SqlParameter[] paramArray = 
				{
					new SqlParameter("@SecurityRoleId", securityRoleId),
					new SqlParameter("@SecurityFeatureId", securityFeatureId),
				};
			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, InsertSPName, paramArray);
		}

		/// <summary>
		/// Passing both ids removes a single role-feature link.
		/// </summary>
		public void Delete(int securityRoleId, int securityFeatureId)
		{
			SqlParameter[] paramArray = new SqlParameter[] 
				{
					new SqlParameter("@SecurityRoleId", securityRoleId),
					new SqlParameter("@SecurityFeatureId", securityFeatureId),
				};
			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, DeleteSPName, paramArray);
		}

		/// <summary>
		/// This sends only the role id, to the same delete procedure the two-argument overload
		/// uses.
		/// </summary>
		public override void Delete(int securityRoleId)
		{
			SqlParameter[] paramArray = new SqlParameter[] 
				{
					new SqlParameter("@SecurityRoleId", securityRoleId),
				};
			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, DeleteSPName, paramArray);
		}
	}

	//******************************************************************

	/// <summary>
	/// The SecurityPermissions class provides a simple, quick, and clean mechanism to determine permissions
	/// for specific features.  It expects that the caller passes the security role id.
	/// </summary>
	public class SecurityPermissions
	{
		private System.Collections.ArrayList permissionsArray;
		private bool isAdmin;
		private int	securityRoleId;

		public SecurityPermissions(int securityRoleId)
		{
			this.securityRoleId = securityRoleId;

			// Check to see if this user has admin rights.
			SecurityRoles securityRoles = new SecurityRoles();
			SecurityRole role = securityRoles.GetBySecurityRoleId(securityRoleId);
			if ((role != null) && (role.IsAdmin)) 
			{
				// Returning early leaves permissionsArray null, so isAdmin must always be checked
				// before the list is used, as the instance HasPermission does.
				isAdmin = true;
				return;
			}

			// Build up a list of ids of all the features which this role has access to.
			isAdmin = false;
			permissionsArray = new System.Collections.ArrayList();
			SecurityRoleFeatures roleFeatures = new SecurityRoleFeatures();
			DataSet dSet = roleFeatures.GetById(securityRoleId);
			// Checking for a table guards against a result set that contains no tables.
			if (dSet.Tables.Count > 0) 
			{
				foreach (DataRow row in dSet.Tables[0].Rows) 
				{
					// The values stay boxed as they come from the row. BinarySearch later compares
					// them with a boxed int, so the column must hold ints or the comparison
					// throws.
					permissionsArray.Add(row["SecurityFeatureId"]);
				}
			}

			// Sort the array to allow quicker searches.
			permissionsArray.Sort();
		}

		/// <summary>
		/// This method returns whether a particular role has permission to a particular feature.
		/// </summary>
		/// <param name="securityRoleId"></param>
		/// <param name="securityFeatureId"></param>
		/// <returns></returns>
		public static bool HasPermission(int securityRoleId, SecuredFeatureIds securityFeatureId)
		{
			// Each call runs up to two queries: one for the role and one for the single
			// role-feature link.
			SecurityRoles securityRoles = new SecurityRoles();
			SecurityRole role = securityRoles.GetBySecurityRoleId(securityRoleId);
			if ((role != null) && (role.IsAdmin)) 
			{
				return true;
			}

			SecurityRoleFeatures roleFeatures = new SecurityRoleFeatures();
			DataSet dSet = roleFeatures.GetByRoleAndFeature(securityRoleId, (int)securityFeatureId);
			try 
			{
				// If the result has no tables, Tables[0] throws; the catch below turns that into
				// false.
				if (dSet.Tables[0].Rows.Count > 0)
					return true;
				else
					return false;
			}
			catch
			{
				return false;
			}
		}

		public bool HasPermission(SecuredFeatureIds securityFeatureId)
		{
			if (isAdmin) 
				return true;

			// The binary search needs the sort done in the constructor. For example, ids 7, 2 and
			// 5 sort to 2, 5, 7; searching 5 returns index 1, which grants permission, while
			// searching 4 returns a negative number, which denies it.
			if (permissionsArray.BinarySearch((int)securityFeatureId) < 0)
				return false;

			return true;
		}

		public bool IsAdmin()
		{
			return isAdmin;
		}
	}
}
