using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the skills' tips (GetSkillDesp), raised as the dictionary Skill.UpdateSkillTips reads
	public partial class InterClient
	{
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
	}
}
