/*
 * Base display component for a map object. It keeps cell and pixel positions, state flags, the
 * name label and attached sprites, and turns positions into a Transform. set_position converts a
 * cell to pixels at 48×32 per cell and sets depth; render reapplies the pixel position with the
 * same depth rule unless the object is hidden. SetName builds label text and colour, reading the
 * shared ghost table under lock for some object types. Most other virtual members return neutral
 * defaults for derived classes to override.
 */
using UnityEngine;

public class DisplayPixesObject : MonoBehaviour{
    public int quickdressid=0;
    public int quickWeaponId = 0;
    public int quickWingId = 0;
    public int quickMountId = 0;

    /// <summary>
    /// When true, render places the object at its pixel position with a fixed z of -0.5 and skips
    /// depth sorting.
    /// </summary>
    public bool HideObj;
	public DisplayLayer mLayer;
	public bool mNeedUpdate;
	public  bool mNeedPostRender;
	public bool mMouseFocus;
    //颜色状态
    public bool mGreenColor;
    public bool mRedColor;
    public bool mBlueColor;
    public bool mAlphaColor;
    public bool mGrayColor;
    public bool mMofadun;
    public bool mMofadunbegin;
    //人物石化状态
    public bool mPetrifaction;
    public bool mMountReady;
    public bool mSpecialMonster;//临时的特殊怪物处理
    public bool mHide;
	/// <summary>
	/// Its decimal string is the key into Global.mInterClient.mMap.mGhosts in SetName.
	/// </summary>
	public uint mParam;
	public int mLogicPositionX;
	public int mLogicPositionY;
	
	public int mAlpha;
	public int mPixelPositionX;
	public int mPixelPositionY;
	public int mHitTestPrior;

	public int mEquipEffect;
	/// <summary>
	/// Only the value 1 makes render and set_position use the exact pixel y for depth instead of a
	/// snapped one.
	/// </summary>
	public int mIsMain;
	public int mIsMainSlave;
	/// <summary>
	/// SetName adds reborn and level suffixes for 501 and 999, and applies the team colour check
	/// for 502.
	/// </summary>
	public int mObjectType;

	public UILabel mTextName;
    public int mMonsterNameColor;
	public bool mTextNameShow;
    public Texture2D mTextNameBitmapData;
	public bool mWalkThrow;
    public string mName = string.Empty;
    public Vector2 mPt = new Vector2(0, 0);
    public int mNewUpdateTick;
    public bool mSetectMount = true;
    /// <summary>
    /// Step used by TheNewUpdate; it must stay positive, or the catch-up loop never ends once tick
    /// is ahead.
    /// </summary>
    public int mNewUpdateGap = 48;
    public int mMoveTick;
    public int mMoveGap = 48;


    //节点
    public tk2dSprite mEffect;


    #region  精灵组件
    public tk2dSprite Clothing_sprite;
    public tk2dSprite Weapon_sprite;
    public tk2dSprite Wing_sprite;
    public tk2dSprite Mount_sprite;
    public GameObject MoFaDunEffect;//魔法盾效果
    public tk2dSprite VipSprite;
    public tk2dSprite MedalSprite;//勋章
    public tk2dSprite ParalysisStat;//石化
    #endregion

    //玩家方向
    public tk2dSprite mPlayerDirSprite;//玩家方向
    public Transform mPlayerDir;//玩家方向
    public bool mMountClose = true;//是否关闭了坐骑

	public virtual void TheNewUpdate(int tick)
	{
		// 0 means unset, so the first call seeds the schedule with tick. After that, the value
		// moves forward in mNewUpdateGap steps until it is no longer behind; for example, 100 with
		// tick 200 and gap 48 goes to 148, 196, then 244.
		if(mNewUpdateTick == 0)
		{
			mNewUpdateTick = tick;
		}
		while(mNewUpdateTick < tick)
		{
			mNewUpdateTick += mNewUpdateGap;
		}
	}
	
	public void SetName(string name, int color, bool Vip)
	{
        // This overload always passes Vip as false, so the VIP sprite is hidden when it is called.
        Vip = false;
		SetName(name, color, 0, 0, Vip);
	} 
	
