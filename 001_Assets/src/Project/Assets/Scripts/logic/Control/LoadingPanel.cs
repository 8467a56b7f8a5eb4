/*
 * Drives a loading or reconnect overlay. StartLoadProcess activates the object, sets the status
 * label and a per-tick width step, and sets StartProcess. Update then widens ProcessBar every 0.05
 * s up to 920, and every 1.5 s swaps in a random tip that fades in. In LoadingPanel mode the step
 * is sized so the bar fills in about LoginLoadingTime seconds. When the bar is full in that mode
 * and Hide is set, the panel deactivates itself.
 */
using UnityEngine;
using MuGame;

public class LoadingPanel : MonoBehaviour
{
    public enum MyType
    {
        LoadingPanel,               //加载界面
        ConnectAgainTips,           //重连提示
    }
    public MyType mType;
    public Transform DownAnchor;
    public UILabel Tips;
    public UILabel LoadingType;
    public UITexture mLoadTexture;
    public UITexture ProcessBar;
    public bool Hide = false;
    private int mIndex = 0;
    private int CurShowtips = 1; //播放的提示
    private int tipsRandom;//随机得到的提示
    
    private int AddWidth;//每次增加进度条的长度
    private float mTime; //更换提示计时器
    private float LoadTime; //持续增加进度条计时器
    /// <summary>
    /// Set by UpdateTips and cleared by Update once the tip is fully opaque.
    /// </summary>
    private bool IsChangeAlphe = false;
    private bool StartProcess = false;
    public UIMsgReceive _uiMsgRce;
    
    // Use this for initialization
    void Start()
    {
        mLoadTexture.mainTexture = Global.TextAssetToTexture("login/LoginLoading");
    }
    
    private void Update()
    {
        if (IsChangeAlphe)
        {
            // Fades in by 0.1 per frame, so a new tip reaches full opacity after about ten frames.
            Tips.alpha += 0.1f;
            if (Tips.alpha >= 1)
            {
                Tips.alpha = 1;
                IsChangeAlphe = false;
            }
        }

        if (StartProcess)
        {
            // Dividing by timeScale cancels the game's time scale, so tips and bar ticks follow
            // real seconds even when the game is slowed or sped up.
            mTime += Time.deltaTime / Time.timeScale;
            if (mTime > 1.5f)
            {
                mTime = 0;
                // Alpha goes back to 0 before the new text is set, so each new tip fades in from
                // invisible.
                Tips.alpha = 0;
                UpdateTips();
            }

            LoadTime += Time.deltaTime / Time.timeScale;
            if (LoadTime >= 0.05f)
            {
                LoadTime = 0;
                // The last step is clamped: at width 918 with a step of 4, the bar is set to 920
                // rather than 922.
                if (ProcessBar.width + AddWidth <= 920)
                {
                    ProcessBar.width += AddWidth;
                }
                else
                {
                    ProcessBar.width = 920;
					// In ConnectAgainTips mode the bar stays full and StartProcess stays true;
					// nothing here hides that panel.
					if(mType==MyType.LoadingPanel && Hide)
					{
						StartProcess = false;
						this.gameObject.SetActive(false);
					}
                }
            }
        }
    }

