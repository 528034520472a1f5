namespace TalmeTix.OnTime.UserInterface
{
	/// <summary>
	/// The kinds of feedback the feedback service takes, as the ints it is sent
	/// (FeedbackForm.FeedbackType).
	/// </summary>
	public sealed class FeedbackType
	{
		public const int Comment = 0;
		public const int DefectReport = 1;
		public const int FeatureSuggestion = 2;

		private FeedbackType()
		{
		}
	}
}