	public virtual void SetName(string _name, int color, int iconadd, int groupleader, bool Vip)
	{
        int iLevel; //等级
        float r, g, b;
        string oldName = _name;
        // The label starts as the plain name. _name also collects a reborn suffix, but below it is
        // used only as a null test for VIP placement.
        mTextName.text = oldName;
        if (mObjectType == 501 || mObjectType == 999)
        {
            //怪物 按转来显示
            iLevel = 0;
            // The ghost table is shared and locked while read; a missing key leaves iLevel at 0
            // and adds no suffix.
            lock (Global.mInterClient.mMap.mGhosts)
            {
                if (Global.mInterClient.mMap.mGhosts.ContainsKey(mParam.ToString()))
                {
                    iLevel = Global.mInterClient.mMap.mGhosts[mParam.ToString()].mRebornLevel;
                }
            }

            if (iLevel > 0)
            {
                _name += " [" + iLevel + "转]";
                // Text inside [rrggbb]…[-] is NGUI colour markup, so only the reborn tag is
                // tinted.
                mTextName.text = oldName + " [f1cc00][" + iLevel + "转][-]";
            }
            // The level suffix is added only while DisplayMap.mLevelFlag is false. Its colour
            // depends on reborn level 1 to 5, and any other level gets plain text.
            if (DisplayMap.mLevelFlag)
            {
                mTextName.text += "";
            }
            else
            {
                lock (Global.mInterClient.mMap.mGhosts)
                {
                    if (Global.mInterClient.mMap.mGhosts.ContainsKey(mParam.ToString()))
                    {
                        switch (Global.mInterClient.mMap.mGhosts[mParam.ToString()].mRebornLevel)
                        {
                            case 1:
                                mTextName.text += "[00b1ff] Lv." + Global.mInterClient.mMap.mGhosts[mParam.ToString()].mLevel + "[-]";
                                break;
                            case 2:
                                mTextName.text += "[f100ff] Lv." + Global.mInterClient.mMap.mGhosts[mParam.ToString()].mLevel + "[-]";
                                break;
                            case 3:
                                mTextName.text += "[fffa00] Lv." + Global.mInterClient.mMap.mGhosts[mParam.ToString()].mLevel + "[-]";
                                break;
                            case 4:
                                mTextName.text += "[ff8400] Lv." + Global.mInterClient.mMap.mGhosts[mParam.ToString()].mLevel + "[-]";
                                break;
                            case 5:
                                mTextName.text += "[ff0000] Lv." + Global.mInterClient.mMap.mGhosts[mParam.ToString()].mLevel + "[-]";
                                break;
                            default:
                                mTextName.text += " Lv." + Global.mInterClient.mMap.mGhosts[mParam.ToString()].mLevel;
                                break;
                        }
                    }
                }
            }
        }
		
        // color is read as 0xRRGGBB; for example, 0x00FF80 gives r 0, g 255, b 128 and a label
        // colour of about (0, 1, 0.5).
        r = (color >> 16) & 255;
        g = (color >> 8) & 255;
        b = color & 255;
		mTextName.color = new Color(r / 255f, g / 255f, b / 255f);

		if(mObjectType == 502)
		{
			lock (Global.mInterClient.mMap.mGhosts)
			{
			if(Global.mInterClient.mMap.mGhosts.ContainsKey(mParam.ToString()))
			{
				InterMsg.InterGhost ghost = Global.mInterClient.mMap.mGhosts[mParam.ToString()];
				// A ghost in the main character's team gets a white name that overrides color; a
				// team id of 0 never matches.
				if(ghost.mTeamID > 0 && ghost.mTeamID == Global.mInterClient.mMainCharacter.mTeamID)
				{
					mTextName.color = Color.white;
				}
			}
			}
            // For type 502, the label is switched on for any colour but this one; otherwise its
            // active state is left unchanged.
            if (color != 16750882)
            {
                this.mTextName.gameObject.SetActive(true);
            }
            
		}

        if (VipSprite != null)
        {
            if (Vip)
            {
                if (_name != null)
                {
                    // Places the VIP icon half the label's scaled width to the right of the
                    // label's x, nudged 0.001 toward negative z; the other branch uses a fixed
                    // 70-unit offset.
                    VipSprite.transform.localPosition = new Vector3(mTextName.width * 0.5f * mTextName.transform.localScale.x + mTextName.transform.localPosition.x, mTextName.transform.localPosition.y, mTextName.transform.localPosition.z - 0.001f);
                }
                else
                {
                    VipSprite.transform.localPosition = new Vector3(mTextName.transform.localPosition.x + 60 + 10, mTextName.transform.localPosition.y, mTextName.transform.localPosition.z - 0.001f);
                }
                VipSprite.gameObject.SetActive(true);
            }
            else
            {
                VipSprite.gameObject.SetActive(false);
            }
        }
	}

	public virtual void DestroyTheEnd(bool _destroy)
	{
		mTextName = null;
		if(mTextNameBitmapData != null)
		{
			mTextNameBitmapData = null;
		}
       
		mLayer = null;
		Destroy(this.gameObject);


	}

	public virtual void set_owner(DisplayLayer pixesLayer)
	{
		mLayer = pixesLayer;

	}

	public virtual  bool MyHitTest(int x , int y)
	{
		return false;

	}

	public virtual void TheUpdate()
	{
	}

	public virtual void render(Texture2D des)
	{

	}
	
	  public virtual void render()
	  {


          if (HideObj)
          {
              transform.localPosition = new Vector3(mPixelPositionX, -mPixelPositionY, 0 - 0.5f);
              return;
          }

        int zOrder;
        
        if (mIsMain != 1)
        {
            // Non-main objects snap depth down to a multiple of 32. For example, pixel y 100 gives
            // zOrder 96 and z -0.96, while the main object gets -1.00.
            zOrder = mPixelPositionY >> 5 << 5;
        }
        else
        {
            zOrder = mPixelPositionY;
        }

        transform.localPosition = new Vector3(mPixelPositionX, -mPixelPositionY, -zOrder / 100f);

	  }

	
	public virtual bool Block(bool renmonster,bool runplayer){

		return false;
		
	}

	public int TitleNameHeight()
	{
		int _top = 0;
		
		return _top;
	}

	public void postRender()
	{
		postRender(0);
	}
	public virtual void postRender(int fix)
	{

	}

	 public virtual int MoveX()
	 {
		 return mLogicPositionX;
	 }
	public virtual int MoveY()
	{
		return mLogicPositionY;
	}
	public virtual int MoveX2()
	{
		return mLogicPositionX;
	}
	
	public virtual int MoveY2()
	{
		return mLogicPositionY;
	}
	
	public virtual void set_position(int x , int y)
	{
		
		mLogicPositionX = x;
		mLogicPositionY = y;

        // One logic cell spans 48 by 32 pixels, so cell (3,2) becomes (144,64) with z -0.64,
        // already a multiple of 32 before any snapping.
        mPixelPositionX = mLogicPositionX * 48;
        mPixelPositionY = mLogicPositionY * 32;

        int zOrder;

        if (mIsMain != 1)
        {
            zOrder = mPixelPositionY >> 5 << 5;
        }
        else
        {
            zOrder = mPixelPositionY;
        }

        transform.localPosition = new Vector3(mPixelPositionX, -mPixelPositionY, -zOrder / 100f);
	}
}
