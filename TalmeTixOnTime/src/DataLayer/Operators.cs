/*
 * Holds the operator strings that GetSqlFilterString compares against and writes into SQL, plus
 * the keys and date arithmetic behind within-date conditions. GetOperators lists the within-date
 * keys as a table. GetDates turns one key into a range measured from the local clock, with the
 * start included and the end excluded.
 */
using System;
using System.Data;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for Operators.
	/// </summary>
	public sealed class Operators
	{
		/// <summary>
		/// In the numeric and date branches of GetSqlFilterString, Between is expanded into two
		/// comparisons, and the two within operators are expanded into date bounds in the date
		/// branch. The other values are written into the SQL text as they stand.
		/// </summary>
		public const string Between			= "between";
		public const string GreaterThan		= ">";
		public const string GreaterThanEqual	= ">=";
		public const string LessThan		= "<";
		public const string LessThanEqual	= "<=";
		public const string Equal			= "=";
		public const string NotEqual		= "<>";
		public const string Like			= "like";
		public const string In				= "in";
		public const string NotIn			= "not in";
		public const string IsWithin		= "within";
		public const string IsWithinLast	= "within last";
	}

	/// <summary>
	/// Summary description for WithinDateOperators.
	/// </summary>
	public sealed class WithinDateOperators
	{
		/// <summary>
		/// Each key serves both as the value stored in FilterValue1 and as a resource name for
		/// display.
		/// </summary>
		public const string Today				= "withinToday";
		public const string Yesterday			= "withinYesterday";
		public const string ThisWeek			= "withinThisWeek";
		public const string LastWeek			= "withinLastWeek";
		public const string ThisMonth			= "withinThisMonth";
		public const string LastMonth			= "withinLastMonth";
		public const string ThisYear			= "withinThisYear";
		public const string LastYear			= "withinLastYear";

		/// <summary>
		/// Returns a DataTable containing all Within Date Operators.
		/// </summary>
		/// <returns>a DataTable containing all Within Date Operators.</returns>
		public static DataTable GetOperators()
		{   
		
			DataTable withinDateOperators = new DataTable();

			withinDateOperators.Columns.Add(new DataColumn("OperatorId", System.Type.GetType("System.String")));
			withinDateOperators.Columns.Add(new DataColumn("ResourceName", System.Type.GetType("System.String")));

			// Rows are added in this order, which is the order callers receive, and each row puts
			// the same key in OperatorId and ResourceName.
			withinDateOperators.Rows.Add(new string[]{Today, Today});
			withinDateOperators.Rows.Add(new string[]{Yesterday, Yesterday});
			withinDateOperators.Rows.Add(new string[]{ThisWeek, ThisWeek});
			withinDateOperators.Rows.Add(new string[]{LastWeek, LastWeek});
			withinDateOperators.Rows.Add(new string[]{ThisMonth, ThisMonth});
			withinDateOperators.Rows.Add(new string[]{LastMonth, LastMonth});
			withinDateOperators.Rows.Add(new string[]{ThisYear, ThisYear});
			withinDateOperators.Rows.Add(new string[]{LastYear, LastYear});

			return withinDateOperators;
		}

		/// <summary>
		/// Returns the start and end dates representing a range in sql (greater than or equal to startDate and less than endDate) representing within a designated period.
		/// </summary>
		/// <param name="withinOperator">withinDateOperator in string form</param>
		/// <param name="startDate">returned start date</param>
		/// <param name="endDate">returned end date</param>
		public static void GetDates(string withinOperator, out DateTime startDate, out DateTime endDate)
		{
			// These defaults give today's range. An unrecognised key also gets this range, because
			// the switch has no default case.
			DateTime systemNow = System.DateTime.Now;
			startDate = systemNow.Date;
			endDate = startDate.AddDays(1);

			switch(withinOperator)
			{
				case Today:
					systemNow = System.DateTime.Now;
					startDate = systemNow.Date;
					endDate = startDate.AddDays(1);
					break;
				case Yesterday:
					systemNow = System.DateTime.Now;
					systemNow = systemNow.AddDays(-1);
					startDate = systemNow.Date;
					endDate = startDate.AddDays(1);
					break;
				case ThisWeek:
					systemNow = System.DateTime.Now;
					// The week starts on Monday. DayOfWeek counts Sunday as 0, so (d + 6) % 7 is
					// the number of days since Monday: 2 on a Wednesday (3) and 6 on a Sunday.
					systemNow = systemNow.AddDays(-(((int)System.DateTime.Now.DayOfWeek + 6) % 7));
					startDate = systemNow.Date;
					endDate = startDate.AddDays(7);
					break;
				case LastWeek:
					systemNow = System.DateTime.Now;
					// Seven more days back reaches the Monday of the previous week.
					systemNow = systemNow.AddDays(-(((int)System.DateTime.Now.DayOfWeek + 6) % 7) - 7);
					startDate = systemNow.Date;
					endDate = startDate.AddDays(7);
					break;
				case ThisMonth:
					systemNow = System.DateTime.Now;
					// Moving back Day - 1 days reaches the first of the month; on day 15 this
					// subtracts 14.
					systemNow = systemNow.AddDays(1 - System.DateTime.Now.Day);
					startDate = systemNow.Date;
					endDate = startDate.AddMonths(1);
					break;
				case LastMonth:
					systemNow = System.DateTime.Now;
					systemNow = systemNow.AddDays(1 - System.DateTime.Now.Day);
					// The month is stepped back only after reaching day 1, so AddMonths never has
					// to clamp a day such as 31 into a shorter month.
					systemNow = systemNow.AddMonths(-1);
					startDate = systemNow.Date;
					endDate = startDate.AddMonths(1);
					break;
				case ThisYear:
					systemNow = System.DateTime.Now;
					systemNow = systemNow.AddDays(1 - System.DateTime.Now.Day);
					// After reaching day 1, stepping back Month - 1 months lands on the first of
					// January; from month 7 it goes back 6.
					systemNow = systemNow.AddMonths(1 - System.DateTime.Now.Month);
					startDate = systemNow.Date;
					// The end is the first day of the next year, which the < comparison in
					// GetSqlFilterString excludes.
					endDate = startDate.AddYears(1);
					break;
				case LastYear:
					systemNow = System.DateTime.Now;
					systemNow = systemNow.AddDays(1 - System.DateTime.Now.Day);
					systemNow = systemNow.AddMonths(1 - System.DateTime.Now.Month);
					systemNow = systemNow.AddYears(-1);
					startDate = systemNow.Date;
					endDate = startDate.AddYears(1);
					break;
			}
		}
	}
}
