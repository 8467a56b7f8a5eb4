using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the skills' tips (GetSkillDesp), raised as the dictionary Skill.UpdateSkillTips reads; a skill
	// activated ("skill_type", "skill_isactive": the dictionary of ChatMessage.GetSkillActive); the VIP
	// time and the daily draw, as the dictionaries of UIMsgReceive's VIP cases
	public partial class InterClient
	{
		private Dictionary<object, object> netVip(ByteArray msg, string key)
		{
			Dictionary<object, object> d = new Dictionary<object, object>();
			d[key] = InterPayload.Reader(msg).Int(0);
			return d;
		}

		private void netSkillDesp(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["iVersion"] = p.Int(0);
			d["iSkillId"] = p.Int(0);
			d["strSkillDesp1"] = p.String(null);
			d["strSkillDesp2"] = p.String(null);
			InterClientEvent.Call_SKILL_DEGREE_UPDATE(d);
		}

		private void netSkillActive(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["skill_type"] = p.Int(0);
			d["skill_isactive"] = p.Int(0);
			InterClientEvent.Call_SKILL_ACTIVE(d);
		}
	}
}
