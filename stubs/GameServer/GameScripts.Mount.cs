// Stand-in for the game server's scripts, lets the project's code run here: the mount panel's script
// "MountSystem": 100 the character's mount with the mounts' definitions, then the list of mount types (talk 0);
// 200 what feeding takes: pills, 元宝, exp (talk 1); normal / normalc feeds one pill (else its 元宝 price),
// raising the exp and at the def's next exp the star (talk 2, the crit).
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("MountSystem")]
		static void Mount(ScriptCall call)
		{
			World w = call.World;
			WorldCharacter c = call.Me;
			if (c.mount == null)
				return;
			if (call.Param == "100")
			{
				List<string> types = new List<string>();
				foreach (InterMountDef d in w.mountDefs)
				{
					SendMountDef(call.Session, d);
					types.Add(d.mType_id.ToString());
				}
				SendMount(call.Session, w, c);
				call.Icon(0, string.Join("_", types));
			}
			else if (call.Param == "200")
				call.Icon(1, "1_" + w.mountPillVcoin + "_" + w.mountPillExp + "_normal");
			else if (call.Param == "normal" || call.Param == "normalc")
				FeedMount(call, w, c);
		}

		static void FeedMount(ScriptCall call, World w, WorldCharacter c)
		{
			int i = w.mountDefs.FindIndex(d => d.mType_id == c.mount.mTypeId);
			if (i < 0 || i + 1 >= w.mountDefs.Count)
				return;
			if (w.BagCount(c, w.mountPill) > 0)
				call.Session.SendItems(w.BagTake(c, w.mountPill, 1));
			else if (c.vcoin >= w.mountPillVcoin)
			{
				c.vcoin -= w.mountPillVcoin;
				call.Session.Send(call.Session.MoneyUpdate());
			}
			else
			{
				GameServerHost.Log("MountSystem: feeding refused, no pill and " + c.vcoin + " 元宝 < " + w.mountPillVcoin);
				return;
			}
			c.mount.mUExp += w.mountPillExp;
			if (c.mount.mUExp >= w.mountDefs[i].mNextExp)
			{
				c.mount.mUExp -= w.mountDefs[i].mNextExp;
				c.mount.mTypeId = w.mountDefs[i + 1].mType_id;
			}
			SendMount(call.Session, w, c);
			call.Icon(2, "1?");
		}

		public static void SendMountDef(GameSession s, InterMountDef d)
		{
			InterPayload p = GameSession.Msg(MessageType.SM_MOUNT_DESP);
			foreach (int v in new[] { d.mType_id, d.mResource_id, d.mGrade, d.mNextExp, d.mAdd_Speed, d.mAdd_hp, d.mAdd_ac, d.mAdd_acmax,
				d.mAdd_mac, d.mAdd_macmax, d.mAdd_dc, d.mAdd_dcmax, d.mAdd_mc, d.mAdd_mcmax, d.mAdd_sc, d.mAdd_sc_max, d.mAdd_comat_effectiveness })
				p.Int(v);
			s.Send(p);
		}

		static void SendMount(GameSession s, World w, WorldCharacter c)
		{
			InterMountDef d = w.mountDefs.Find(m => m.mType_id == c.mount.mTypeId);
			InterPayload p = GameSession.Msg(MessageType.SM_MOUNT);
			p.Int(c.mount.mTypeId);
			p.Int(c.mount.mIndexId);
			p.Int(c.mount.mUExp);
			p.Int(d == null ? -1 : d.mResource_id);
			s.Send(p);
		}
	}
}
