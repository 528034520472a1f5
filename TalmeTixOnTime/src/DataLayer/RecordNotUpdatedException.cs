using System;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for RecordNotUpdatedException.
	/// </summary>
	public class RecordNotUpdatedException : System.ApplicationException
	{
		/// <summary>
		/// Thrown when an update touches no row.
		/// </summary>
		public RecordNotUpdatedException()
		{
		}
		public RecordNotUpdatedException(string msg)
			:base(msg)
		{
		}
	}
}
