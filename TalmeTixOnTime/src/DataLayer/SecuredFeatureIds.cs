/*
 * Gives each secured action a fixed number, grouped by area in blocks of one hundred: projects
 * from 1001, users 1101, defects 1201, features 1301, reports 1401 and administration 1501.
 */
namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Secured Features
	/// </summary>
	public enum SecuredFeatureIds 
	{
		/// <summary>
		/// Values are explicit, so reordering or inserting members leaves every existing number
		/// unchanged.
		/// </summary>
		ProjectAdd					= 1001,
		ProjectEdit					= 1002,
		ProjectDelete				= 1003,
		ProjectAssign				= 1004,
		UserAdd						= 1101,
		UserEdit					= 1102,
		UserDelete					= 1103,
		UsersManage					= 1104,
		DefectAdd					= 1201,
		DefectEdit					= 1202,
		DefectDelete				= 1203,
		FeatureAdd					= 1301,
		FeatureEdit					= 1302,
		FeatureDelete				= 1303,
		ReportAccessGeneral			= 1401,
		ReportAccessAdmin			= 1402,
		AdminOptionsChange			= 1501,
		AdminManageListTypes		= 1502,
		AdminManageDatabases		= 1503,
		AdminManagePublicFilters	= 1504,
		AdminManageNotifications	= 1505
	}
}
