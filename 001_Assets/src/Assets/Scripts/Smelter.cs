/* 
 * 描述：神农坊入口界面类，负责炼曹各种赞的加载
 *  
 */
using UnityEngine;
using System.Collections.Generic;

public class Smelter : MonoBehaviour {

	/// <summary>
	/// Page codes stored in PanelState and AutoOpenState; the Show* guards compare PanelState
	/// against the same numbers written as literals 1 to 5.
	/// </summary>
	public const int QIANGHUA 	= 1;
	public const int HECHENG 	= 2;
	public const int XIANGQIAN	= 3;
	public const int XILIAN		= 4;
	public const int BOLI		= 5;

	// 公用变量	
 	
	public UIMsgReceive mUIMsgReceive;
	/// <summary>
	/// Code of the page whose panel is wanted or shown; each load callback drops its result unless
	/// this still matches its own page.
	/// </summary>
	public int PanelState;
	
	/// <summary>
	/// Panel instances created by the load callbacks; PanelOut destroys and nulls them, and a null
	/// slot is what lets a later load instantiate again.
	/// </summary>
	public GameObject ZBQHPanel;
	public GameObject ZBXLPanel;
	public GameObject DJHCPanel;
	public GameObject BSXQPanel;
	public GameObject ZBBLPanel;
   	public GameObject ZBQHButton;
	public GameObject ZBXLButton;
	
	public GameObject DJHCButton;
	public GameObject BSXQButton;
	public GameObject ZBBLButton;
	private static Dictionary<string, int> qm;
	
	public UISprite ZBQHButtonBG;
	public UISprite ZBXLButtonBG;	
	public UISprite DJHCButtonBG ;
	public UISprite BSXQButtonBG;
	public UISprite ZBBLButtonBG;
	/// <summary>
	/// Page to open in Start, so it must be set before Start runs; -1 or any unknown code opens
	/// nothing.
	/// </summary>
	public int AutoOpenState = -1;
	/// <summary>
	/// Handed to the QiangHua component when its panel is created.
	/// </summary>
	public string QiangHuaLevel = string.Empty;
    /// <summary>
    /// Copied into the BoLi component when its panel is created.
    /// </summary>
    public string BoLiDate = string.Empty;
    
    //用来处理网络图片的生成并缓存
    private GameObject _AF_Recieve;
		//配置三级菜单
     SmelterUIIndex currentSmelterPage;//当前打开的面板
    /// <summary>
    /// ChangeUI copies the current page here just before PanelOut, which then tears down the panel
    /// for this page.
    /// </summary>
    SmelterUIIndex lastSmelterPage;//上一个打开的面板

    /// <summary>
    /// Each flag is set when its bundle load is queued and cleared when PanelOut tears that page
    /// down; while set it blocks a second open of the page and lets the callback accept the result.
    /// </summary>
    private bool isQiangHuaFlag = false;//强化  是否在加载中的标记
    private bool isXiLianFlag = false;//洗炼        
    private bool isHeChengFlag = false;//合成
    private bool isXiangQianFlag = false;//嵌宝石  
    private bool isBoLiFlag = false;//菠萝
    
	void Awake()
	{
		// Found by name in Awake; loadAssetBundle sends AddAssetJobs to it, so it must exist in
		// the scene before any panel loads.
		_AF_Recieve = GameObject.Find("AF_Recieve");
	}
	
	
	/// <summary>
    /// 这个方法的调用会在面板加载完成之后
    /// </summary>
    void Start()
    {
       	// Global.mUIReceive must be ready by Start; its JiaZai object is the loading indicator
       	// switched on and off throughout this class.
       	mUIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
       	
       	//默认开启强化
		  currentSmelterPage = SmelterUIIndex.ZBQH;
		    ZBQHButtonBG.spriteName = "biapqian_a";
		
		    ZBQHButtonBG.gameObject.transform.localScale = Vector3.one;
		    ZBQHButtonBG.MakePixelPerfect();
		    
		    // XILIAN does not open a page: it shows an alert and asks the receiver to close the
		    // panel.
		    switch(AutoOpenState)
		    {
	   			case QIANGHUA 	: 	ShowZBQHPanel();	break;
	   			case HECHENG 	: 	ShowDJHCPanel();	break;	
	   			case XIANGQIAN	:	ShowBSXQPanel();	break;
	   			case XILIAN		:	Global.Alert("装备洗炼赞未开放!");
	   								mUIMsgReceive.PanelOut(true);
	   								break;
	   			case BOLI		:	ShowZBBLPanel();	break;
	   			default			:	break;
		   	}
    }
		    
