// Stand-in for the game server's scripts, lets the project's code run here: the mount panel's script
// "MountSystem": 100 the character's mount with the mounts' definitions, then the list of mount types, one a
// phase (talk 0); 200 what feeding takes: pills, 元宝, exp, or at the phase's last star full what the phase up
// takes (talk 1); normal / normalc feeds one pill (else its 元宝 price), raising the exp by the pill's exp
// times the crit drawn (2 - mountCritMax at mountCritRate %), at the def's next exp the next star (type + 1000)
// (talk 2, the crit); upgrade takes the phase's 朱果 and gives the next phase's first star (talk 3).
using System;
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		const int MOUNT_NEXT_STAR = 1000;
		static readonly Random sMountRandom = new Random();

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
				InterMountDef own = w.mountDefs.Find(d => d.mType_id == c.mount.mTypeId);
				foreach (InterMountDef d in w.mountDefs)
				{
					SendMountDef(call.Session, d);
					InterMountDef shown = own != null && own.mResource_id == d.mResource_id ? own : d;
					if (!types.Contains(shown.mType_id.ToString()))
						types.Add(shown.mType_id.ToString());
				}
				SendMount(call.Session, w, c);
				call.Icon(0, string.Join("_", types));
			}
			else if (call.Param == "200")
				call.Icon(1, MountFeedTalk(w, c));
			else if (call.Param == "normal" || call.Param == "normalc")
				FeedMount(call, w, c);
			else if (call.Param == "upgrade")
				MountPhaseUp(call, w, c);
		}

		// the mount at the last star of its phase with its exp full: only the phase up raises it
		static bool MountFull(World w, WorldCharacter c)
		{
			InterMountDef d = w.mountDefs.Find(m => m.mType_id == c.mount.mTypeId);
			return d != null && c.mount.mUExp >= d.mNextExp && w.mountDefs.Find(m => m.mType_id == c.mount.mTypeId + MOUNT_NEXT_STAR) == null;
		}

		static string MountFeedTalk(World w, WorldCharacter c)
		{
			if (MountFull(w, c))
				return w.mountPhaseCount + "_upgrade";
			return "1_" + w.mountPillVcoin + "_" + w.mountPillExp + "_normal";
		}

		static void FeedMount(ScriptCall call, World w, WorldCharacter c)
		{
			InterMountDef d = w.mountDefs.Find(m => m.mType_id == c.mount.mTypeId);
			if (d == null || MountFull(w, c))
			{
				GameServerHost.Log("MountSystem: feeding refused, the mount " + c.mount.mTypeId + " is full");
				return;
			}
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
				call.Session.SystemMsg("元宝不足", 100);
				return;
			}
			int crit = sMountRandom.Next(100) < w.mountCritRate ? 2 + sMountRandom.Next(w.mountCritMax - 1) : 1;
			c.mount.mUExp += w.mountPillExp * crit;
			while (c.mount.mUExp >= d.mNextExp)
			{
				InterMountDef next = w.mountDefs.Find(m => m.mType_id == c.mount.mTypeId + MOUNT_NEXT_STAR);
				if (next == null)
				{
					c.mount.mUExp = d.mNextExp;
					break;
				}
				c.mount.mUExp -= d.mNextExp;
				c.mount.mTypeId = next.mType_id;
				d = next;
			}
			GameServerHost.Log("MountSystem: fed x" + crit + ", mount " + c.mount.mTypeId + " exp " + c.mount.mUExp);
			SendMount(call.Session, w, c);
			call.Icon(2, crit + "?");
			if (MountFull(w, c))
				call.Icon(1, MountFeedTalk(w, c));
		}

		static void MountPhaseUp(ScriptCall call, World w, WorldCharacter c)
		{
			int phase = InterMountDef.GetPhase(c.mount.mTypeId);
			InterMountDef next = w.mountDefs.Find(m => InterMountDef.GetPhase(m.mType_id) == phase + 1 && m.mGrade == 1);
			if (!MountFull(w, c) || next == null)
			{
				GameServerHost.Log("MountSystem: phase up refused, the mount " + c.mount.mTypeId + " is not at its last star full");
				return;
			}
			if (w.BagCount(c, w.mountPhaseItem) < w.mountPhaseCount)
			{
				GameServerHost.Log("MountSystem: phase up refused, " + w.BagCount(c, w.mountPhaseItem) + " 朱果 < " + w.mountPhaseCount);
				call.Session.SystemMsg("朱果不足,无法进阶", 100);
				return;
			}
			call.Session.SendItems(w.BagTake(c, w.mountPhaseItem, w.mountPhaseCount));
			c.mount.mTypeId = next.mType_id;
			c.mount.mUExp = 0;
			GameServerHost.Log("MountSystem: phase up to " + next.mType_id);
			SendMount(call.Session, w, c);
			call.Icon(3, next.mType_id.ToString());
			call.Icon(1, MountFeedTalk(w, c));
		}

		public static void SendMountDef(GameSession s, InterMountDef d)
		{
			InterPayload p = GameSession.Msg(MessageType.SM_MOUNT_DESP);
			foreach (int v in new[] { d.mType_id, d.mResource_id, d.mGrade, d.mNextExp, d.mAdd_Speed, d.mAdd_hp, d.mAdd_ac, d.mAdd_acmax,
				d.mAdd_mac, d.mAdd_macmax, d.mAdd_dc, d.mAdd_dcmax, d.mAdd_mc, d.mAdd_mcmax, d.mAdd_sc, d.mAdd_sc_max, d.mAdd_comat_effectiveness })
				p.Int(v);
			s.Send(p);
		}

		public static ByteArray MountMsg(World w, WorldCharacter c)
		{
			InterMountDef d = w.mountDefs.Find(m => m.mType_id == c.mount.mTypeId);
			InterPayload p = GameSession.Msg(MessageType.SM_MOUNT);
			p.Int(c.mount.mTypeId);
			p.Int(c.mount.mIndexId);
			p.Int(c.mount.mUExp);
			p.Int(d == null ? -1 : d.mResource_id);
			return p.Buffer;
		}

		static void SendMount(GameSession s, World w, WorldCharacter c)
		{
			s.Send(MountMsg(w, c));
		}
	}
}
