/*
 * Picks and prepares a DisplayEffect subclass for a skill cast. It returns null unless the middle
 * map layer exists and the caster is found there as a DisplayObjectPlayer. Listed skill_type
 * values map to fixed combinations: charge, shield, caster-to-target flight, caster-to-position
 * flight, delayed fall, caster-and-target, and caster-and-position. Every other skill is either a
 * lone flight or a single sequence on the caster. Each chosen effect is configured through its own
 * Display_ method, which stores the Eff. TheInit then runs before the effect is returned.
 */
using UnityEngine;

// 按技能造特效: 选组合 (施法段 + 飞行段 + 命中段), 设好参数, TheInit 挂到角色或借特效物体. 调用者再 start().
// 施法者不在地图上时没有特效 (返回 null).
public static class DisplayEffectFactory
{
    public static DisplayEffect BuildEffect(Eff eff)
    {
        if (eff == null || DisplayMap.mLayerMid == null)
        {
            return null;
        }
        // An `is` test on a null lookup is false, so a caster missing from the map also gives
        // null.
        if (!(DisplayMap.mLayerMid.find_object(eff.ownerID) is DisplayObjectPlayer))
        {
            return null;
        }
        DisplayEffect effect;
        switch (eff.skill_type)
        {
            case 105:   // 野蛮突袭: 冲过去撞
                DisplayEffectYeManChongZhuang chong = new DisplayEffectYeManChongZhuang();
                chong.Display_EffectYeManChongZhuang(eff);
                effect = chong;
                break;
            case 412:   // 灵力护盾
                DisplayEffectMoFaDun dun = new DisplayEffectMoFaDun();
                dun.Display_EffectMoFaDun(eff, 1);
                effect = dun;
                break;
            case 401:   // 小炎球术
            case 407:   // 大火球
            case 504:   // 乾坤火符
            case 902:   // 玄冰穿刺
                DisplayEffectOwnerFlyTarget flyTarget = new DisplayEffectOwnerFlyTarget();
                flyTarget.Display_EffectOwnerFlyTarget(eff);
                effect = flyTarget;
                break;
            case 514:   // 群体施蛊术
                DisplayEffectOwnerFlyPosition flyPosition = new DisplayEffectOwnerFlyPosition();
                flyPosition.Display_EffectOwnerFlyPosition(eff);
                effect = flyPosition;
                break;
            case 900:   // 雷光火雨: 蓄一会儿再落下
                DisplayEffectWaitFlyPosition wait = new DisplayEffectWaitFlyPosition();
                wait.Display_EffectWaitFlyPosition(eff);
                effect = wait;
                break;
            case 405:   // 怒雷天噬
            case 410:   // 黑狱激光
            case 501:   // 小圣疗术
            case 503:   // 蛊毒术
            case 508:   // 乾坤魔御术
            case 509:   // 乾坤防御术
                DisplayEffectOwnerTarget target = new DisplayEffectOwnerTarget();
                target.Display_EffectOwnerTarget(eff);
                effect = target;
                break;
            case 408:   // 炎球爆裂
            case 409:   // 烈焰火网
            case 411:   // 镇狱狂雷
            case 414:   // 大冰咆哮
            case 505:   // 多元召唤
            case 507:   // 群体隐形遁
            case 512:   // 群体圣疗术
            case 513:   // 无极召唤
            case 901:   // 开天辟地
                DisplayEffectOwnerPosition position = new DisplayEffectOwnerPosition();
                position.Display_EffectOwnerPosition(eff);
                effect = position;
                break;
            default:
                // A lone flight is used only for a skill that is not a near skill and that targets
                // an id other than the caster, where that target is present on the map. All other
                // cases fall to the caster's own sequence.
                if (!InterMsg.InterSkill.IsNearSkill(eff.skill_type) && eff.paramID != 0 && eff.paramID != eff.ownerID
                    && DisplayMap.mLayerMid.find_object(eff.paramID) != null)
                {
                    // 其他打目标的技能 (怪物的远程攻击): 只有飞行段
                    DisplayEffectFly fly = new DisplayEffectFly();
                    fly.Display_EffectFly(eff);
                    effect = fly;
                }
                else
                {
                    // 战士技能, 自身技能: 施法者身上一段
                    DisplayEffectMCOwner owner = new DisplayEffectMCOwner();
                    owner.Display_EffectMCOwner(eff, 1);
                    effect = owner;
                }
                break;
        }
        // TheInit runs once here on every non-null result, after the switch has configured the
        // effect.
        effect.TheInit();
        return effect;
    }
}
