/*
 * Feature contact roles with fixed values: AssignedTo is 0, RequestedBy is 1.
 */
using System.Security.Principal;
using System.Xml.Serialization;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.Settings
{
	public enum FeatureContacts {
		AssignedTo = 0, 
		RequestedBy = 1
	}
}
