/*
 * Holds one severity type as public fields: its id, its name and a display order value, the same
 * shape as PriorityType.
 */
using System.Data.SqlClient;
using TalmeTix.Common.Utilities;
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for SeverityType.
	/// </summary>
	public class SeverityType
	{
		public int		SeverityTypeId;
		public string	Name;
		public int		DisplayOrder;
		public SeverityType()
		{}
	}
}
