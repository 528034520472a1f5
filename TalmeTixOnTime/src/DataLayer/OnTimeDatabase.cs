using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Text;
using TalmeTix.Common.Data;
using TalmeTix.Common.Utilities;

namespace TalmeTix.OnTime.DataLayer
{

	/// <summary>
	/// This class manages interactions with the database not tied to a specific table.
	/// These tasks include creating a database and executing a set w/o return of sql statements.
	/// </summary>
	public class OnTimeDatabase
	{
		private string connectionString;
		
		/// <summary>
		/// The connection string to use (does not include database name).
		/// </summary>
		public string ConnectionString 
		{ 
			get
			{
				return connectionString;
			}
			set
			{
				connectionString = value;
			}
		}

		/// <summary>
		/// The default constructor
		/// </summary>
		/// <param name="conString"></param>
		public OnTimeDatabase(string conString)
		{
			ConnectionString = conString;
		}

		/// <summary>
		/// This method attempts to open a connection with the pass connection string.
		/// </summary>
		/// <returns>True if the connection could be opened, else false.</returns>
		public bool CanConnect()
		{
			// Attempt to open a connection.
			SqlConnection con = new SqlConnection(connectionString);
			try
			{
				con.Open();
				return true;
			} 
			catch 
			{
				return false;
			} 
			finally
			{
				if (con.State == ConnectionState.Open)
					con.Close();
			}
		}

		/// <summary>
		/// This method creates a new database.
		/// </summary>
		/// <param name="dbName"></param>
		public void CreateNewDatabase(string dbName)
		{
			// Any ']' in the name is doubled so the name stays inside the bracket-quoted
			// identifier; a null name becomes an empty one.
			string sql = "CREATE DATABASE [" + (dbName == null ? "" : dbName.Replace("]", "]]")) + "]";

			SqlConnection con = new SqlConnection(connectionString);
			con.Open();
			try 
			{
				try 
				{
					SqlHelper.ExecuteNonQuery(con, CommandType.Text, sql);

					// Change to the new db.
					con.ChangeDatabase(dbName);

					// The database itself is created outside the transaction, so a failing script
					// rolls back the tables and data but leaves an empty database behind.
					SqlTransaction trans = con.BeginTransaction();

					try 
					{
						// Load the db creation script.
						string script = GetEmbeddedTextFile("DbCreationScript.sql");
						// Scripts are split on every ';', so a semicolon inside a string literal
						// or procedure body would cut a statement in two.
						foreach (string commText in script.Split(new Char[] {';'}))
							SqlHelper.ExecuteNonQuery(trans, CommandType.Text, commText);

						// Load the db data script.
						script = GetEmbeddedTextFile("DbDataScript.sql");
						foreach (string commText in script.Split(new Char[] {';'}))
							SqlHelper.ExecuteNonQuery(trans, CommandType.Text, commText);

						// Create the default admin account.
						StringBuilder acctScript = new StringBuilder();
						acctScript.Append("Insert Into [dbo].[Users] ([FirstName], [LastName], [Email], [LoginId], [Password], [WindowsId], [UseWindowsAuth], [BuiltInAccount], SecurityRoleId, [SettingsXml]) ");
						acctScript.Append("Values ('Administrator', '', '', 'admin','");
						// The admin account starts with the hash of an empty password, so it can
						// log in with a blank password until one is set.
						acctScript.Append(Security.ComputeHash(""));
						acctScript.Append("', '', 0, 1, 1, '')");
						SqlHelper.ExecuteNonQuery(trans, CommandType.Text, acctScript.ToString());

						// Schema, seed data and the admin account commit together, so none of them
						// is kept if any step throws a SqlException.
						trans.Commit();
					} 
					catch (SqlException sex) 
					{
						// Output the error.
						foreach (SqlError e in sex.Errors)
							Console.WriteLine(e.Message);

						trans.Rollback();

						// Rethrowing with 'throw sex' resets the stack trace to this line.
						throw sex;
					}
				}
				catch (Exception e)
				{
					throw e;
				}
			} 
			finally 
			{
				if (con.State == ConnectionState.Open)
					con.Close();
			}
		}

		/// <summary>
		/// Retrieves the given embedded text file from the current assembly.
		/// </summary>
		/// <param name="name">The text file name; no path needed.</param>
		private string GetEmbeddedTextFile(string name)
		{
			try 
			{
				Assembly a = Assembly.GetExecutingAssembly();
				// Resource names are the assembly name plus the file name, so the scripts must be
				// embedded at the assembly's root namespace; a wrong name gives a null stream and
				// the reader throws.
				Stream s = a.GetManifestResourceStream(a.GetName().Name + "." + name);

				using (StreamReader sr = new StreamReader(s))
				{
					return sr.ReadToEnd();
				}
			}
			catch(Exception e) 
			{
				throw e;
			}
		}

