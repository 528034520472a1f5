/*
 * Shared base for the table data classes: the constructor fetches the connection string once,
 * subclasses assign their procedure names and id column in their own constructors, and the virtual
 * methods run those procedures through SqlHelper. GetById and Delete send a single parameter named
 * after IdFieldName, so a subclass must set it before they are called; for IdFieldName "DefectId"
 * the parameter is "@DefectId".
 */
using System.Data.SqlClient;
using System.Data;
using TalmeTix.Common.Data;
namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for BaseDataClass.
	/// </summary>
	public abstract class BaseDataClass
	{
		private string connectionString;
		private string selectSPName;
		private string deleteSPName;
		private string insertSPName;
		private string updateSPName;
		private string idFieldName;
		protected string ConnectionString
		{
			get{return connectionString;}
			set{connectionString=value;}
		}
		protected string SelectSPName
		{
			get{return selectSPName;}
			set{selectSPName=value;}
		}
		protected string DeleteSPName
		{
			get{return deleteSPName;}
			set{deleteSPName=value;}
		}
		protected string InsertSPName
		{
			get{return insertSPName;}
			set{insertSPName=value;}
		}
		protected string UpdateSPName
		{
			get{return updateSPName;}
			set{updateSPName=value;}
		}
		protected string IdFieldName
		{
			get{return idFieldName;}
			set{idFieldName=value;}
		}
		public BaseDataClass()
		{
			ConnectionString=DataTools.GetConnectionString();
		}
		/// <summary>
		/// GetAllDataReader and GetAllDataSet run the select procedure with no parameters, while
		/// GetById sends the id; the same procedure name serves both.
		/// </summary>
		public virtual System.Data.SqlClient.SqlDataReader GetAllDataReader()
		{
			return SqlHelper.ExecuteReader(ConnectionString,SelectSPName);
		}
		public virtual DataSet GetAllDataSet()
		{
			return SqlHelper.ExecuteDataset(ConnectionString, SelectSPName);
		}
		public virtual System.Data.DataSet GetById(int id)
		{
			return SqlHelper.ExecuteDataset(ConnectionString,System.Data.CommandType.StoredProcedure, SelectSPName,new SqlParameter("@" + IdFieldName, id));
		}
		public virtual void Delete(int id)
		{
			SqlHelper.ExecuteNonQuery(ConnectionString,System.Data.CommandType.StoredProcedure, DeleteSPName, new SqlParameter("@" + IdFieldName, id));
		}
	}
}
