/*
 * Static helpers for the data layer: copying filtered rows into a new table, loading the string
 * resources, escaping quotes and locating the connection string.
 */
using System;
using System.Data;
using System.Configuration;
using System.Resources;
using System.Reflection;
using TalmeTix.OnTime.Settings;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for DataTools.
	/// </summary>
	public sealed class DataTools
	{
		public DataTools()
		{
		}
		//This function will take a DataTable and return a subset of rows specified 
		public static DataTable CopySubTable(DataTable table, string filter, string sort)
		{
			// Copies only column name, type and expression, so constraints and keys are not
			// carried over; Select applies filter and sort, and ImportRow keeps each row's values
			// and state.
			DataTable table2=new DataTable();

			foreach (DataColumn column in table.Columns) 
			{
				table2.Columns.Add(column.ColumnName, column.DataType, column.Expression);
			}
			foreach (DataRow row in table.Select(filter, sort)) 
			{
				table2.ImportRow(row);
			}
			return table2;
		}
		public static ResourceManager GetResourceManager()
		{
			return new ResourceManager("OnTimeResources.Strings",Assembly.Load("OnTimeResources"));
		}	
		public static string PrepareSqlString(string text)
		{
			// Doubles each single quote, e.g. it's becomes it''s, for embedding in a quoted SQL
			// literal.
			return text.Replace("'","''");
		}
		public static string GetConnectionString()
		{
			try
			{
				// If no AppSettings object is stored in the AppDomain, the cast yields null and
				// reading ConString throws; any exception falls back to the ConnectionString entry
				// of the config file.
				AppSettings appSettings=(AppSettings)System.AppDomain.CurrentDomain.GetData("AppSettings");
				return appSettings.ConString;
			}
			catch
			{
				return ConfigurationSettings.AppSettings["ConnectionString"];
			}
		}
	}
}
