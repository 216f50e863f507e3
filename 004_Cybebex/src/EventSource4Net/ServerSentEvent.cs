namespace EventSource4Net
{
	/// <summary>
	/// One event of a server-sent event stream.
	/// </summary>
	public class ServerSentEvent
	{
		public string LastEventId { get; set; }
		public string EventType { get; set; }
		public string Data { get; set; }
		public int? Retry { get; set; }
	}
}
