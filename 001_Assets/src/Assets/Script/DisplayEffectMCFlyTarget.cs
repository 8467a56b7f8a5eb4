/*
 * Flies like DisplayEffectMCFlyPosition, but toward the mid-layer object with id paramID, looked
 * up on every call so the flight follows it; with no layer or object it heads for the skill's
 * cell.
 */
using UnityEngine;

// 飞行段: 飞向目标角色 (paramID), 目标走了跟着飞; 目标不在了飞到技能的格子.
public class DisplayEffectMCFlyTarget : DisplayEffectMCFlyPosition
{
    public void Display_EffectMCFlyTarget(Eff param, int resID)
    {
        Display_EffectMC(param, resID);
    }

    public override Vector2 TargetPosition()
    {
        DisplayPixesObject target = DisplayMap.mLayerMid == null ? null : DisplayMap.mLayerMid.find_object(this.mParam.paramID);
        if (target != null)
        {
            return new Vector2(target.transform.localPosition.x, target.transform.localPosition.y);
        }
        return base.TargetPosition();
    }
}
