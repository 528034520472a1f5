/*
 * Enumerates the two filter kinds, one for defects and one for features.
 */
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer
{
	public enum FilterTypes {
		DefectFilter,
		FeatureFilter
	}
}
