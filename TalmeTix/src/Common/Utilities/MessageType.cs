namespace TalmeTix.Common.Utilities
{
	/// <summary>
	/// The format of a mail message. The names end the keys of the notification templates, so
	/// each name needs its own resource entries.
	/// </summary>
	public enum MessageType
	{
		Text = 0,
		Html = 1
	}
}
