// Replacement of the SmartFox client API (Sfs2X), written for this project: requests. Each one is
// the wire message {t: ...} that SmartFox.Send writes.
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
	public interface IRequest { }

	internal interface IMessage { ISFSObject Message { get; } }

	public class LoginRequest : IRequest, IMessage
	{
		readonly ISFSObject m = Msg.Of("login");
		ISFSObject IMessage.Message { get { return m; } }
		public LoginRequest(string userName, string password, string zoneName)
		{
			m.PutUtfString("user", userName); m.PutUtfString("pass", password); m.PutUtfString("zone", zoneName);
		}
	}

	public class LogoutRequest : IRequest, IMessage
	{
		ISFSObject IMessage.Message { get { return Msg.Of("logout"); } }
	}

	/// <summary>
	/// Only a room name is taken here, whereas the Sfs2X JoinRoomRequest also accepts a room id or
	/// Room and takes a password, a room to leave and a spectator flag.
	/// </summary>
	public class JoinRoomRequest : IRequest, IMessage
	{
		readonly ISFSObject m = Msg.Of("join");
		ISFSObject IMessage.Message { get { return m; } }
		public JoinRoomRequest(string roomName) { m.PutUtfString("room", roomName); }
	}

	public class LeaveRoomRequest : IRequest, IMessage
	{
		ISFSObject IMessage.Message { get { return Msg.Of("leave"); } }
	}

	public class ExtensionRequest : IRequest, IMessage
	{
		readonly ISFSObject m = Msg.Of("ext");
		ISFSObject IMessage.Message { get { return m; } }
		public ExtensionRequest(string extCmd, ISFSObject parameters)
		{
			m.PutUtfString("cmd", extCmd); m.PutSFSObject("p", parameters ?? new SFSObject());
		}
	}

	internal static class Msg
	{
		internal static ISFSObject Of(string t) { var m = new SFSObject(); m.PutUtfString("t", t); return m; }
	}
}