    /// <summary>
    /// 开始加载进度
    /// </summary>
    /// <param name="Type"> 1 读取服务器数据中 ，2 读取资源中</param>
    public void StartLoadProcess(int Type = 0, bool hide = false)
    {
        this.gameObject.SetActive(true);

        switch (mType)
        {
            case MyType.LoadingPanel:
                LoadingType.gameObject.SetActive(true);
                Tips.gameObject.SetActive(true);
            
            
                switch (Type)
                {
                    case 1: LoadingType.text = "正在读取服务器数据 ...";
                        // Halfway through the expected load time, SetTips1 swaps the status text
                        // to the next phase.
                        Invoke("SetTips1", _uiMsgRce.LoginLoadingTime/2);
                        break;
                    case 2: LoadingType.text = "正在加载系统资源 ...";
                        Invoke("SetTips2",_uiMsgRce.LoginLoadingTime / 2);
                        break;
                }
                ProcessBar.width = 2;
                // Integer division sets the step. With LoginLoadingTime 3 there are 60 ticks and
                // (920-2)/60 = 15, so the bar reaches 917 after 61 ticks and is clamped to 920 on
                // the next tick.
                AddWidth = (910 + 10 - ProcessBar.width) /(int)(_uiMsgRce.LoginLoadingTime / 0.05f);
                StartProcess = true;
                
                break;
            case MyType.ConnectAgainTips:
                LoadingType.gameObject.SetActive(true);
                Tips.gameObject.SetActive(false);

                LoadingType.text = "连接已断开,正在重新连接 ...";
                Tips.text = string.Empty;
                ProcessBar.width = 2;
                // With a fixed 4-pixel step, the bar takes about 230 ticks (roughly 11.5 real
                // seconds) to fill.
                AddWidth = 4;

                StartProcess = true;
                break;
            
        }
    }

    void SetTips1()
    {
        LoadingType.text = "正在加载系统资源 ...";
    }

    void SetTips2()
    {
        LoadingType.text = "正在加载地图资源 ...";
    }
	
    /// <summary>
    /// 更新显示tips
    /// </summary>
    public void UpdateTips()
    {
        // Picks the new index first, so the switch below shows a different tip each time.
        SetCurShowtips();
        switch (CurShowtips)
        {
            case 1: Tips.text = "温馨提示：主线任务完成后，做“降妖除魔”，“经验副本”升级最快哟";
                break;
            case 2: Tips.text = "温馨提示：需要批量使用物品时，可以将物品拖至右下快捷栏使用";
                break;
            case 3: Tips.text = "温馨提示：技能图标可以拖至右下快捷栏，你知道吗？";
                break;
            case 4: Tips.text = "温馨提示：按住右下技能圆盘可以上下转动，你知道吗？";
                break;
            case 5: Tips.text = "温馨提示：元神装备等级一致才能加成额外属性";
                break;
            case 6: Tips.text = "温馨提示：前往“强化圣境”可以获得更多强化石，你知道吗？";
                break;
            case 7: Tips.text = "温馨提示：装备破损后可以到商城购买“修复油”进行修理，你知道吗？";
                break;
            case 8: Tips.text = "温馨提示：宝宝的自动攻击是可以点击它关闭的喔！";
                break;
            case 9: Tips.text = "温馨提示：亲，只有第一次加载地图资源才消耗流量的喔！";
                break;
            case 10: Tips.text = "温馨提示：人物和界面的大小可以在设置里调整，你知道吗？";
                break;
            case 11: Tips.text = "温馨提示：前往“宝石迷阵”可以获得更多宝石，你知道吗？";
                break;
            case 12: Tips.text = "温馨提示：点击大攻击键右侧蓝色区域可锁定玩家，下方红色区域锁定怪物";
                break;
            case 13: Tips.text = "温馨提示：为保障您流畅的游戏体验，请使用3G/WIFI网络";
                break;
            case 14: Tips.text = "游戏默认同屏人数为20人，点击“设置-特效”可以选择同屏显示人数。";
                break;
            case 15: Tips.text = "温馨提示：模拟器模式下按F10可以开启或关闭快捷键，WSAD控制移动，0~9施放技能";
                break;
        }
        IsChangeAlphe = true;
    }

    void SetCurShowtips()
    {
        // The upper bound of Random.Range for ints is exclusive, so this yields 1 to 15.
        tipsRandom = Random.Range(1, 16);
        // Rerolls until the value differs from the current tip and is not 11 or 15, so those two
        // tips never appear. Because CurShowtips starts at 1, the first tip shown is never tip 1.
        if (CurShowtips == tipsRandom || tipsRandom == 11 || tipsRandom == 15)
        {
            SetCurShowtips();
        }
        else
        {
            CurShowtips = tipsRandom;
        }
    }
}
