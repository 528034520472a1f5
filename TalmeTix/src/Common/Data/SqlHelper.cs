/*
 * Runs SQL commands through SqlClient in three ways: on a connection it opens from a connection
 * string, on an open connection the caller passes in, or inside the caller's transaction. Every
 * path builds its command with PrepareCommand, which attaches the parameters and turns null input
 * values into DBNull. After a command runs, its parameters are cleared, so the same SqlParameter
 * objects can be added to another command. The connection-string overloads open and dispose their
 * own connection, except ExecuteReader. That method hands the connection to the returned reader,
 * which closes it.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace TalmeTix.Common.Data
{
	/// <summary>
	/// Runs stored procedures and SQL text through System.Data.SqlClient, from a connection
	/// string, an open connection or a transaction.
	/// </summary>
	public sealed class SqlHelper
	{
		/// <summary>
		/// The class is never instantiated; every member is static.
		/// </summary>
		private SqlHelper()
		{
		}

		/// <summary>
		/// Builds the command; a null input value is sent to the server as NULL.
		/// </summary>
		private static SqlCommand PrepareCommand(SqlConnection connection, SqlTransaction transaction, CommandType commandType, string commandText, SqlParameter[] commandParameters)
		{
			// transaction may be null; when it is given, it must belong to connection.
			SqlCommand command = new SqlCommand(commandText, connection, transaction);
			command.CommandType = commandType;
			if (commandParameters != null)
			{
				foreach (SqlParameter p in commandParameters)
				{
					// Output and ReturnValue parameters are left alone, since the server fills
					// them.
					if (p.Value == null && (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput))
					{
						// SqlClient treats a parameter whose Value is null as not supplied, so
						// null is replaced by DBNull to send an explicit NULL.
						p.Value = DBNull.Value;
					}
					command.Parameters.Add(p);
				}
			}
			return command;
		}

		private static DataSet Fill(SqlCommand command)
		{
			DataSet ds = new DataSet();
			SqlDataAdapter da = new SqlDataAdapter(command);
			da.Fill(ds);
			// Clearing detaches the parameters so the caller can reuse them in another command;
			// output values stay readable on the SqlParameter objects.
			command.Parameters.Clear();
			return ds;
		}

		public static DataSet ExecuteDataset(string connectionString, string spName)
		{
			return ExecuteDataset(connectionString, CommandType.StoredProcedure, spName);
		}

		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (SqlConnection connection = new SqlConnection(connectionString))
			{
				connection.Open();
				// The DataSet is fully loaded before the using block closes the connection, even
				// when Fill throws.
				return Fill(PrepareCommand(connection, null, commandType, commandText, commandParameters));
			}
		}

		public static DataSet ExecuteDataset(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			return Fill(PrepareCommand(transaction.Connection, transaction, commandType, commandText, commandParameters));
		}

		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (SqlConnection connection = new SqlConnection(connectionString))
			{
				connection.Open();
				// The connection-string overload delegates to the open-connection overload, then
				// disposes the connection it opened.
				return ExecuteNonQuery(connection, commandType, commandText, commandParameters);
			}
		}

		public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			SqlCommand command = PrepareCommand(connection, null, commandType, commandText, commandParameters);
			// Returns the number of rows affected, or -1 for statements that affect no rows.
			int rows = command.ExecuteNonQuery();
			command.Parameters.Clear();
			return rows;
		}

		public static int ExecuteNonQuery(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			SqlCommand command = PrepareCommand(transaction.Connection, transaction, commandType, commandText, commandParameters);
			int rows = command.ExecuteNonQuery();
			command.Parameters.Clear();
			return rows;
		}

		/// <summary>
		/// The connection closes when the returned reader is closed.
		/// </summary>
		public static SqlDataReader ExecuteReader(string connectionString, string spName)
		{
			// The connection is not in a using block because the reader owns it through
			// CommandBehavior.CloseConnection.
			SqlConnection connection = new SqlConnection(connectionString);
			connection.Open();
			try
			{
				return PrepareCommand(connection, null, CommandType.StoredProcedure, spName, null).ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				// When no reader was created, nothing else would close the connection.
				connection.Close();
				throw;
			}
		}

		public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (SqlConnection connection = new SqlConnection(connectionString))
			{
				connection.Open();
				SqlCommand command = PrepareCommand(connection, null, commandType, commandText, commandParameters);
				// Returns the first column of the first row, or null when the result set is empty.
				object result = command.ExecuteScalar();
				command.Parameters.Clear();
				return result;
			}
		}
	}
}
