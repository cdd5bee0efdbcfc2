namespace mp
{
	/// <summary>
	/// Billing state of a payment message, numbered as the Java library answers it (0: nothing sent).
	/// </summary>
	public enum MessageStatus
	{
		NotSent = 0,
		Pending = 1,
		Billed = 2,
		Failed = 3
	}
}