		/// <summary>
		/// This method retrieves the version of the database.
		/// </summary>
		public int GetDatabaseVersion()
		{
			SqlConnection con = new SqlConnection(connectionString);
			SqlCommand cmd = new SqlCommand("Select DatabaseVersion From ApplicationInfo", con);

			try
			{
				con.Open();
				// Any failure, including a missing ApplicationInfo table or a non-integer value,
				// is reported as UnknownDBVersionException with the cause inside.
				return (int)cmd.ExecuteScalar();
			}
			catch(Exception e) 
			{
				throw new UnknownDBVersionException(e);
			}
			finally 
			{
				if (con.State == ConnectionState.Open)
					con.Close();
			}
		}

		/// <summary>
		/// This method retrieves the name of the database in the connection string.
		/// </summary>
		public string GetDatabaseName()
		{
			// The match is case-sensitive and assumes the key is present; if "database=" is absent
			// IndexOf gives -1, so the result starts at the ninth character of the whole string.
			// For "server=x;database=OnTime;uid=a" the result is "OnTime".
			string subStr = connectionString.Substring(connectionString.IndexOf("database=") + 9);
			int end = subStr.IndexOf(';');
			return end < 0 ? subStr : subStr.Substring(0, end);
		}

		/// <summary>
		/// This method executes the commands needed for a database upgrade.
		/// </summary>
		/// <returns>False if attempt failed, else true</returns>
		public bool UpgradeDatabase(int fromVersion)
		{
			SqlConnection con = new SqlConnection(connectionString);
			try
			{
				con.Open();
				SqlTransaction trans = con.BeginTransaction();

				try 
				{
					// Each case falls through the later steps by calling them itself, so every
					// upgrade from an older version runs all newer steps in order within one
					// transaction.
					switch (fromVersion) 
					{
						case 1000:
							// Add v1.1 changes
							UpgradeDatabaseTo1100(trans);

							// Update everything that follows.
							UpgradeDatabaseTo2000(trans);
							UpgradeDatabaseTo2100(trans);
							UpgradeDatabaseTo3000(trans);
							break;
						case 1100:
							// Add v2.0 changes
							UpgradeDatabaseTo2000(trans);

							// Update everything that follows.
							UpgradeDatabaseTo2100(trans);
							UpgradeDatabaseTo3000(trans);
							break;
						case 2000:
							// Add v2.1 changes
							UpgradeDatabaseTo2100(trans);

							// Update everything that follows.
							UpgradeDatabaseTo3000(trans);
							break;
						case 2100:
							// Add v3.0 data & schema changes
							UpgradeDatabaseTo3000(trans);
							break;
						// An unknown or current version runs nothing, commits an empty transaction
						// and still returns true.
						default:
							break;
					}			
			
					// All steps share one commit, so a failure in any later step also undoes the
					// earlier ones.
					trans.Commit();
					return true;
				} 
					// Upgrading isn't vital to usage; therefore, ignore other errors.
				catch (Exception e)
				{
					// Errors are traced and turned into a false return rather than thrown, so
					// callers only learn that the upgrade failed.
					Trace.WriteLine(e.Message);
					trans.Rollback();
					return false;
				}
			}
				// Upgrading isn't vital to usage; therefore, ignore other errors.
			catch 
			{
				return false;
			}
			finally 
			{
				if (con.State == ConnectionState.Open)
					con.Close();
			}
		}

		/// <summary>
		/// This method executes the commands need for an upgrade of the database
		/// to version 1.1.
		/// </summary>
		private void UpgradeDatabaseTo1100(SqlTransaction trans)
		{
			try 
			{
				// Add v1.1 schema changes
				string script = GetEmbeddedTextFile("v1100changes.sql");
				foreach (string commText in script.Split(new Char[] {';'}))
					SqlHelper.ExecuteNonQuery(trans, CommandType.Text, commText);

				// Add v1.1 data changes
				script = GetEmbeddedTextFile("v1100data.sql");
				foreach (string commText in script.Split(new Char[] {';'}))
					SqlHelper.ExecuteNonQuery(trans, CommandType.Text, commText);

				// Now we need to loop through each user account and update its password to 
				// the hashed format
				DataSet dSet = SqlHelper.ExecuteDataset(trans, CommandType.StoredProcedure, "spS_users");
				// Each stored password is replaced by its hash, so this step must run only once
				// per database; running it again would hash the hashes.
				foreach (DataRow row in dSet.Tables[0].Rows) 
				{
					// The hash and the id are pasted into the SQL text, which relies on the hash
					// holding no quote character.
					string sql = "Update [Users] Set [Password] = '" + Security.ComputeHash(row["Password"].ToString()) + "'";
					sql += " Where UserId = " + row["UserId"].ToString();
					SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql);
				}
			} 
				// Upgrading isn't vital to usage; therefore, ignore other errors.
			catch (SqlException sex) 
			{
				// Output the error.
				foreach (SqlError err in sex.Errors)
					Console.WriteLine(err.Message);
				throw sex;
			}
		}

