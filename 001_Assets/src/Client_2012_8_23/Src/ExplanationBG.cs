/*
 * Tooltip-style panel that draws a framed background of the given width and height, shows an item
 * icon and keeps the panel inside the screen. Init sizes the center sprite and places eight border
 * sprites around it. It then positions the close button and icon from those borders and trims the
 * mask's clip height. Finally posHander shifts the content left or up by however far it overshoots
 * RightAnchor or DownAnchor. ScaleHander installs a downloaded icon and re-runs Init, and Update
 * spins a loading indicator until the icon has a material and texture.
 */
using UnityEngine;

public class ExplanationBG : MonoBehaviour {
	public  UILabel  Label;
	
    /// <summary>
    /// Width and height use the same local units as the sprites. The border sprites are 50 units
    /// thick, so both values should exceed 50.
    /// </summary>
    public int width;
	public int height;     
    public UISprite BgSprite;		//背景		
    public UISprite LSprite;		//左边
	public UISprite LDSprite;		//左下角
	public UISprite LTSprite;		//左上角
	public UISprite RSprite;		//右边
	public UISprite RDSprite;		//右下角
	public UISprite RTSprite;		//右上角
	public UISprite TSprite;		//上边
	public UISprite DSprite;		//下边	
	public Transform DownAnchor;		
	public Transform RightAnchor;
    public GameObject DatePanel;    //说明文字
    public GameObject Panel;        //总位置
    public GameObject mPanelObj;
    public UIPanel MaskPanel;       //数据层次
    public GameObject littlePanel;
    public GameObject OutButton;       //闭按钮
    public UITexture ItemIcon;          //物品icon
    public GameObject ItemLoading;      //物品轮播
    public Shader Shader_ItemIcon;      //物品icon Shader
    private float LoadingTime;          //轮播时间
    public int mTypeID;                 //物品ID
    public string IconUrl = string.Empty;        //IconURL

    /// <summary>
    /// When false, Init lays out the frame but leaves DatePanel and littlePanel where they are.
    /// </summary>
    public bool isPosHander = true;
    
	// Use this for initialization
	void Start () {	
	}

    Vector3 v3;
	
	// Update is called once per frame
	void Update () 
    {
        // 实时更新物品加载显示表现
        if (ItemIcon != null && ItemLoading != null)
        {
            if (ItemIcon.material == null || ItemIcon.mainTexture == null)
            {
                // Dividing by timeScale undoes slow motion so the spinner keeps its speed. The
                // guard avoids a division by zero when timeScale is 0.
                LoadingTime+=Time.deltaTime / (Time.timeScale == 0 ? 1 : Time.timeScale);
                // Steps at most once per 0.01 seconds; each step turns the spinner 8 degrees and
                // snaps it to the icon's position.
                if (LoadingTime >= 0.01f)
                {
                    if (!ItemLoading.activeSelf)
                        ItemLoading.SetActive(true);
                    LoadingTime = 0.0f;
                    ItemLoading.transform.Rotate(new Vector3(0.0f, 0.0f, -8.0f));
                    ItemLoading.transform.localPosition = ItemIcon.transform.localPosition;
                }
            }
            else
            {
                ItemLoading.SetActive(false);          
            }
            
        }
	
	}

    //替换物品icon
    public void ScaleHander(Texture2D des)
    {
        if (ItemIcon != null && des != null)
        {
            // A fresh material is built on each call, so every icon gets its own texture binding.
            Material mt = new Material(Shader_ItemIcon);
            mt.mainTexture = des;
            ItemIcon.material = mt;
            ItemIcon.gameObject.SetActive(true);    
            ItemIcon.width = (ItemIcon.height = 90);
        }

        Init();
    }
    
