/*
 * Drives one item-slot button: it shows a spinning loading icon while its texture is still
 * missing, a blinking quality effect sprite, a cycling selection frame, an optional upgrade count
 * and equipment stars. Start must run before OnClick, because OnClick reads _uimsg, which Start
 * caches from Global.mUIReceive. SetInterItem stores the item so that Update, through
 * RefreshEquipStar, can rebuild the stars from it every 0.2 seconds. Clicks are forwarded to
 * Target by message name, with buttonPos as the argument.
 */
using UnityEngine;
using InterMsg;


public class AttributeButton : MonoBehaviour
{
	public EquipStar equipStar;
    public UIMsgReceive _UiMsgReceive;
    public GameObject Target;
    public string ClickMessage;
    public string DargMessage = string.Empty;
    public int buttonPos = 0;
    public UITexture BuiTexture;
    public UISprite ItemEffect;
    public bool OpenEffect = false;
    public string EffectColor = string.Empty;
	public int mEffectID = 0;
	float mItemEffectTime = 0.0f;
	float mSpeed = 0.25f;
    //===加载转圈===//
    float LoadingTime = 0.0f;
    public GameObject Loading;
    public bool StartLoading = false;

    //===鼠标滑动选中===//
    int ShinePicState = 1;
    float mTime = 0.0f;
    public UISprite XuanZhong;

    private UIMsgReceive _uimsg;

    /// <summary>
    /// 升级物品,升级显示控件
    /// </summary>
    public UILabel mUpgradeCount;

    /// <summary>
    /// 装备升星刷新计时器
    /// </summary>
    private float equipStarRefreshTime = 0;

	private InterMsg.InterItem it;

	void Start()
    {
        Init();
        _uimsg = Global.mUIReceive.GetComponent<UIMsgReceive>();
    }

    public void Init()
    {
        // Both references are needed: the effect starts hidden and takes its atlas from
        // _UiMsgReceive, and Update only shows it once that atlas is set.
        if (ItemEffect != null && _UiMsgReceive != null)
        {
            ItemEffect.gameObject.SetActive(false);
            ItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
        }
    }

    /// <summary>
    /// 根据升级数量,调整升级显示控件是否显示和显示的数据
    /// </summary>
    public void SetUpgradeCount(int upgradeCount)
    {
        if (mUpgradeCount == null)
        {
            return;
        }
        // A count of 3 shows "+3"; zero or a negative count hides the label instead of showing
        // "+0".
        if (upgradeCount > 0)
        {
            mUpgradeCount.text = "+" + upgradeCount;
            mUpgradeCount.gameObject.SetActive(true);
        }
        else 
        {
            mUpgradeCount.gameObject.SetActive(false);
        }
    }

	public void SetInterItem(InterMsg.InterItem it)
	{
		this.it = it;
		if (equipStar != null) {
			equipStar.Init (it);
		}
	}

	public void Clear()
	{
		equipStar.Clear ();
	}
    
    void FixedUpdate()
    {

        // Dividing by Time.timeScale undoes the scaling in deltaTime, so the frame keeps cycling
        // at real-time speed.
        mTime += Time.deltaTime / Time.timeScale;
        if (mTime >= 0.2f)
        {
            mTime = 0;
            ShinePicState++;
            // Cycles 1 to 4: after state 4 comes 5, which wraps to 1, giving sprite names "0001"
            // to "0004".
            if (ShinePicState > 4) { ShinePicState = 1; }
            if (XuanZhong != null)
            {
                XuanZhong.spriteName = "000" + ShinePicState;
            }

        }

    }

	void Update () 
    {
        if (Loading != null)
        {
            if (!BuiTexture.gameObject.activeSelf)
            {
                Loading.SetActive(false);
            }

            // The spinner only turns while loading was requested and no texture has arrived; once
            // mainTexture is set, the else branch hides it.
            if (StartLoading && BuiTexture.mainTexture == null)
            {
                LoadingTime += Time.deltaTime / Time.timeScale;
                if (LoadingTime >= 0.01f)
                {
                    if (!Loading.activeSelf)
                    {
                        Loading.SetActive(true);
                    }
                    LoadingTime = 0;
                    // Each step turns 8 degrees clockwise about z, at most once per frame because
                    // the timer is reset.
                    Loading.transform.Rotate(new Vector3(0, 0, -8.0f));
                }
            }
            else
            {
                if (Loading.activeSelf)
                {
                    Loading.SetActive(false);
                }
            }
        }

        if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
        {
            if (!ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(true);
            }

            mItemEffectTime += Time.deltaTime / Time.timeScale;
            if (mItemEffectTime >= mSpeed)
            {
                mItemEffectTime = 0;
                ItemEffect.spriteName = EffectColor;
            }
        }

        // Exact negation of the condition above, so the effect is hidden whenever any requirement
        // for showing it fails.
        if (!OpenEffect || ItemEffect == null || ItemEffect.atlas == null || EffectColor == string.Empty)
        {
            if (ItemEffect != null && ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(false);
            }
        }

		this.RefreshEquipStar ();
	}

	private void RefreshEquipStar(){

		// Uses scaled deltaTime, unlike the other timers here, so the star refresh slows with
		// Time.timeScale.
		equipStarRefreshTime += Time.deltaTime;
		if(equipStarRefreshTime > 0.2f){
			equipStarRefreshTime = 0;
			if (equipStar != null) {
				equipStar.Init (it);
			}
		}

	}

    void OnClick()
    {
        // The selection frame is only shown and handed to the tip panel as its mTargetTip when no
        // tip is already open.
        if (!_uimsg.itemTipPanel.gameObject.activeSelf && XuanZhong != null)
        {
            XuanZhong.gameObject.SetActive(true);
            _uimsg.itemTipPanel.mTargetTip = XuanZhong.gameObject;
        }
        if (Target != null)
        {
            Target.SendMessage(ClickMessage, buttonPos);
        }
    }

}
