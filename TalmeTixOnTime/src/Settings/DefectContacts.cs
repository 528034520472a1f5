/*
 * Defect contact roles with fixed values: AssignedTo is 0, ReportedBy is 1.
 */
using System.Security.Principal;
using System.Xml.Serialization;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.Settings
{
	public enum DefectContacts {
		AssignedTo = 0, 
		ReportedBy = 1
	}
}