    public void loadAssetBundle( string objname ,  AssetInfo.loadAssetBundleComplete cbfunc)
    {
  	  	switch(objname)
		{
		   // An unknown name sets no flag but still queues a load.
		   case "zbqhpanel"  : isQiangHuaFlag = true; break;
		   case "zbxlpanel"  : isXiLianFlag = true;   break;
		   case "djhcpanel"  : isHeChengFlag = true; break;
		   case "bsxqpanel"  : isXiangQianFlag = true; break;
		   case "zbblpanel"  : isBoLiFlag = true; break;
		}	

     	AssetInfo asset = new AssetInfo(Global.ASSERT_PATH + objname + ".assetbundle",cbfunc,null);
     	//在发送异步队列之前，设置Asset等级
     	asset.tasktype = TaskType.PANEL;
     	_AF_Recieve.SendMessage("AddAssetJobs",asset);
    }
    
    void OpenPanel()
    {
    	mUIMsgReceive.JiaZai.SetActive(true);
    	// Maps PanelState to bundle name and callback; for example HECHENG (2) loads djhcpanel and
    	// completes in loadDJHC. Any other value queues nothing, though the indicator is already
    	// on.
    	switch(PanelState)
    	{
    		case QIANGHUA:loadAssetBundle("zbqhpanel",new AssetInfo.loadAssetBundleComplete(loadZBQH));break;
    		case XILIAN	: loadAssetBundle("zbxlpanel",new AssetInfo.loadAssetBundleComplete(loadZBXL));break;
    		case HECHENG: loadAssetBundle("djhcpanel",new AssetInfo.loadAssetBundleComplete(loadDJHC));break;
    		case XIANGQIAN: loadAssetBundle("bsxqpanel",new AssetInfo.loadAssetBundleComplete(loadBSXQ));break;
    		case BOLI: loadAssetBundle("zbblpanel",new AssetInfo.loadAssetBundleComplete(loadZBBL));break;
    	}
    }
    
