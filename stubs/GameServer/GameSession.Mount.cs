// Stand-in for the game server's mounts, lets the project's code run here: a mount type's definition
// (GetMountDesp), from the world's mount table; a type not in it is not answered.
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		[Request(MessageType.CM_GET_MOUNT_DESP)]
		private void GetMountDesp(ByteArray msg)
		{
			int type = msg.readInt();
			InterMountDef d = World.mountDefs.Find(m => m.mType_id == type);
			GameServerHost.Log("GetMountDesp " + type + ": " + (d == null ? "none" : "the definition"));
			if (d != null)
				GameScripts.SendMountDef(this, d);
		}
	}
}
