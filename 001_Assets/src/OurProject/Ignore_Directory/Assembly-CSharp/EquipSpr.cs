/*
 * Runs one equipment slot's icon: a spinner while the texture is not loaded, a glow sprite, an
 * upgrade count label, lock and swap markers, and the star grade through EquipStar. Setting it
 * updates the stars at once, and Update asks again every 0.2 s with the current item.
 */
using UnityEngine;
using InterMsg;

public class EquipSpr : MonoBehaviour {
    public EquipStar equipStar;
    public UIMsgReceive _UiMsgReceive;
    public int type = 0;////0:r,1:l
    public EquipButton EquipBt;
    private InterItem _it;
    public UITexture TheTexture;
    public UILabel TheLabel;
    public GameObject mGraySprite;
    public bool mTradeItem = false;
    public string Name = string.Empty;
    public string Weight = string.Empty;
    public string Durable = string.Empty;
    public string Property = string.Empty;
    public bool Binding = true;
    public string Explain = string.Empty;
    private float LoadingTime = 0;
    public GameObject Loading;
    public UIDragScrollView UIDragPanel;
    public UILabel mUpgradeCount;
    public UISprite mLockTitle;  //装备栏上的装备锁定标记
    public UISprite mEquipTitle; //装备栏上的可替换装备标记

    //自行寫特效功能
    public UISprite ItemEffect;
    public bool OpenEffect = false;
    public string EffectColor = string.Empty;

    private float mSpeed = 0.25f; //fps
    private float mItemEffectTime;

    /// <summary>
    /// The stars update as soon as the item is set, without waiting for the 0.2 s refresh.
    /// </summary>
    public InterItem it {
        get {
            return _it;
        }
        set {
            _it = value;
            if (equipStar != null) {
                equipStar.Init(_it);
            }
        }
    }

    /// <summary>
    /// _UiMsgReceive must be set whenever ItemEffect is, because the glow takes its atlas from it.
    /// </summary>
    void Start()
    {
        if (ItemEffect != null) {
            ItemEffect.gameObject.SetActive(false);
            ItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
        }
    }

    void Update()
    {
        // TheTexture must be set whenever Loading is. The spinner turns -8 degrees per 0.01 s of
        // real time and hides once a texture arrives.
        if (Loading != null)
        {
            if (TheTexture.mainTexture == null)
            {
                LoadingTime += Time.deltaTime / Time.timeScale;
                if (LoadingTime >= 0.01f)
                {
                    if (!Loading.activeSelf)
                        Loading.SetActive(true);
                    LoadingTime = 0;
                    Loading.transform.Rotate(new Vector3(0, 0, -8));
                }
            }
            else
            {
                if (Loading.activeSelf)
                    Loading.SetActive(false);
            }
        }

        // The glow needs the flag, the sprite, an atlas and a non-empty name. The block below
        // tests the exact opposite, so exactly one of the two runs each frame.
        if (OpenEffect && ItemEffect != null &&
            ItemEffect.atlas != null && EffectColor != string.Empty) {

            if (!ItemEffect.gameObject.activeSelf) {
                ItemEffect.gameObject.SetActive(true);
            }

            mItemEffectTime += Time.deltaTime / Time.timeScale;
            if (mItemEffectTime >= mSpeed) {
                mItemEffectTime = 0;

                ItemEffect.spriteName = EffectColor;

                if (!((ItemEffect.color.a >= 98) && (ItemEffect.color.a <= 102))) {
                    ItemEffect.color = Color.white;
                }
            }    
        }

        if (!OpenEffect || ItemEffect == null || ItemEffect.atlas == null || EffectColor == string.Empty) {

            if (ItemEffect != null && ItemEffect.gameObject.activeSelf) {
                ItemEffect.gameObject.SetActive(false);
            }
        } 

        RefreshEquipStar();     
    }

    private float equipStarRefreshTime = 0;
    private void RefreshEquipStar()
    {
        // Uses scaled time, unlike the other timers, so at timeScale 0 the stars stop refreshing.
        equipStarRefreshTime += Time.deltaTime;
        if (equipStarRefreshTime > 0.2f)
        {
            equipStarRefreshTime = 0;
            if (equipStar != null)
            {
                equipStar.Init(it);
            }
        }
    }

    /// <summary>
    /// A positive count shows as "+N", so 3 gives "+3"; zero or a negative count hides the label.
    /// </summary>
    public void SetUpgradeCount(int upgradeCount)
    {
        if (mUpgradeCount == null)
            return;

        if (upgradeCount > 0)
        {
            mUpgradeCount.text = "+" + upgradeCount;
            mUpgradeCount.gameObject.SetActive(true);
        }
        else
            mUpgradeCount.gameObject.SetActive(false);
    }
    /// <summary>
    /// Status 0, 1 and 2 pick the three named sprites, and any other value hides the marker.
    /// Without an atlas the method changes nothing.
    /// </summary>
    public void EquipTitleInit(int status) {
        if (mEquipTitle.atlas == null) {
            return;
        }

        switch (status) {
            case 0:
                mEquipTitle.spriteName = "jiantou_xia";
                mEquipTitle.gameObject.SetActive(true);
                break;
            case 1:
                mEquipTitle.spriteName = "jiantou_shang";
                mEquipTitle.gameObject.SetActive(true);
                break;
            case 2:
                mEquipTitle.spriteName = "Notavailable";
                mEquipTitle.gameObject.SetActive(true);
                break;
            default:
                mEquipTitle.gameObject.SetActive(false);
                break;
        }

        mEquipTitle.MakePixelPerfect();
    }
    //点击X接口过来 设置装备锁定标记图显示状态
    //isLock: true 显示标记
    public void SetEquipItemLockStatus(bool isLock)
    {
        mLockTitle.gameObject.SetActive(isLock);     //标记显示状态
        mLockTitle.MakePixelPerfect();               //图片尺寸自适应
    }
}
