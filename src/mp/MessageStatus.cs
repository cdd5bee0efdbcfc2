namespace mp
{
	/// <summary>
	/// Billing state of a payment message.
	/// </summary>
	public enum MessageStatus
	{
		Billed
	}
}
