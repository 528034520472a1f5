/*
 * Enumerates the two attachment source kinds, Defect and Feature.
 */
using TalmeTix.Common.Data;
using TalmeTix.Common.Utilities;

namespace TalmeTix.OnTime.DataLayer
{
	public enum AttachmentSourceTypes {
		Defect, 
		Feature
	}
}
