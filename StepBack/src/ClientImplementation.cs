using RTCV.NetCore;

namespace StepBack
{
	/// <summary>
	/// A designer's end of the link to the running game: connects to the game's Server on loopback,
	/// sends it messages, and hands every message that comes back to the receiver.
	/// </summary>
	public class ClientImplementation
	{
		public NetCoreConnector connector;

		public ClientImplementation(IMessageReceiver receiver)
		{
			connector = NetCoreConnector.Connect(receiver, NetCoreConnector.DefaultPort);
		}

		public void SendMessage(string type, object value = null) => connector.SendMessage(type, value);
	}
}
