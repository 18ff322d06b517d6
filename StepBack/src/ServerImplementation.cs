using RTCV.NetCore;

namespace StepBack
{
	/// <summary>
	/// The running game's end of the link to the designers: listens on loopback and hands every
	/// message that arrives to the receiver (the Server).
	/// </summary>
	public class ServerImplementation
	{
		public NetCoreConnector connector;

		public ServerImplementation(IMessageReceiver receiver)
		{
			connector = NetCoreConnector.Listen(receiver, NetCoreConnector.DefaultPort);
		}
	}
}