    /// <summary>
    /// 关闭之前的界面的时候要把它销毁
    /// </summary>
	public void PanelOut()
	{
        // Acts on lastSmelterPage, not the current page, so callers must set it first as ChangeUI
        // does.
        switch (lastSmelterPage)
        {
            case SmelterUIIndex.ZBQH:
				isQiangHuaFlag = false;
                if (ZBQHPanel != null)
                {
					// Destroy is deferred to the end of the frame, so the field is nulled at once
					// so that a new load sees an empty slot.
					Destroy(ZBQHPanel);
					ZBQHPanel = null;
                }
                break;
            case SmelterUIIndex.ZBXL:
				isXiLianFlag = false;
                if (ZBXLPanel != null)
                {
					Destroy(ZBXLPanel);
					ZBXLPanel = null;
                }
                break;
            case SmelterUIIndex.DJHC:
				isHeChengFlag = false;
                if (DJHCPanel != null)
                {
					Destroy(DJHCPanel);
					DJHCPanel = null;
                }
                break;
            case SmelterUIIndex.BSXQ:
				isXiangQianFlag = false;
                if (BSXQPanel != null)
                {
					Destroy(BSXQPanel);
					BSXQPanel = null;
                }
                break;
            case SmelterUIIndex.ZBBL:
				isBoLiFlag = false;
                if (ZBBLPanel != null)
                {
					Destroy(ZBBLPanel);
					ZBBLPanel = null;
                }
                break;
            default:
                break;
        }
        //销毁  回收同时执行 并且释放内存
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// 开启装备强化的面板
	/// </summary>
	public void ShowZBQHPanel()
	{
		// This does not call ChangeUI; it shows the loader and sends an IconTalk request, and
		// returns early only when the page is already active.
		if (PanelState == 1) return;
		mUIMsgReceive.JiaZai.SetActive(true);
		//广播语句参数化
		Global.mInterClient.IconTalk("UpgradeSystem","","up100");
	}
	
	/// <summary>
	/// 点击开启面板
	/// </summary>
	public void OpenQiangHua()
	{
		// The flag stays true from queueing until PanelOut, so repeated taps while a load is
		// pending do nothing.
		if(!isQiangHuaFlag)
		{
			ChangeUI(SmelterUIIndex.ZBQH);
		}
	}

	public void ShowZBXLPanel()
	{
		// Unlike ShowZBQHPanel, this opens the page directly through ChangeUI, guarded by both
		// PanelState and the loading flag.
		if (PanelState == 4) return;
		if(!isXiLianFlag)
		{
			ChangeUI(SmelterUIIndex.ZBXL);
		}
	}

	/// <summary>
	/// 开启兑换合成的面板
	/// </summary>
	public void ShowDJHCPanel()
	{
		if (PanelState == 2) return;
		if(!isHeChengFlag)
		{
			
			ChangeUI(SmelterUIIndex.DJHC);
		}
	}

	/// <summary>
	/// 点击开启面板
	/// </summary>
	public void ShowBSXQPanel()
	{
		if (PanelState == 3) return;
		if(!isXiangQianFlag)
		{
			ChangeUI(SmelterUIIndex.BSXQ);
		}
	}

	/// <summary>
	/// 开启装备菠萝的面板
	/// </summary>
	public void ShowZBBLPanel()
	{
		// Like ShowZBQHPanel, this only shows the loader and sends an IconTalk request; OpenBoLi
		// is what switches to the page.
		if (PanelState == 5) return;
		mUIMsgReceive.JiaZai.SetActive(true);
		//广播语句参数化							
		Global.mInterClient.IconTalk("UpgradeSystem","","100");
	}
	
	/// <summary>
	/// 点击开启面板
	/// </summary>
	public void OpenBoLi()
	{
		if(!isBoLiFlag)
		{
			ChangeUI(SmelterUIIndex.ZBBL);
		}
	}
	
	/// <summary>
	/// 切换按钮的方法  变换按钮的图标  被点击的图标高亮变大
	/// </summary>
	public void ChangeUI(SmelterUIIndex index)
	{
		// Order matters: lastSmelterPage must be captured before PanelOut destroys that page, and
		// PanelState must be updated before OpenPanel reads it to pick the bundle. Only the chosen
		// tab gets the _a sprite and the rest get _b.
		Global.OpenCloseSound();
		lastSmelterPage = currentSmelterPage;
		PanelOut();
		switch (index)
        {
            case SmelterUIIndex.ZBQH:
            	currentSmelterPage = SmelterUIIndex.ZBQH;
            	ZBQHButtonBG.spriteName =  "biapqian_a" ;
				ZBXLButtonBG.spriteName = "biapqian_b";
               	DJHCButtonBG.spriteName = "biapqian_b";
            	BSXQButtonBG.spriteName = "biapqian_b";
            	ZBBLButtonBG.spriteName = "biapqian_b";
                PanelState = QIANGHUA;
                break;
            case SmelterUIIndex.DJHC:
            	currentSmelterPage = SmelterUIIndex.DJHC;
            	ZBQHButtonBG.spriteName = "biapqian_b";
                ZBXLButtonBG.spriteName = "biapqian_b";
                DJHCButtonBG.spriteName = "biapqian_a";
            	BSXQButtonBG.spriteName = "biapqian_b";
            	ZBBLButtonBG.spriteName = "biapqian_b";
                PanelState = HECHENG;
                break;
            case SmelterUIIndex.BSXQ:
                currentSmelterPage = SmelterUIIndex.BSXQ;
                ZBQHButtonBG.spriteName = "biapqian_b";
                ZBXLButtonBG.spriteName = "biapqian_b";
                DJHCButtonBG.spriteName = "biapqian_b";
            	BSXQButtonBG.spriteName = "biapqian_a";
            	ZBBLButtonBG.spriteName = "biapqian_b";
                PanelState = XIANGQIAN;
                break;
            case SmelterUIIndex.ZBXL:
                currentSmelterPage = SmelterUIIndex.ZBXL;
                ZBQHButtonBG.spriteName = "biapqian_b";
                ZBXLButtonBG.spriteName = "biapqian_a";
                DJHCButtonBG.spriteName = "biapqian_b";
            	BSXQButtonBG.spriteName = "biapqian_b";
            	ZBBLButtonBG.spriteName = "biapqian_b";
                PanelState = XILIAN;
                break;
            case SmelterUIIndex.ZBBL:
                currentSmelterPage = SmelterUIIndex.ZBBL;
                ZBQHButtonBG.spriteName = "biapqian_b";
                ZBXLButtonBG.spriteName = "biapqian_b";
                DJHCButtonBG.spriteName = "biapqian_b";
            	BSXQButtonBG.spriteName = "biapqian_b";
            	ZBBLButtonBG.spriteName = "biapqian_a";
                PanelState = BOLI;
                break;
            default:
                break;
        }
        OpenPanel();

        // Resizes every tab to the native size of its newly assigned sprite.
        ZBQHButtonBG.MakePixelPerfect();
        DJHCButtonBG.MakePixelPerfect();
        BSXQButtonBG.MakePixelPerfect();
        ZBXLButtonBG.MakePixelPerfect();
        ZBBLButtonBG.MakePixelPerfect();
	}


	/// <summary>
	/// 加载资源完成后的回调方法
	/// </summary>
   void loadZBQH(  Object prefer,object param)
   {
   	   // !this is true when this component was destroyed while the load was pending; the callback
   	   // then only cleans up.
   	   if (!this) { PanelOut(); return; }
       // The three checks drop stale results: the user moved to another page, the page was torn
       // down, or a panel already exists.
       if (PanelState == 1 && isQiangHuaFlag && ZBQHPanel == null)
       {
			ZBQHPanel = (GameObject)Instantiate(prefer);
			ZBQHPanel.transform.parent = gameObject.transform;
			// Placed 40 units below the parent origin at unit scale, the same as the other pages.
			ZBQHPanel.transform.localPosition = new Vector3(0, -40, 0);
			ZBQHPanel.transform.localScale = Vector3.one;
			mUIMsgReceive.JiaZai.SetActive(false);
			
			//根据策划要求 设置当前等级的时候,要设置当前面板的数据  
			QiangHua qianghua = ZBQHPanel.GetComponent<QiangHua>();
			// Runs after Instantiate so the component exists; the prefab must carry a QiangHua
			// component.
			qianghua.RecLevelData(QiangHuaLevel);
       }	       
   }
   
   void loadZBXL(  Object prefer,object param)
   {
   	   if (!this) { PanelOut(); return; }
	   if(PanelState == 4 && isXiLianFlag && ZBXLPanel == null)
       {
			ZBXLPanel = (GameObject)Instantiate(prefer);
			ZBXLPanel.transform.parent = gameObject.transform;
			ZBXLPanel.transform.localPosition = new Vector3(0, -40, 0);
			ZBXLPanel.transform.localScale = Vector3.one;
			// Sends an IconTalk request once the panel is in place.
			Global.mInterClient.IconTalk("UpgradeSystem","","pray100");
		}   
   }
   
   void loadDJHC(  Object prefer,object param)
   {
   	   if (!this) { PanelOut(); return; }
	   if(PanelState == 2 && isHeChengFlag && DJHCPanel == null)
       {
			DJHCPanel = (GameObject)Instantiate(prefer);
			DJHCPanel.transform.parent = gameObject.transform;
			DJHCPanel.transform.localPosition = new Vector3(0, -40, 0);
			DJHCPanel.transform.localScale = Vector3.one;
			// Sends an IconTalk request once the panel is in place, then hides the loader.
			Global.mInterClient.IconTalk("FusionSystem","","100");
			mUIMsgReceive.JiaZai.SetActive(false);
		}   
   }
   
   void loadBSXQ(  Object prefer,object param)
   {
   	   if (!this) { PanelOut(); return; }
       if(PanelState == 3 && isXiangQianFlag && BSXQPanel == null)	
       {
			BSXQPanel = (GameObject)Instantiate(prefer);
			BSXQPanel.transform.parent = gameObject.transform;
			BSXQPanel.transform.localPosition = new Vector3(0, -40, 0);
			BSXQPanel.transform.localScale = Vector3.one;
			mUIMsgReceive.JiaZai.SetActive(false);
		}   
   }
   
    void loadZBBL(  Object prefer,object param)
   {
   	   if (!this) { PanelOut(); return; }
       if(PanelState == 5 && isBoLiFlag && ZBBLPanel == null)	
       {
			ZBBLPanel = (GameObject)Instantiate(prefer);
			ZBBLPanel.transform.parent = gameObject.transform;
			ZBBLPanel.transform.localPosition = new Vector3(0, -40, 0);
			ZBBLPanel.transform.localScale = Vector3.one;
			mUIMsgReceive.JiaZai.SetActive(false);
			
			//根据策划要求 设置当前等级的时候,要设置当前面板的数据  
			BoLi bolipanel = ZBBLPanel.GetComponent<BoLi>();
			// Set once at creation; later changes to BoLiDate here do not reach an existing panel.
			bolipanel.BoLiData = BoLiDate;
       }	       
   }
	
	/// <summary>
	/// 异步队列回调方法
	/// </summary>
	public void Update_RoleIcon(string url)
	{
        // Passes an icon URL from the async queue to the active page's component. Nothing happens
        // while that panel is not yet created, and HECHENG is not routed here.
        switch(PanelState)
        {
            case QIANGHUA:  if(ZBQHPanel != null)
                            {
                                QiangHua Temp_QiangHua = ZBQHPanel.GetComponent<QiangHua>();
                                Temp_QiangHua.Update_EquipIcon(url);
                            }
                            break;
                            
            case XILIAN:   if(ZBXLPanel != null)
                            {
                                XiLian Temp_XiLian = ZBXLPanel.GetComponent<XiLian>();
                                Temp_XiLian.Update_EquipIcon(url);
                            }                           
                            break;
                            
            case XIANGQIAN: if(BSXQPanel != null)
                            {
                                XiangQian Temp_XiangQian = BSXQPanel.GetComponent<XiangQian>();
                                Temp_XiangQian.Update_EquipIcon(url);
                            }
                            break;
                            
            case BOLI:   if(ZBBLPanel != null)
                            {
                                BoLi Temp_BoLi = ZBBLPanel.GetComponent<BoLi>();
                                Temp_BoLi.Update_EquipIcon(url);
                            }                           
                            break;
        }
	}
	
	/// <summary>
	/// 异步队列回调方法
	/// </summary>
	public void Update_ItemIcon(string url)
	{
        // Only HECHENG and BOLI take item icons; a URL arriving on any other page is ignored.
        switch(PanelState)
        {
            case HECHENG:  if(DJHCPanel != null)
                            {
                                HeCheng Temp_HeCheng = DJHCPanel.GetComponent<HeCheng>();
                                Temp_HeCheng.Update_ItemIcon(url);
                            }
                            break;
                            
            case BOLI:      if(ZBBLPanel != null)
                            {
                                BoLi Temp_BoLi = ZBBLPanel.GetComponent<BoLi>();
                                Temp_BoLi.Update_ItemIcon(url);
                            }                           
                            break;
           }
	}
		
	/// <summary>
	/// 修改三级 菜单 button的collider
	/// </summary>
	public void SetButtonCollider(bool isActive)
	{
		// Toggles hit detection on the listed tab buttons together.
		ZBQHButton.GetComponent<Collider>().enabled = isActive;
		DJHCButton.GetComponent<Collider>().enabled = isActive;
		BSXQButton.GetComponent<Collider>().enabled = isActive;
		ZBXLButton.GetComponent<Collider>().enabled = isActive;
	}

}
