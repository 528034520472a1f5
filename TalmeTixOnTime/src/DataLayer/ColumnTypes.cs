/*
 * Enumerates seven column value kinds, from integer and string through date, list and user.
 */
using TalmeTix.Common.Data;
using TalmeTix.Common.Utilities;

namespace TalmeTix.OnTime.DataLayer
{
	public enum ColumnTypes {
		IntColumn, 
		DoubleColumn, 
		BooleanColumn,
		StringColumn, 
		DateColumn, 
		ListColumn,
		UserColumn
	}
}