		/// <summary>
		/// This method executes the commands need for an upgrade of the database
		/// to version 2.0.
		/// </summary>
		private void UpgradeDatabaseTo2000(SqlTransaction trans)
		{
			try 
			{
				// Add v2.0 schema changes
				string script = GetEmbeddedTextFile("v2000changes.sql");
				foreach (string commText in script.Split(new Char[] {';'}))
					SqlHelper.ExecuteNonQuery(trans, CommandType.Text, commText);

				// Add v2.0 data changes
				script = GetEmbeddedTextFile("v2000data.sql");
				foreach (string commText in script.Split(new Char[] {';'}))
					SqlHelper.ExecuteNonQuery(trans, CommandType.Text, commText);
			} 
				// Upgrading isn't vital to usage; therefore, ignore other errors.
			catch (SqlException sex) 
			{
				// Output the error.
				foreach (SqlError err in sex.Errors)
					Console.WriteLine(err.Message);
				throw sex;
			}
		}

		/// <summary>
		/// This method executes the commands need for an upgrade of the database
		/// to version 2.1.
		/// </summary>
		private void UpgradeDatabaseTo2100(SqlTransaction trans)
		{
			try 
			{
				// Add v2.1 schema changes
				string script = GetEmbeddedTextFile("v2100changes.sql");
				foreach (string commText in script.Split(new Char[] {';'}))
					SqlHelper.ExecuteNonQuery(trans, CommandType.Text, commText);

				// Add v2.1 data changes
				script = GetEmbeddedTextFile("v2100data.sql");
				foreach (string commText in script.Split(new Char[] {';'}))
					SqlHelper.ExecuteNonQuery(trans, CommandType.Text, commText);
			} 
				// Upgrading isn't vital to usage; therefore, ignore other errors.
			catch (SqlException sex) 
			{
				// Output the error.
				foreach (SqlError err in sex.Errors)
					Console.WriteLine(err.Message);
				throw sex;
			}
		}

		/// <summary>
		/// This method executes the commands need for an upgrade of the database
		/// to version 3.0.
		/// </summary>
		private void UpgradeDatabaseTo3000(SqlTransaction trans)
		{
			// Holds the last statement sent, so the failing statement can be written out with the
			// SQL errors.
			string textOfFailedExecuteNonQuery = "";

			try 
			{
				// Add v3.0 schema changes
				string script = GetEmbeddedTextFile("v3000changes.sql");
				foreach (string commText in script.Split(new Char[] {';'})) 
				{
					textOfFailedExecuteNonQuery = commText;
					SqlHelper.ExecuteNonQuery(trans, CommandType.Text, commText);
				}

				// Add v3.0 data changes
				script = GetEmbeddedTextFile("v3000data.sql");
				foreach (string commText in script.Split(new Char[] {';'})) 
				{
					textOfFailedExecuteNonQuery = commText;
					SqlHelper.ExecuteNonQuery(trans, CommandType.Text, commText);
				}
			} 
				// Upgrading isn't vital to usage; therefore, ignore other errors.
			catch (SqlException sex) 
			{
				// Output the error.
				foreach (SqlError err in sex.Errors)
					Console.WriteLine(err.Message);
				Console.WriteLine(textOfFailedExecuteNonQuery);
				throw sex;
			}
		}
	}

	/// <summary>
	/// This class is a specialization of Exception which indicates that the
	/// version of the database is unknown.
	/// </summary>
	public class UnknownDBVersionException : Exception
	{
		/// <summary>
		/// Thrown when the version cannot be read, with the underlying cause available through
		/// InnerException.
		/// </summary>
		public UnknownDBVersionException() : base("Database version unknown")
		{}

		public UnknownDBVersionException(Exception innerException) : base("Database version unknown", innerException)
		{}
	}

}
