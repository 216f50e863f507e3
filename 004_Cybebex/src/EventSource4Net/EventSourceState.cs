/*
 * Names the event-source connection states CONNECTING, OPEN and CLOSED.
 */
namespace EventSource4Net
{
	public enum EventSourceState
	{
		CONNECTING, OPEN, CLOSED
	}
}
