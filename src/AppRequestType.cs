/// <summary>
/// Kinds of Facebook app requests; the names are written into the request data ("userId|Type").
/// </summary>
public enum AppRequestType {
	HelpRequest,
	HelpReply,
	LivesRequest,
	LivesReply
}
