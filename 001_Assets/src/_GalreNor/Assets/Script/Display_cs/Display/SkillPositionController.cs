/*
 * Sets the local z of a skill effect's transform from a per-skill-type table built once in the
 * static constructor, so effects of different types sit at fixed relative depths.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillPositionController
{
    static SkillPositionController()
    {
        Dictionary<int, float> tempDic = new Dictionary<int, float>();
        tempDic.Add(103, -150.01f);
        tempDic.Add(104, -150.02f);
        tempDic.Add(105, -150.03f);
        tempDic.Add(106, -150.04f);
        tempDic.Add(107, -150.05f);

        tempDic.Add(401, -151.01f);
        tempDic.Add(402, -151.02f);
        tempDic.Add(405, -151.03f);
        tempDic.Add(406, -151.04f);
        tempDic.Add(408, -151.05f);
        tempDic.Add(409, -0.151f);
        tempDic.Add(410, -151.07f);
        tempDic.Add(411, -151.08f);
        tempDic.Add(414, -0.210f);

        tempDic.Add(501, -152.01f);
        tempDic.Add(502, -152.02f);
        tempDic.Add(503, -152.03f);
        tempDic.Add(504, -152.04f);
        tempDic.Add(505, -152.05f);
        tempDic.Add(506, 0.151f);
        tempDic.Add(507, 0.152f);
        tempDic.Add(508, -0.220f);
        tempDic.Add(509, -0.230f);

        tempDic.Add(512, -153.100f);
        tempDic.Add(514, -153.110f);

        skillLayerDic = tempDic;
    }
    

    /// <summary>
    /// Target z per skill type; close values such as -150.01 and -150.02 keep neighbouring types at
    /// distinct depths.
    /// </summary>
    private static Dictionary<int, float> skillLayerDic;

    public static void ChangePosition(int skillType, Transform transform)
    {
        // Type 412, and any type missing from the table, gets local z -0.150 directly, with no
        // parent adjustment.
        if (skillType == 412)
        {
            Vector3 temPos412 = transform.localPosition;
            temPos412.z = -0.150f;
            transform.localPosition = temPos412;
            return;
        }
        if (!skillLayerDic.ContainsKey(skillType))
        {
            Vector3 temPos = transform.localPosition;
            temPos.z = -0.150f;
            transform.localPosition = temPos;
            return;
        }
        // Listed types subtract the parent's local z so that the parent z plus the child z equals
        // the table value. For example, type 401 under a parent at z -2 gets local z -149.01. A
        // parent transform is required on this path.
        float wantZ = skillLayerDic[skillType];
        float parentZ = transform.parent.localPosition.z;
        float newZ = wantZ - parentZ;
        Vector3 newer = transform.localPosition;
        newer.z = newZ;
        transform.localPosition = newer;
    }
}
