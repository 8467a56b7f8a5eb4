/*
 * Base behaviour for item slots that shows a quality-colored glow behind the icon. A subclass
 * calls SetBaseTypeID, which fetches the item definition through EquipUtil. The callback picks the
 * glow sprite name from the item's quality, and Update shows or hides ItemEffect each frame based
 * on that choice.
 */
using InterMsg;
using UnityEngine;

public class ItemBase : MonoBehaviour
{
    public UISprite ItemEffect;     //物品背景特效
    private bool OpenEffect = false;
    private string EffectColor = string.Empty;
    private float mSpeed = 0.25f;
    private float mItemEffectTime;

    private int typeID;

    protected void SetBaseTypeID(int typeID)
    {
        this.typeID = typeID;
        // The callback can run inside this call if the definition is cached, or later after a
        // fetch.
        EquipUtil.GetDesp(typeID, OnGetDespCallBack, null);
    }

    //添加图标特效
    private void OnGetDespCallBack(InterItemDef itemDef, object param)
    {
        SetItemEffect(itemDef);
    }

    private void SetItemEffect(InterItemDef itemDef)
    {
        //设置特效开关
        EffectColor = EquipUtil.GetEffectColor(itemDef.mQuality);
        // OpenEffect is set only here. An empty color, from a disabled flag or an unknown quality,
        // turns the glow off.
        OpenEffect = string.IsNullOrEmpty(EffectColor) ? false : true;
    }

    private void Start()
    {
        // The glow stays hidden until a definition sets a color. Its atlas comes from the shared
        // UIMsgReceive component.
        if (ItemEffect != null)
        {
            UIMsgReceive msg = Global.mUIReceive.GetComponent<UIMsgReceive>();
            ItemEffect.gameObject.SetActive(false);        
            ItemEffect.atlas = msg.Res_ItemEffect;
        }
    }    

    protected void Update()
    {
        if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
        {
            if (!ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(true);     
            }

            mItemEffectTime += Time.deltaTime / (Time.timeScale == 0 ? 1 : Time.timeScale);

            // The sprite name is refreshed every 0.25 seconds of unscaled time rather than every
            // frame.
            if (mItemEffectTime >= mSpeed)
            {
                mItemEffectTime = 0;

                ItemEffect.spriteName = EffectColor;
                if (ItemEffect.color.a < 98 || ItemEffect.color.a > 102)
                {                   
                     ItemEffect.color = Color.white;
                }            
            }
        }

        if (!OpenEffect || ItemEffect == null || ItemEffect.atlas == null || EffectColor == string.Empty)
        { 
            if(ItemEffect != null && ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(false);       
            }
        }
    }
}
