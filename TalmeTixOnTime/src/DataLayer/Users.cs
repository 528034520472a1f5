/*
 * Loads and saves user accounts through stored procedures. Each result row becomes a User, with
 * its settings XML deserialized and its permissions built from the role id. Users can be found by
 * numeric id, login id or Windows id, and each of these lookups returns null unless exactly one
 * row comes back. Add and update send all twelve columns, with the settings object serialized to
 * XML. UpdateUserSettings sends real values only for id and settings and passes DBNull for the
 * rest. A plain-text count query reports active users.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer
{
    public class User
    {
        public const int CurrentUserPlaceHolderId = -1;
        public int UserId;
        public string FirstName;
        public string LastName;
        public string Email;
        public string WindowsId;
        public string LoginId;
        public string Password;
        public bool UseWindowsAuth;
        public bool BuiltInAccount;
        public bool IsActive;
        public int SecurityRoleId;
        public Settings.UserSettings Settings;
        public SecurityPermissions Permissions;

		/// <summary>
		/// This runs before any field is assigned, so Permissions is built here for SecurityRoleId
		/// 0; UserFromDataRow rebuilds it once the real role id is known.
		/// </summary>
		public User()
		{
			Settings = new Settings.UserSettings();
            Permissions = new SecurityPermissions(this.SecurityRoleId);
		}
    }

	public class Users : BaseDataClass
	{
		public Users()
		{
			SelectSPName = "spS_Users";
			DeleteSPName = "spD_Users";
			InsertSPName = "spI_Users";
			UpdateSPName = "spU_Users";
            IdFieldName = "UserId";
		}
        public DataSet GetUserNames()
        {
            return SqlHelper.ExecuteDataset(ConnectionString, "spS_Users_Names");
        }

        public User GetByUserId(int userId)
        {
            DataSet ds = base.GetById(userId);

            if (ds.Tables[0].Rows.Count != 1)
                return null;

            return UserFromDataRow(ds.Tables[0].Rows[0]);
        }

        public User GetByLoginId(string loginId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, "spS_Users_ByLoginId", new SqlParameter("@LoginId", loginId));

            // As with the id lookup, a login id that matches no row or several rows gives null.
            if (ds.Tables[0].Rows.Count != 1)
                return null;

            return UserFromDataRow(ds.Tables[0].Rows[0]);
        }

        public User GetByWindowsId(string windowsId)
        {
            DataSet ds = SqlHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, "spS_Users_ByWindowsId", new SqlParameter("@WindowsId", windowsId));

            if (ds.Tables[0].Rows.Count != 1)
                return null;

            return UserFromDataRow(ds.Tables[0].Rows[0]);
        }

        public int AddUser(User user)
        {
            SqlParameter[] spParams = new SqlParameter[12];
            // SqlDbType.Int is given explicitly because an output parameter has no value to infer
            // its type from.
            spParams[0] = new SqlParameter("@" + IdFieldName, SqlDbType.Int);
            spParams[0].Direction = ParameterDirection.Output;
            spParams[1] = new SqlParameter("@FirstName", user.FirstName);
            spParams[2] = new SqlParameter("@LastName", user.LastName);
            spParams[3] = new SqlParameter("@Email", user.Email);
            spParams[4] = new SqlParameter("@LoginId", user.LoginId);
            spParams[5] = new SqlParameter("@Password", user.Password);
            spParams[6] = new SqlParameter("@WindowsId", user.WindowsId);
            spParams[7] = new SqlParameter("@UseWindowsAuth", user.UseWindowsAuth);
            spParams[8] = new SqlParameter("@BuiltInAccount", user.BuiltInAccount);
            // All settings are stored as one XML string from UserSettings.Serialize, so
            // user.Settings must not be null here.
            spParams[9] = new SqlParameter("@SettingsXml", user.Settings.Serialize());
            spParams[10] = new SqlParameter("@IsActive", user.IsActive);
            spParams[11] = new SqlParameter("@SecurityRoleId", user.SecurityRoleId);
            SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, InsertSPName, spParams);

            return Convert.ToInt32(spParams[0].Value);
        }

        public void UpdateUser(User user)
        {
            SqlParameter[] spParams = new SqlParameter[12];
            // In an update the id is an input value that selects the row, not an output.
            spParams[0] = new SqlParameter("@" + IdFieldName, user.UserId);
            spParams[1] = new SqlParameter("@FirstName", user.FirstName);
            spParams[2] = new SqlParameter("@LastName", user.LastName);
            spParams[3] = new SqlParameter("@Email", user.Email);
            spParams[4] = new SqlParameter("@LoginId", user.LoginId);
            spParams[5] = new SqlParameter("@Password", user.Password);
            spParams[6] = new SqlParameter("@WindowsId", user.WindowsId);
            spParams[7] = new SqlParameter("@UseWindowsAuth", user.UseWindowsAuth);
            spParams[8] = new SqlParameter("@BuiltInAccount", user.BuiltInAccount);
            spParams[9] = new SqlParameter("@SettingsXml", user.Settings.Serialize());
            spParams[10] = new SqlParameter("@IsActive", user.IsActive);
            spParams[11] = new SqlParameter("@SecurityRoleId", user.SecurityRoleId);
            SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, UpdateSPName, spParams);
        }

		public void UpdateUserSettings(User user)
		{
			// Settings XML sits at index 1 here rather than 9, which doesn't matter because
			// parameters are matched by name. The other ten columns are sent as DBNull, so what
			// happens to them depends on how the update procedure handles null arguments.
			SqlParameter[] spParams = new SqlParameter[12];
			spParams[0] = new SqlParameter("@" + IdFieldName, user.UserId);
			spParams[1] = new SqlParameter("@SettingsXml", user.Settings.Serialize());
			spParams[2] = new SqlParameter("@FirstName", System.DBNull.Value);
			spParams[3] = new SqlParameter("@LastName", System.DBNull.Value);
			spParams[4] = new SqlParameter("@Email", System.DBNull.Value);
			spParams[5] = new SqlParameter("@LoginId", System.DBNull.Value);
			spParams[6] = new SqlParameter("@Password", System.DBNull.Value);
			spParams[7] = new SqlParameter("@WindowsId", System.DBNull.Value);
			spParams[8] = new SqlParameter("@UseWindowsAuth", System.DBNull.Value);
			spParams[9] = new SqlParameter("@BuiltInAccount", System.DBNull.Value);
			spParams[10] = new SqlParameter("@IsActive", System.DBNull.Value);
			spParams[11] = new SqlParameter("@SecurityRoleId", System.DBNull.Value);
			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, UpdateSPName, spParams);
		}

        private User UserFromDataRow(DataRow userRow)
        {
            User user = new User();
			user.UserId = (int) userRow["UserId"];
			// These direct string, bool and int casts throw InvalidCastException if the column
			// holds DBNull.
			user.FirstName = (string)userRow["FirstName"];
			user.LastName = (string)userRow["LastName"];
			user.Email = (string)userRow["Email"];
			user.LoginId = (string)userRow["LoginId"];
			user.Password = (string)userRow["Password"];
			user.WindowsId = (string)userRow["WindowsId"];
			user.UseWindowsAuth = (bool)userRow["UseWindowsAuth"];
			user.BuiltInAccount = (bool)userRow["BuiltInAccount"];
			user.SecurityRoleId = (int)userRow["SecurityRoleId"];
			user.IsActive = (bool)userRow["IsActive"];
			string settingsXml = (string)userRow["SettingsXml"];
			// An empty settings column skips deserialization and keeps the default UserSettings
			// the User constructor created.
			if (settingsXml != "")
			{
				user.Settings = Settings.UserSettings.DeSerialize(settingsXml);
			}

			// Makes sure callers always get a non-null Settings, even if deserialization hands
			// back null.
			if (user.Settings == null)
			{
				user.Settings = new TalmeTix.OnTime.Settings.UserSettings();
			}
            // Must follow the SecurityRoleId assignment above, replacing the role-0 permissions
            // from the constructor.
            user.Permissions = new SecurityPermissions(user.SecurityRoleId);

			return user;
        }

        public int GetActiveUserCount()
        {
            string sqlCmd = "Select count(*) From Users Where IsActive = 1";
            // The count is reduced by one before it is returned: with 5 active rows the method
            // returns 4, and with no active rows it returns -1.
            return ((int) SqlHelper.ExecuteScalar(ConnectionString, CommandType.Text, sqlCmd)) - 1;
        }
    }
}