    //根据底板尺寸调整
    public void Init()
    {
        Transform TBG = BgSprite.transform;
        BgSprite.width = width;
        BgSprite.height = height;
        // The side edges run height - 50 long and the top and bottom edges width - 50 long, each
        // 50 thick. With width 300 and height 200, the sides are 150 and the top and bottom are
        // 250.
        LSprite.width = RSprite.width = height - 50;LSprite.height = RSprite.height = 50;
        TSprite.width = DSprite.width = width - 50;TSprite.height = DSprite.height = 50;
        // All pieces hang off the background's top-left corner. For width 300 and height 200, the
        // left edge sits 100 below that corner, the bottom corners 200 below it, and the top
        // edge's center 150 to its right.
        LSprite.transform.localPosition = new Vector3(TBG.localPosition.x,TBG.localPosition.y - height/2,0.0f);
        LDSprite.transform.localPosition = new Vector3(TBG.localPosition.x,TBG.localPosition.y - height,0.0f);
        LTSprite.transform.localPosition = new Vector3(TBG.localPosition.x,TBG.localPosition.y,0.0f);
        RSprite.transform.localPosition = new Vector3(TBG.localPosition.x + width,TBG.localPosition.y - height/2,1.0f);
        RDSprite.transform.localPosition = new Vector3(TBG.localPosition.x + width,TBG.localPosition.y - height,0.0f);
        RTSprite.transform.localPosition = new Vector3(TBG.localPosition.x + width,TBG.localPosition.y,0.0f);
        TSprite.transform.localPosition = new Vector3(TBG.localPosition.x + width/2,TBG.localPosition.y,0.0f);
        DSprite.transform.localPosition = new Vector3(TBG.localPosition.x + width/2,TBG.localPosition.y - height,0.0f);
        if (OutButton != null)
        {
            // The close button sits 38 in from the top-right corner and 40 down. The icon sits 76
            // right and 78 down from the top-left corner.
            OutButton.transform.localPosition = new Vector3(RTSprite.transform.localPosition.x - 38.0f,TSprite.transform.localPosition.y - 40.0f,-4.0f);
            if(ItemIcon != null)
                ItemIcon.transform.localPosition = new Vector3(LTSprite.transform.localPosition.x + 76.0f,TSprite.transform.localPosition.y - 78.0f, -5.0f);
        }
        else if (ItemIcon != null)
        {
            ItemIcon.transform.localPosition = new Vector3(LTSprite.transform.localPosition.x + 76.0f,TSprite.transform.localPosition.y - 78.0f, -5.0f);
        }
        if (ItemIcon != null)
            ItemIcon.width = ItemIcon.height = 90;
        if (MaskPanel != null)
        {
            // Keeps the clip range's first three components and sets the fourth to height - 50.
            MaskPanel.clipRange = new Vector4(MaskPanel.clipRange.x,MaskPanel.clipRange.y, MaskPanel.clipRange.z, height - 50);
        }
        if (isPosHander)
        posHander();
    }

    private void posHander()
    {
        if(mPanelObj == null)
        {
            // The right edge is the sum of the background x, width, Panel and DatePanel offsets,
            // plus a 183 margin. If it passes RightAnchor, DatePanel moves left by exactly the
            // overshoot. Example: an edge at 683 against an anchor at 600 moves DatePanel 83 to
            // the left.
            if (BgSprite.transform.localPosition.x + width + Panel.transform.localPosition.x + DatePanel.transform.localPosition.x + 183.0f > RightAnchor.localPosition.x)
            {
                float cha = BgSprite.transform.localPosition.x + width + Panel.transform.localPosition.x + DatePanel.transform.localPosition.x + 183.0f - RightAnchor.localPosition.x;
                DatePanel.transform.localPosition = new Vector3(DatePanel.transform.localPosition.x - cha, DatePanel.transform.localPosition.y, DatePanel.transform.localPosition.z);
            }
        }
        else
            if (mPanelObj.transform.localPosition.x + BgSprite.transform.localPosition.x + width + Panel.transform.localPosition.x + DatePanel.transform.localPosition.x + 183.0f > RightAnchor.localPosition.x)
            {
                float cha = mPanelObj.transform.localPosition.x + BgSprite.transform.localPosition.x + width + Panel.transform.localPosition.x + DatePanel.transform.localPosition.x + 183.0f - RightAnchor.localPosition.x;
                DatePanel.transform.localPosition = new Vector3(DatePanel.transform.localPosition.x - cha, DatePanel.transform.localPosition.y, DatePanel.transform.localPosition.z);
            }
        // When littlePanel exists, it is lifted instead of DatePanel, and mPanelObj's offset
        // counts only if mPanelObj also exists.
        if (!(null == littlePanel))
        {
            if (BgSprite.transform.localPosition.y - height + littlePanel.transform.localPosition.y + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y + (mPanelObj == null ? 0.0f : mPanelObj.transform.localPosition.y) < DownAnchor.localPosition.y)
            {
                // cha is negative when the bottom lies below DownAnchor, so subtracting it raises
                // the panel. Example: a bottom at -350 against an anchor at -300 gives cha -50 and
                // moves the panel up 50.
                float cha = BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + littlePanel.transform.localPosition.y + DatePanel.transform.localPosition.y + (mPanelObj == null ? 0.0f : mPanelObj.transform.localPosition.y) - DownAnchor.localPosition.y;
                littlePanel.transform.localPosition = new Vector3(littlePanel.transform.localPosition.x, littlePanel.transform.localPosition.y - cha, littlePanel.transform.localPosition.z);
            }
        }
        else
        if (null != mPanelObj)
            {
                if (BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y + mPanelObj.transform.localPosition.y < DownAnchor.localPosition.y)
                {
                    float cha = BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y + mPanelObj.transform.localPosition.y - DownAnchor.localPosition.y;
                    DatePanel.transform.localPosition = new Vector3(DatePanel.transform.localPosition.x, DatePanel.transform.localPosition.y - cha, DatePanel.transform.localPosition.z);
                }
            }
            else
                if (BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y < DownAnchor.localPosition.y)
                {
                    float cha = BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y - DownAnchor.localPosition.y;
                    DatePanel.transform.localPosition = new Vector3(DatePanel.transform.localPosition.x, DatePanel.transform.localPosition.y - cha, DatePanel.transform.localPosition.z);
                }

    }
}
