/*
 * Shows a one-to-three star grade under an item icon. Init with an item or a typeID asks
 * EquipUtil.GetDesp for the item definition. The OnGetDesp callback reads the star count, shows
 * that many stars centred on a dark background, or clears everything on 0. Start sets up the atlas
 * and sprites and hides them all.
 */
using System.Collections.Generic;
using UnityEngine;
using InterMsg;

public class EquipStar : MonoBehaviour {
    public UISprite spriteBg;
    public List<UISprite> starList;

    // 3顆星位置
    Vector3 pos31 = new Vector3(-15, -40, 0);
    /// <summary>
    /// Slots are 18 units apart: one star takes the middle slot at x 3, and two stars sit at -7 and
    /// 11 around it.
    /// </summary>
    Vector3 pos32 = new Vector3(3, -40, 0);
    Vector3 pos33 = new Vector3(21, -40, 0);

    // 2顆星位置
    Vector3 pos21 = new Vector3(-7, -40, 0);
    Vector3 pos22 = new Vector3(11f, -40, 0);

	// Use this for initialization
	void Start () {
        // Global.mUIReceive must carry a UIMsgReceive before Start runs; the whole display is
        // drawn at 0.9 scale.
        UIMsgReceive uiMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();

        spriteBg.atlas = uiMsgReceive.Res_ItemEffect;
        spriteBg.spriteName = "heidi";
        spriteBg.gameObject.SetActive(false);

        foreach (UISprite uiSpriteStar in starList) {
            uiSpriteStar.atlas = uiMsgReceive.Res_ItemEffect;
            uiSpriteStar.spriteName = "xing_a";
            uiSpriteStar.MakePixelPerfect();
            uiSpriteStar.gameObject.SetActive(false);
        }

        transform.localScale = new Vector3(0.9f, 0.9f, 1);
	}

    /// <summary>
    /// 清除星级显示.
    /// </summary>
    public void Clear()
    {
        spriteBg.gameObject.SetActive(false);
        foreach (UISprite uiSpriteStar in starList)
        {   
            uiSpriteStar.gameObject.SetActive(false);
        }        
    }

    public void Init(InterItem it)
    {
        // A null item leaves the current stars unchanged, while typeID 0 or -1 clears them.
        if (it == null)
        {
            return;       
        }
        Init(it.mTypeID);
    }

    /// <summary>
    /// 显示该装备的星级.
    /// </summary>
    /// <param name="typeID">装备的typeID.</param>
    public void Init(int typeID)
    {
        if (typeID == 0 || typeID == -1)
        {
            Clear();
            return;       
        }
        // OnGetDesp gets the definition and a null param.
        EquipUtil.GetDesp(typeID, OnGetDesp, null);
    }

    private void OnGetDesp(InterMsg.InterItemDef itemDef, object param)
    {
        int equipStar = EquipUtil.GetEquipStar(itemDef);
        if (equipStar == 0)
        {
            Clear();
            return;
        }
        SetStart(equipStar);
        AdjustPos(equipStar);
        spriteBg.gameObject.SetActive(true);
    }

    /// <summary>
    /// 根据星级数设置星级多少.
    /// </summary>
    /// <param name="number">星级数.(1, 2, or 3)</param>
    private void SetStart(int number)
    {
        // Stars at indices past number are hidden; if number is larger than the list, every star
        // is shown.
        for (int i = 0; i < starList.Count; i++)
        {
            UISprite star = starList[i];

            if (i < number)
            { // 显示.
                star.gameObject.SetActive(true);
            }
            else
                star.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 根据不同星级数调整位置.
    /// </summary>
    /// <param name="number">星级数.(1, 2, or 3)</param>
    private void AdjustPos(int number)
    {
        // Only the first number stars are moved, and any value outside 1 to 3 leaves all positions
        // unchanged.
        switch (number)
        {
            case 1:
                starList[0].transform.localPosition = pos32;
                return;
            case 2:
                starList[0].transform.localPosition = pos21;
                starList[1].transform.localPosition = pos22;
                return;
            case 3:
                starList[0].transform.localPosition = pos31;
                starList[1].transform.localPosition = pos32;
                starList[2].transform.localPosition = pos33;
                return;
            default:
                return;
        }
    }
}
