namespace TalmeTix.OnTime.UserInterface
{
	/// <summary>
	/// The versions and limits of this build of the program.
	/// </summary>
	public sealed class OnTimeConstants
	{
		/// <summary>
		/// The database version this build works with; the creation script writes it and the
		/// upgrade steps end at it.
		/// </summary>
		public const int CurrentWinDBVersion = 3000;
		/// <summary>
		/// The version of product key this build accepts.
		/// </summary>
		public const int CurrentWinKeyVersion = 3;
		/// <summary>
		/// The version sent to the update check.
		/// </summary>
		public const string CurrentWinProductVersion = "3.0";
		/// <summary>
		/// Active users allowed, besides the built-in administrator, without a registered key.
		/// </summary>
		public const int MaxUsersForUnregisteredVersion = 5;

		private OnTimeConstants()
		{
		}
	}
}
