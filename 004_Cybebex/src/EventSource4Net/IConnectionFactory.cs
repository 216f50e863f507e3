/*
 * Contracts for the event-source client: a state's Run takes a message callback and cancellation
 * token and yields an IConnectionState, while GET requests go through factory-made requesters.
 */
using System;
using System.Threading.Tasks;

namespace EventSource4Net
{
	/// <summary>
	/// Has no access modifier, so it is internal to this assembly.
	/// </summary>
	interface IConnectionState
	{
		EventSourceState State { get; }
		Task<IConnectionState> Run(Action<ServerSentEvent> MsgReceivedCallback, System.Threading.CancellationToken cancelToken);
	}

	public interface IWebRequesterFactory
	{
		IWebRequester Create();
	}

	public interface IWebRequester
	{
		Task<IServerResponse> Get(Uri url);
	}

	public interface IServerResponse
	{
		System.Net.HttpStatusCode StatusCode { get; }
		System.IO.Stream GetResponseStream();
		Uri ResponseUri { get; }
	}
}
