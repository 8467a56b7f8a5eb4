/*
 * Runs a character-creation screen. Awake loads an atlas, textures and audio clips, picks a random
 * job code (100–102) and sex code (200/201), turns the dial to match and fills the name field with
 * a random surname plus forename. A job button sets SelectJob and two flags. Update then starts an
 * iTween turn of the dial and buttons and fades the portrait, and the tween's callback
 * ChangeComplete redraws everything through ChangeCharacterImage, which ends with CurShowJob =
 * SelectJob. The enter button starts a timed Invoke chain that sends the create request, and
 * SuccessCreate or FailCreate undoes the collider flip made by GotoCreateCharacter.
 */
using UnityEngine;
using System.Collections.Generic;
using GarteRel;

//创建角色类
public class CreateCharacter : MonoBehaviour {

	/// <summary>
	/// Awake gives gg and fh the atlas loaded from Resources, Start sets their sprite names, and
	/// PosAdaptation places their parents from anchors 5 and 6.
	/// </summary>
	public UISprite gg;                 //广告图片
	public UISprite fh;                 //广告图片

    #region 缓冲时间
    private const float RoundTime = 0.5f;   //翻越缓冲时间
    #endregion

    /// <summary>
    /// Requested job code, 100, 101 or 102, following the switch cases below. It is copied into
    /// CurShowJob only at the end of ChangeCharacterImage.
    /// </summary>
    public int SelectJob;   // 要选择的职业
    /// <summary>
    /// Job currently drawn on screen. Update turns the dial from this job to SelectJob, and
    /// RealGotoCreateCharacter sends this value to the server.
    /// </summary>
    public int CurShowJob;  // 当前展示职业
    /// <summary>
    /// 200 selects the male art, and 201 the female art in ChangeCharacterImage. SetRandomName
    /// treats any value other than 200 as female.
    /// </summary>
    public int CurShowSex;  // 当前选择性别

	/// <summary>
	/// Its sprite changes with the job, it fades together with the portrait during a turn, and
	/// ChangeCharacterImage resets its alpha to 1.
	/// </summary>
	public UISprite mCombatAttributes;  //战斗力

    #region 主面板 
    /// <summary>
    /// Dial turned about its local z axis in steps of 120 degrees, one step per job.
    /// </summary>
    public GameObject ZhuanPan;         //转盘
    public GameObject mFailCreateTips;

    /// <summary>
    /// Its sprite name follows the current job, set in ChangeCharacterImage.
    /// </summary>
    public UISprite QuickChangeJobButtonBG;   //背景图片
    /// <summary>
    /// QuickSelectJob moves the job forward one step in the cycle 100 → 101 → 102 → 100.
    /// </summary>
    public GameObject QuickChangeJobButton;   //快速转换按钮

    /// <summary>
    /// Filled with the failure message chosen in FailCreate.
    /// </summary>
    public UILabel mTipsTextLab;              //提示内容
    public UITexture BG;                      //背景图片
    /// <summary>
    /// Portrait texture, taken from AllCharTexture using both sex and job.
    /// </summary>
    public UITexture mCharTexture;            //角色画像
    public UITexture mWuQiTexture;            //武器图像
    /// <summary>
    /// Holds the name that is shown and later sent to the server. It is kept equal to
    /// NameInput.value wherever the name is set.
    /// </summary>
    public UILabel mCreateNameLabel;          //组合角色名字

    /// <summary>
    /// Switched off for 2 seconds after each notice request.
    /// </summary>
    public BoxCollider mGonggaoBox;           //公告按钮

    public AudioSource EnterGameSound; //进入游戏音效
    public AudioSource HuoYanSound;    //火焰音效
    public AudioSource ZhuanQuanSound; //转圈音效
    public AudioSource mCharSound;     //角色声音

    /// <summary>
    /// Button objects are always turned by the opposite angle to the dial. For example, the dial at
    /// -120 puts the buttons at +120.
    /// </summary>
    public List<AudioClip> JobSound = new List<AudioClip>();                 //职业声音
    public List<GameObject> ShowJobButton;      //职业按钮
    /// <summary>
    /// Two fire effects used in the enter-game sequence, re-activated in PlayHuoYan and hidden in
    /// RealGotoCreateCharacter.
    /// </summary>
    public List<GameObject> HuoTeXiao;          //特效
    /// <summary>
    /// Index 0 belongs to job 100, index 2 to job 101 and index 1 to job 102. Update and
    /// ChangeCharacterImage both follow this order.
    /// </summary>
    public List<GameObject> WuQiTeXiao;         //武器特效
    /// <summary>
    /// Indexes follow job order (0 → 100, 1 → 101, 2 → 102). All three are hidden on every frame
    /// while the portrait fades.
    /// </summary>
    public List<GameObject> CharWuQiTeXiao = new List<GameObject>();         //角色武器特效
    /// <summary>
    /// Slot 0 shows "jian", slot 1 "fo" and slot 2 "shu". The selected job's slot gets the "_a"
    /// sprite: 100 → slot 0, 101 → slot 2, 102 → slot 1.
    /// </summary>
    public List<UISprite> ShowJobButtonBG;      //展示职业按钮背景
    /// <summary>
    /// Slot 0 is the male button and slot 1 the female one. The active sex gets the "_a" sprite.
    /// </summary>
    public List<UISprite> mGenderBG = new List<UISprite>();                  //性别图片
    /// <summary>
    /// Awake writes slots 0–5 by index, so the list needs at least six entries. Slots 0–2 are male
    /// and 3–5 female, each in job order 100, 101, 102.
    /// </summary>
    public List<Texture> AllCharTexture;        //职业贴图
    /// <summary>
    /// Awake writes slots 0–2 by index, so the list needs at least three entries. Slot 0 is for job
    /// 100, 1 for 101 and 2 for 102.
    /// </summary>
    public List<Texture> AllWuQi = new List<Texture>();                      //武器贴图
    /// <summary>
    /// Every collider here is flipped, not set, by SetCollider.
    /// </summary>
    public List<BoxCollider> AllButtons = new List<BoxCollider>();           //所有按钮
    /// <summary>
    /// PosAdaptation reads indexes 2, 4, 5 and 6, so at least seven anchors are needed.
    /// </summary>
    public List<Transform> ALLAnchors = new List<Transform>();               //所有锚点


    /// <summary>
    /// Fade speed per second, matched to the turn time. For a 120-degree turn lasting 0.5 s the
    /// value is 2, so alpha 1 reaches 0 in 0.5 s. For a 240-degree turn lasting 1 s it is 1.
    /// </summary>
    private int ChangeAlphaIndex;               //控制透明度变化快慢
    /// <summary>
    /// One-shot request. Update clears it on the frame that starts the tween.
    /// </summary>
    private bool StartChangeJob;                //控制职业换回
    /// <summary>
    /// Stays true through the whole turn, until ChangeCharacterImage clears it.
    /// </summary>
    private bool StartChangeAlpha;              //控制透明度变化
	/// <summary>
	/// Given a render queue 5 above this panel's starting queue, so particles loaded from code are
	/// ordered above the panel.
	/// </summary>
	public ParticleRenderQ mRenderQ;//对q排序的脚本
    #endregion

    #region 职业
    /// <summary>
    /// Found by name in Awake. It later receives the SetCharacterName and StartGame messages.
    /// </summary>
    private GameObject mTarget;//创建角色后发送消息用
    /// <summary>
    /// Taken from Global.mUIReceive in Awake. Its JiaZai panel, loading data and login controller
    /// are used throughout.
    /// </summary>
    private UIMsgReceive _uiMsgRec;     //UI面板脚本

    #endregion

    #region 命名库
    public UIInput NameInput;                       // 角色名字（输入）
    /// <summary>
    /// Loaded at run time and shared by gg and fh.
    /// </summary>
    private UIAtlas ggfh;                           //图集

    // 女性名字_名
    private List<string> mForenameList_Woman = new List<string> { "雅静", "梦洁", "梦璐", "惠茜", "漫妮", "语嫣", "桑榆", "倩雪", "香怡",
                                                    "灵芸", "玉珍", "茹雪", "美琳", "欢馨", "优璇", "雨嘉", "娅楠", "明美",
                                                    "可馨", "惠茜", "漫妮", "香茹", "月婵", "嫦曦", "静香", "梦洁", "凌薇",
                                                    "美莲", "雅静", "雪依", "依娜", "雅芙", "雨婷", "怡香", "珺瑶", "婉婷",
                                                    "雅琳", "静琪", "彦妮", "馨蕊", "静宸", "雪慧", "淑颖", "乐姗", "玥怡",
                                                    "芸熙", "钰彤", "璟雯", "天瑜", "婧琪", "梦瑶", "诗琪", "美萱", "雪雁",
                                                    "笑怡", "优璇", "雨嘉", "芸萱", "馨彤", "语嫣", "凌菲", "羽馨", "靖瑶",
                                                    "瑾萱", "漫妮", "灵芸", "欣妍", "韵寒", "莉姿", "梦琪", "问兰", "尔岚",
                                                    "初夏", "沛菡", "傲珊", "曼文", "乐菱", "惜文", "香寒", "新柔", "语蓉",
                                                    "夜蓉", "涵柏", "醉蓝", "春儿", "语琴", "从彤", "傲晴", "语兰", "又菱",
                                                    "碧彤", "元霜", "怜梦", "紫寒", "妙彤", "曼易", "紫翠", "雨寒", "易烟",
                                                    "如萱", "若南", "寻真", "晓亦", "慕灵", "寻雁", "雪柳", "孤岚", "笑霜",
                                                    "海云", "凝天", "沛珊", "寒云", "冰旋", "宛儿", "绿真", "盼儿", "晓霜",
                                                    "碧凡", "夏菡", "曼香", "若烟", "半梦", "雅绿", "冰蓝", "灵槐", "平安",
                                                    "书翠", "翠风", "香巧", "代云", "梦曼", "幼翠", "友巧", "听寒", "梦柏",
                                                    "醉易", "访旋", "亦玉", "凌萱", "怀亦", "笑蓝", "春翠", "靖柏", "夜蕾",
                                                    "冰夏", "梦松", "书雪", "乐枫", "念薇", "寻春", "忆香", "静曼", "凡旋",
                                                    "以亦", "念露", "芷蕾", "千兰", "雁玉", "冷卉", "紫山", "千琴", "恨天",
                                                    "傲芙", "盼山", "怀蝶", "冰兰", "翠萱", "问旋", "从南", "白易", "问筠",
                                                    "如霜", "半芹", "丹珍", "冰彤", "亦寒", "寒雁", "怜云", "寻文", "乐丹",
                                                    "翠柔", "谷山", "之瑶", "冰露", "尔珍", "谷雪", "乐萱", "涵菡", "海莲",
                                                    "傲蕾", "青槐", "冬儿", "易梦", "惜雪", "宛海", "之柔", "夏青", "亦瑶",
                                                    "妙菡", "春竹", "痴梦", "紫蓝", "访蕊", "芷蕊", "凡蕾", "凡柔", "安蕾",
                                                    "天荷", "含玉", "书兰", "雅琴", "书瑶", "春雁", "夏槐", "念芹", "怀萍",
                                                    "代曼", "幻珊", "谷丝", "秋翠", "白晴", "海露", "代荷", "含玉", "书蕾",
                                                    "听白", "访琴", "灵雁", "秋春", "雪青", "乐瑶", "含烟", "涵双", "平蝶",
                                                    "雅蕊", "傲之", "灵薇", "绿春", "含蕾", "从梦", "从蓉", "初丹", "听兰",
                                                    "听蓉", "语芙", "夏彤", "凌瑶", "忆翠", "幻灵", "怜菡", "紫南", "依珊",
                                                    "妙竹", "访烟", "怜蕾", "映寒", "友绿", "冰萍", "惜霜", "凌香", "芷蕾",
                                                    "雁卉", "迎梦", "元柏", "代萱", "紫真", "千青", "凌寒", "紫安", "寒安",
                                                    "怀蕊", "秋荷", "涵雁", "以山", "凡梅", "盼曼", "翠彤", "谷冬", "新巧",
                                                    "冷安", "千萍", "冰烟", "雅阳", "友绿", "南松", "诗云", "飞风", "寄灵",
                                                    "书芹", "幼蓉", "以蓝", "笑寒", "忆寒", "秋烟", "芷巧", "水香", "映之",
                                                    "醉波", "幻莲", "夜山", "芷卉", "向彤", "小玉", "幼南", "凡梦", "尔曼",
                                                    "念波", "迎松", "青寒", "笑天", "涵蕾", "碧菡", "映秋", "盼烟", "寒香",
                                                    "小凡", "代亦", "梦露", "映波", "友蕊", "寄凡", "怜蕾", "雁枫", "水绿",
                                                    "曼荷", "笑珊", "寒珊", "谷南", "慕儿", "夏岚", "友儿", "小萱", "紫青",
                                                    "妙菱", "冬寒", "曼柔", "语蝶", "青筠", "夜安", "觅海", "问安", "晓槐",
                                                    "雅山", "访云", "翠容", "晓绿", "以菱", "冬云", "含玉", "访枫", "含卉",
                                                    "夜白", "灵竹", "醉薇", "元珊", "幻波", "盼夏", "元瑶", "迎曼", "水云",
                                                    "访琴", "妙海", "紫霜", "平夏", "凌旋", "孤丝", "怜寒", "向萍", "凡松",
                                                    "青丝", "翠安", "凌雪", "绮菱", "代云", "寻南", "春文", "香薇", "冬灵",
                                                    "凌珍", "紫槐", "雪旋", "盼海", "映梦", "安雁", "映容", "凝阳", "盼香",
                                                    "雪萍", "半雪", "谷雪", "白薇", "梦菡", "如波", "又晴", "香菱", "冰淇",
                                                    "琉璃", "玉晓", "艺雅", "云曦", "洛清", "菱悦", "颜玉", "凌雪", "秦紫",
                                                    "蓝晴", "雨茉", "浅夜", "紫沫", "诺希", "青澄", "朔月", "影沙", "冬亦",
                                                    "落夏", "苏雅"
        };

    // 姓_男女
    private List<string> mSurnameList = new List<string> { "赵", "钱", "孙", "李", "周", "吴", "郑",
                                                "王", "冯", "陈", "褚", "卫", "蒋", "沈",
                                                "韩", "杨", "朱", "秦", "尤", "许", "何",
                                                "吕", "施", "张", "孔", "曹", "严", "华",
                                                "金", "魏", "陶", "姜", "戚", "谢", "邹",
                                                "喻", "柏", "水", "窦", "章", "云", "苏",
                                                "潘", "葛", "奚", "范", "彭", "郎", "鲁",
                                                "韦", "苗", "凤", "花", "方", "宁", "仇",
                                                "栾", "甘", "厉", "戎", "万俟", "司马", "上官",
                                                "欧阳", "夏侯", "诸葛", "闻人", "东方", "赫连", "皇甫",
                                                "尉迟", "公羊", "澹台", "公冶", "宗政", "濮阳", "淳于",
                                                "单于", "太叔", "申屠", "公孙", "仲孙", "轩辕", "令狐",
                                                "钟离", "宇文", "长孙", "慕容", "呼延", "归海", "端木",
                                                "左丘", "宗政", "司城", "司空", "司寇", "司鸿", "司马",
                                                "司徒", "司士", "落难", "寂寞", "流浪", "奔跑", "帅帅",
                                                "傲娇", "骄傲", "卖萌", "风流", "隐者", "神将", "天尊",
                                                "罗刹", "默默", "风云", "拽拽", "叨叨", "淡淡", "无聊",
                                                "酷酷", "可爱", "女王", "萝莉", "正太", "大叔", "御姐",
                                                "呱呱", "乖乖", "怪怪", "归来", "飘逸", "胭脂", "小小",
                                                "大大", "笑笑", "萧萧", "凹凸", "轩轩", "萱萱", "喵喵",
                                                "汪汪", "旺旺", "姗姗", "山山", "淡定", "风风", "疯疯",
                                                "圆圆", "方方", "冷冷", "等等", "晴天", "嬉游", "默默",
                                                "晨晨", "凌霄", "凌霄", "凌霄", "子夜", "琉璃", "云裳",
                                                "皇", "第一", "第二", "第三", "归海", "星瞳", "老板",
                                                "绿茶", "苹果", "雪梨", "疯疯", "夜雨", "低调", "安静",
                                                "倾世", "倾城", "昆仑", "蓬莱", "玄都", "萌", "奇奇",
                                                "芊芊", "浅浅", "淡定", "君子", "北方", "小北", "神殇",
                                                "天师", "流落", "修罗", "柠檬", "猪头", "虔诚", "低语",
                                                "夏至", "轻狂", "勇敢", "年少", "蔡", "郁", "洪",
                                                "乌", "计", "温", "麦麦", "东东", "阳阳", "霸道",
                                                "亮亮", "明明", "温暖", "冷眼", "欢乐", "轩辕", "离别",
                                                "猪猪", "猴头", "呆子", "上仙", "大神", "菜鸟", "水货",
                                                "搞笑", "悲伤", "高手", "少年", "侠者", "富贵", "帅气",
                                                "沧桑", "忧伤", "文", "狂傲", "疯狂", "美女", "买醉",
                                                "坏坏", "微笑", "熙", "红尘", "霍", "宁静", "吵闹",
                                                "荭人", "裴", "栾", "穆", "尚", "耿", "彭",
                                                "燕", "瞿", "荣", "谭", "申", "北方", "山人",
                                                "常", "余", "纪", "唠叨", "轻萧", "尹", "贝",
                                                "乔", "西门", "文", "蒋", "武", "席", "盛",
                                                "祝", "景", "洪", "邢", "关", "甄", "辛",
                                                "章", "温", "祁", "齐", "岳", "欧", "卫",
                                                "东", "信", "冷", "车", "杭", "郦", "师",
                                                "帅", "荆", "乐正", "拓拔", "谷粱", "赫连" };

    // 男性名字_名
    private List<string> mForenameList_Man = new List<string> { "从寒", "慕青", "从安", "冰枫", "元风", "忆山", "以寒", "寒凡",
                                                "冷安", "采文", "乐之", "笑白", "之山", "如天", "沛文", "访风",
                                                "天亦", "乐松", "涵山", "恨寒", "问枫", "以柳","辰逸","浩宇",
                                                "瑾瑜","皓轩","擎苍","擎宇","致远","烨磊","晟睿","文博",
                                                "天佑","英杰","致远","俊驰","雨泽","烨磊","伟奇","文昊",
                                                "修洁","黎昕","旭尧","圣杰","俊楠","鸿涛","伟祺","荣轩",
                                                "越泽","浩宇","瑾瑜","皓轩","志泽","子轩","睿渊","弘文",
                                                "哲瀚","雨泽","楷瑞","建辉","晋鹏","天磊","绍辉","浩南",
                                                "泽洋","鑫磊","鹏煊","博文","昊强","越泽","旭尧","伟宸",
                                                "志泽","博超","君浩","子骞","鹏涛","炎彬","鹤轩","伟泽",
                                                "越彬","风华","靖琪","明辉","伟诚","明轩","绍辉","健柏",
                                                "英杰","修杰","弘文","峻熙","嘉懿","煜城","君轩","烨伟",
                                                "苑博","鹏涛","炎彬","鹤轩","伟泽","君昊","熠彤","鸿煊",
                                                "博涛","苑杰","黎昕","烨霖","烨华","煜祺","智宸","正豪",
                                                "昊然","明杰","立诚","立轩","立辉","峻熙","嘉懿","懿轩",
                                                "明杰","荭人","苑博","鹏涛","炎彬","鹤轩","伟泽","君昊",
                                                "熠彤","鸿煊","博涛","苑杰","黎昕","烨霖","哲瀚","雨泽",
                                                "楷瑞","建辉","雨泽","烨磊","国豪","黎昕","旭尧","圣杰",
                                                "鑫鹏","俊楠","鸿涛","伟祺","荣轩","浩宇","晋鹏","瑾瑜",
                                                "昊天","思聪","展鹏","笑愚","志强","炫明","雪松","思源",
                                                "智渊","思淼","晓啸","天宇","浩然","文轩","鹭洋","振家",
                                                "乐驹","晓博","文博","昊焱","立果","金鑫","锦程","嘉熙",
                                                "鹏飞","子默","思远","浩轩","语堂","聪健","可乐","雪碧",
                                                "迟景","北至","冷仓","云烁","青瞳","妖夜","依海","不群",
                                                "彦锐","枫落","毅哲","毅哲","笑雨","康昊","思卿","黎夜",
                                                "以陌","子乔","小贤","神奇","夜然","清扬","林畅","白夜",
                                                "莫易","凌澈","凌洛","清扬","清一","亦凌","霄寒","漠谦",
                                                "唐果","临渊","千赫","律泽","羽凉","子诺","少瞳","雨恒",
                                                "凯伦","子瑜","寒杰","莫宏","远洛","小洛","小凡","阳阳",
                                                "洋洋", "畅", "洛", "澈", "翎", "杰", "智", "寒","综畅", "少商",
                                                "清", "嘉", "骄", "漠", "谦", "非墨", "天畅", "睿", "卿",
                                                "炎", "楚", "吟", "天寒", "洛翊", "黎夜", "彦锐", "朔", "羽凉", "白辰", "景天",
                                                "逸", "宇", "影", "伦", "泽", "瞳", "落", "瑞", "霖", "逸熙", "沐",
                                                "寒染", "墨皓", "皓", "晴", "宏", "冷军", "云烁", "艺轩",
                                                "轩", "倚哲", "少齐", "夜", "铭", "渊", "野", "安邦", "安翔", "彬郁","简",
                                                "才哲", "承泽", "德海", "才艺", "博艺", "博远", "博远", "波鸿", "博明", "成济",
                                                "德曜", "德佑", "德庸", "高翰", "高轩", "光熙", "浩歌", "弘盛", "宏浚",
                                                "鸿博", "鸿哲", "华藏", "华皓", "华翰", "宏恺", "涵涵", "涵煦", "光启", "冠玉",
                                                "风华", "飞文", "嘉佑", "景同", "俊茂", "俊语", "俊喆", "景明", "建明",
                                                "嘉致", "康德", "凯乐", "立轩", "明喆", "浦泽", "鹏天", "鹏海"

                                            };
    #endregion

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // The as-cast gives null if the asset is missing or is not a UIAtlas.
        ggfh = Resources.Load("GGFHAtlas/ggfhAtlas", typeof(UIAtlas)) as UIAtlas;
       // The chained assignment gives both sprites the same atlas object.
       gg.atlas=fh.atlas=ggfh;
        #region 初始化
        //需要对q进行排序（代码加载的粒子）
		mRenderQ.SetRenderQ( gameObject.GetComponent<UIPanel>().startingRenderQueue + 5 ,false);

        // GameObject.Find returns null when no active object has this name. The later SendMessage
        // calls on mTarget depend on it being found.
        mTarget = GameObject.Find("Login");                              //查找登录节点
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();      //获取UI消息接收脚本
        // Flag read by UIMsgReceive; per the existing comment it turns the login background music
        // down while this screen is open.
        _uiMsgRec.DengLuMusicDown = true;                                //打开创建角色主菜单时，登录界面背影音乐需要关闭

        // Background texture built from a text asset by Global.TextAssetToTexture.
        BG.mainTexture = Global.TextAssetToTexture("Login/CreatCharBG");   //背景贴图替换

        #region 角色贴图
        //性别_职业 
        AllCharTexture[0] = Global.TextAssetToTexture("Login/RoleTexture/nanzhanshi_s");//男战士
        // The slot order must match the indexes read in ChangeCharacterImage: job offset 0–2, plus
        // 3 for the female art.
        AllCharTexture[1] = Global.TextAssetToTexture("Login/RoleTexture/nanfashi_s");//男法师
        AllCharTexture[2] = Global.TextAssetToTexture("Login/RoleTexture/nandaoshi_s");//男道士
        AllCharTexture[3] = Global.TextAssetToTexture("Login/RoleTexture/nvzhanshi_s");//女战士
        AllCharTexture[4] = Global.TextAssetToTexture("Login/RoleTexture/nvfashi_s");//女法师
        AllCharTexture[5] = Global.TextAssetToTexture("Login/RoleTexture/nvdaoshi_s");//女道士
        #endregion

        #region 武器贴图
        //战士_法师_道士
        AllWuQi[0] = Global.TextAssetToTexture("Login/RoleTexture/dao");
        // Slot 1 is read for job 101.
        AllWuQi[1] = Global.TextAssetToTexture("Login/RoleTexture/fazhang");
        // Slot 2 is read for job 102.
        AllWuQi[2] = Global.TextAssetToTexture("Login/RoleTexture/jian");
        #endregion

        #region 音乐音效

        // Clips are assigned here but played only later: EnterGame in GotoCreateCharacter, HuoYan
        // in PlayHuoYan and ZhuanQuan when a turn completes.
        EnterGameSound.clip = Resources.Load("Audio/DengLu/EnterGame", typeof(AudioClip)) as AudioClip;//进入游戏音效
        HuoYanSound.clip = Resources.Load("Audio/DengLu/HuoYan", typeof(AudioClip)) as AudioClip;//火焰音效
        ZhuanQuanSound.clip = Resources.Load("Audio/DengLu/ZhuanQuan", typeof(AudioClip)) as AudioClip;//转圈音效

        #endregion

        // 初始化随机 - 职业（战士 法师 道士） - 性别
        RandomJobSex();
        #endregion

        #region 初始化命名
        // 界面初始化命名
        int a = Random.Range(0, mSurnameList.Count);
        // CurShowSex must already be set by RandomJobSex. 200 picks the male list and any other
        // value the female list. The name built here replaces the one SetRandomName already wrote
        // inside RandomJobSex.
        List<string> forenames = CurShowSex == 200 ? mForenameList_Man : mForenameList_Woman;   // 按随机的性别
        // The integer Random.Range excludes its upper bound, so g stays within 0..Count-1.
        int g = Random.Range(0, forenames.Count);

        // 组合姓名
        string fullName = mSurnameList[a] + forenames[g];
        // Right-to-left chained assignment: the input gets fullName, then the label gets the same
        // string.
        mCreateNameLabel.text = NameInput.value = fullName;
        #endregion
    }

    /// <summary>
    /// Start runs after Awake, so gg and fh already hold the loaded atlas when their sprites and
    /// positions are set.
    /// </summary>
    void Start()
    {
        PosAdaptation();
        SetupShinePicState();
    }
    /// <summary>
    /// 初始化广告图片
    /// </summary>
    private void SetupShinePicState()
    {
        // With either sprite unassigned, both keep their current sprite names.
        if (gg != null && fh != null)
        {
            // These names must exist in the atlas loaded in Awake.
            gg.spriteName = "gg0";
            fh.spriteName = "fh0";
        }

    }

    // Update is called once per frame
    void Update()
    {

        // Set only by the job buttons, and only when a different job is requested.
        if (StartChangeJob)
        {
            // Cleared at once so that each request starts exactly one tween.
            StartChangeJob = false;
            mCharSound.Stop();
            // Job buttons and the quick button stay disabled until ChangeCharacterImage re-enables
            // them at the end of the turn.
            Colliderenabled(false);
            // The dial always turns by negative z: 120 degrees in 0.5 s for one step of the cycle
            // 100 → 101 → 102 → 100, and 240 degrees in 1 s for two steps. For example, 100 to 102
            // is two steps, so -240.
            switch (CurShowJob)
            {
                case 100:
                    #region 战士换回
                    // Hides the weapon effect of the job being left. Job 100 uses WuQiTeXiao slot
                    // 0.
                    WuQiTeXiao[0].SetActive(false);

                    // A SelectJob equal to CurShowJob matches no case, so no tween starts and the
                    // buttons stay disabled.
                    switch (SelectJob)
                    {
                        case 102:
                            // iTween calls ChangeComplete by name on this gameObject with the
                            // target job as argument. Renaming that method would stop the redraw.
                            iTween.RotateAdd(ZhuanPan, iTween.Hash("amount", new Vector3(0, 0, -240), "time", 1f, "islocal", true, "EaseType", iTween.EaseType.linear, "oncomplete", "ChangeComplete", "oncompleteparams", 102, "oncompletetarget", gameObject));
                            ShowJobButtonChange(2);
                            // A 1 s turn, so fade rate 1.
                            ChangeAlphaIndex = 1;
                            break;
                        case 101:
                            iTween.RotateAdd(ZhuanPan, iTween.Hash("amount", new Vector3(0, 0, -120), "time", 0.5f, "islocal", true, "EaseType", iTween.EaseType.linear, "oncomplete", "ChangeComplete", "oncompleteparams", 101, "oncompletetarget", gameObject));
                            ShowJobButtonChange(1);
                            ChangeAlphaIndex = 2;
                            break;

                    }
                    #endregion
                    break;

                // Job 102 uses WuQiTeXiao slot 1, not slot 2.
                case 102:
                    #region 道士换回
                    WuQiTeXiao[1].SetActive(false);

                    switch (SelectJob)
                    {

                        case 100:
                            // From 102 one step reaches 100 (the cycle wraps), so only -120.
                            iTween.RotateAdd(ZhuanPan, iTween.Hash("amount", new Vector3(0, 0, -120), "time", 0.5f, "islocal", true, "EaseType", iTween.EaseType.linear, "oncomplete", "ChangeComplete", "oncompleteparams", 100, "oncompletetarget", gameObject));
                            ShowJobButtonChange(1);
                            ChangeAlphaIndex = 2;
                            break;
                        case 101:
                            iTween.RotateAdd(ZhuanPan, iTween.Hash("amount", new Vector3(0, 0, -240), "time", 1f, "islocal", true, "EaseType", iTween.EaseType.linear, "oncomplete", "ChangeComplete", "oncompleteparams", 101, "oncompletetarget", gameObject));
                            ShowJobButtonChange(2);
                            ChangeAlphaIndex = 1;
                            break;
                    }
                    #endregion
                    break;

                // Job 101 uses WuQiTeXiao slot 2.
                case 101:
                    #region 法师换回
                    WuQiTeXiao[2].SetActive(false);
                    switch (SelectJob)
                    {
                        case 102:
                            // From 101 one step reaches 102.
                            iTween.RotateAdd(ZhuanPan, iTween.Hash("amount", new Vector3(0, 0, -120), "time", 0.5f, "islocal", true, "EaseType", iTween.EaseType.linear, "oncomplete", "ChangeComplete", "oncompleteparams", 102, "oncompletetarget", gameObject));
                            ShowJobButtonChange(1);
                            ChangeAlphaIndex = 2;
                            break;
                        case 100:
                            iTween.RotateAdd(ZhuanPan, iTween.Hash("amount", new Vector3(0, 0, -240), "time", 1f, "islocal", true, "EaseType", iTween.EaseType.linear, "oncomplete", "ChangeComplete", "oncompleteparams", 100, "oncompletetarget", gameObject));
                            ShowJobButtonChange(2);
                            ChangeAlphaIndex = 1;
                            break;
                    }

                    #endregion
                    break;
            }
        }

        // Runs every frame until ChangeCharacterImage clears the flag. At rate 2 and 60 fps each
        // frame removes about 0.033 alpha.
        if (StartChangeAlpha)
        {
            mCombatAttributes.alpha -= Time.deltaTime * ChangeAlphaIndex;
            mCharTexture.alpha -= Time.deltaTime * ChangeAlphaIndex;
            mWuQiTexture.alpha -= Time.deltaTime * ChangeAlphaIndex;
            // Re-hidden on every fading frame, so nothing else can show them mid-turn.
            CharWuQiTeXiao[0].SetActive(false);
            CharWuQiTeXiao[1].SetActive(false);
            CharWuQiTeXiao[2].SetActive(false);
        }

       
    }

    /// <summary>
    ///  随机职业性别
    /// </summary>
    private void RandomJobSex()
    {
        // 随机性别职业
        int index = Random.Range(100, 103);
        // The upper bound is exclusive, so gender is 200 or 201, and the job above is 100, 101 or
        // 102.
        int gender = Random.Range(200, 202);

        // Both fields get the same value, so no turn is pending at start.
        SelectJob = CurShowJob = index;
        CurShowSex = gender;

        #region 主菜单初始化
        //按随机职业旋转转盘
        switch (index)
        {
            // These are instant rotations that set the start pose; the animated ones are in
            // Update.
            case 100:
                // The zero rotation leaves the dial at its scene orientation, which counts as job
                // 100.
                ZhuanPan.transform.Rotate(0, 0, 0);
                foreach (GameObject items in ShowJobButton)
                    items.transform.Rotate(0, 0, 0);
                break;
            case 101:
                // One step from 100, the same angle Update would reach with a -120 turn.
                ZhuanPan.transform.Rotate(0, 0, -120);
                foreach (GameObject items in ShowJobButton)
                    items.transform.Rotate(0, 0, 120);
                break;
            case 102:
                // +120 equals -240 modulo 360, which is two steps from 100.
                ZhuanPan.transform.Rotate(0, 0, 120);
                foreach (GameObject items in ShowJobButton)
                    items.transform.Rotate(0, 0, -120);
                break;
        }


        #endregion

        #region 初始化名字
        // Builds the name from the sex just chosen.
        SetRandomName();
        #endregion

        #region 角色展示初始化
        // False means the spin sound is not played on the first draw.
        ChangeCharacterImage(false);
        #endregion
    }

    // 职业换回按比例旋转
    private void ShowJobButtonChange(int index)
    {
        // index is the number of 120-degree steps (1 or 2). The duration of 0.5 s per step matches
        // the dial tween, so buttons and dial finish together.
        foreach (GameObject items in ShowJobButton)
        {
            iTween.RotateAdd(items, iTween.Hash("amount", new Vector3(0, 0, (120 * index)), "time", 0.5f * index, "islocal", true, "EaseType", iTween.EaseType.linear));
        }
    }

    // 职业换回完成执行
    private void ChangeComplete(int job)
    {
        // Keeps SelectJob equal to the job the tween reached; ChangeCharacterImage reads it next.
        SelectJob = job;
        // True plays the spin sound when the dial arrives.
        ChangeCharacterImage(true);
    }

    /// <summary>
    ///  按钮是否可以点击[true 可以点击]
    /// </summary>
    private void Colliderenabled(bool Clickenabled)
    {
        #region 主按钮
        // Every job button needs a Collider component, or GetComponent returns null here.
        foreach (GameObject items in ShowJobButton)
        {
            items.GetComponent<Collider>().enabled = Clickenabled;
        }
        #endregion


        #region 快速转换按钮
        // Also re-enabled on its own by QuickChangeJobButtonEnabled after its press animation.
        QuickChangeJobButton.GetComponent<Collider>().enabled = Clickenabled;
        #endregion
    }

    /// <summary>
    /// 组合姓名
    /// </summary>
    public void SetRandomName()
    {
        // The surname index is drawn from the shared list for both sexes. The exclusive upper
        // bound keeps it in range.
        int a = Random.Range(0, mSurnameList.Count);
        int g = 0;
        string fullName = string.Empty;

        // 根据性别生成名字
        if (CurShowSex == 200)
        {
            g = Random.Range(0, mForenameList_Man.Count);
            fullName = mSurnameList[a] + mForenameList_Man[g];
        }
        else
        {
            g = Random.Range(0, mForenameList_Woman.Count);
            fullName = mSurnameList[a] + mForenameList_Woman[g];
        }

        // 组合姓名
        NameInput.value = mCreateNameLabel.text = fullName;
    }

    // 战士
    private void SelectJobZhan()
    {
        // Plays the shared click sound even if the job does not change.
        Global.OpenCloseSound();

        SelectJob = 100;
        // Clicking the job already shown starts nothing.
        if (CurShowJob != SelectJob)
        {
            StartChangeJob = true;
            StartChangeAlpha = true;
        }
        

    }

    // 法师
    private void SelectJobFa()
    {
        Global.OpenCloseSound();

        SelectJob = 101;
        // The same guard as the other job buttons, so repeat clicks are ignored.
        if (CurShowJob!=SelectJob)
        {
            StartChangeJob = true;
            StartChangeAlpha = true;
        }
    }

    // 道士
    private void SelectJobDao()
    {
        Global.OpenCloseSound();

        // SelectJob is written before the check even when it equals CurShowJob.
        SelectJob = 102;
        if (CurShowJob != SelectJob)
        {
            StartChangeJob = true;
            StartChangeAlpha = true;
        }
    }

    /// <summary>
    /// 快速按钮转换回来
    /// </summary>
    private void QuickChangeJobButtonBack()
    {
        // Moves the button back by the same 4 units it was pushed in QuickSelectJob. Its collider
        // is switched back on 0.2 s later.
        TweenPosition.Begin(QuickChangeJobButton, 0.2f, new Vector3(QuickChangeJobButton.transform.localPosition.x -4,
                                                                          QuickChangeJobButton.transform.localPosition.y+4 )).method = UITweener.Method.EaseInOut;
        Invoke("QuickChangeJobButtonEnabled", 0.2f);
    }

    /// <summary>
    /// 快速按钮可以点击
    /// </summary>
    private void QuickChangeJobButtonEnabled()
    {
        // Ends the quick button's press sequence: push at 0, return at 0.2 s, enable at 0.4 s.
        QuickChangeJobButton.GetComponent<Collider>().enabled = true;
    }

    // 快速换回
    private void QuickSelectJob()
    {
        // Press animation: 4 units right and 4 down over 0.2 s, undone by
        // QuickChangeJobButtonBack.
        TweenPosition.Begin(QuickChangeJobButton, 0.2f, new Vector3(QuickChangeJobButton.transform.localPosition.x +4,
                                                                          QuickChangeJobButton.transform.localPosition.y-4 )).method = UITweener.Method.EaseInOut;

        Invoke("QuickChangeJobButtonBack", 0.2f);
        // Disabled at once so the button cannot be pressed again during its own animation.
        QuickChangeJobButton.GetComponent<Collider>().enabled =false;

        Global.OpenCloseSound();


        // Advances one step. From 102 it wraps to 100, so the turn in Update is always -120 over
        // 0.5 s.
        switch (CurShowJob)
        {
            case 100:
                SelectJob = 101;
                break;
            case 101:
                SelectJob = 102;
                break;
            case 102:
                SelectJob = 100;
                break;
        }
        // Set without a check, because for codes 100–102 the next job always differs.
        StartChangeJob = true;
        StartChangeAlpha = true;
    }

    // 选择性别男
    private void SelectSexNan()
    {
        Global.OpenCloseSound();

        // Changing sex needs no dial turn, so the portrait is redrawn at once and a new name is
        // drawn from the new sex's list.
        if (CurShowSex != 200)
        {
            CurShowSex = 200;
            ChangeCharacterImage(false);
            SetRandomName();
        }
    }

    // 选择性别女
    private void SelectSexNv()
    {
        Global.OpenCloseSound();

        // Clicking the sex already shown does nothing beyond the click sound.
        if (CurShowSex != 201)
        {
            CurShowSex = 201;
            ChangeCharacterImage(false);
            SetRandomName();
        }
    }

    // 改变角色图片
    public void ChangeCharacterImage(bool zhuanquansound)
    {
        // Only callers passing true (ChangeComplete) play the spin sound.
        if (zhuanquansound)
            ZhuanQuanSound.Play();
        // A sex code other than 200 or 201 skips all art changes, but the reset steps below still
        // run.
        switch (CurShowSex)
        {
            // Male art uses AllCharTexture slots 0–2 in job order.
            case 200:// 男性
                mGenderBG[0].spriteName = "nan_a";
                mGenderBG[1].spriteName = "nv_b";
                switch (SelectJob)
                {
                    case 100:
                        mCharTexture.mainTexture = AllCharTexture[0];
                        ShowJobButtonBG[0].spriteName = "jian_a";
                        ShowJobButtonBG[1].spriteName = "fo_b";
                        ShowJobButtonBG[2].spriteName = "shu_b";
                        mWuQiTexture.mainTexture = AllWuQi[0];
                        // The weapon position is fixed per sex and job in local units, and differs
                        // slightly between the male and female art.
                        mWuQiTexture.gameObject.transform.localPosition = new Vector3(-115.9f, 447.28f, -1);
                        WuQiTeXiao[0].SetActive(true);
                        WuQiTeXiao[1].SetActive(false);
                        WuQiTeXiao[2].SetActive(false);
                        QuickChangeJobButtonBG.spriteName = "zhanshi";
                        mCombatAttributes.spriteName = "zhanli";
                        // Each job's effect gets a fixed local position before being shown.
                        CharWuQiTeXiao[0].transform.localPosition = new Vector3(-0.35f, 0.32f, 0);
                        CharWuQiTeXiao[0].SetActive(true);
                        CharWuQiTeXiao[1].SetActive(false);
                        CharWuQiTeXiao[2].SetActive(false);
                        break;
                    case 101:
                        mCharTexture.mainTexture = AllCharTexture[1];
                        ShowJobButtonBG[0].spriteName = "jian_b";
                        ShowJobButtonBG[1].spriteName = "fo_b";
                        ShowJobButtonBG[2].spriteName = "shu_a";
                        mWuQiTexture.mainTexture = AllWuQi[1];
                        mWuQiTexture.gameObject.transform.localPosition = new Vector3(-101.3f, 421.0f, -1);
                        WuQiTeXiao[0].SetActive(false);
                        WuQiTeXiao[1].SetActive(false);
                        WuQiTeXiao[2].SetActive(true);
                        QuickChangeJobButtonBG.spriteName = "fashi";
                        mCombatAttributes.spriteName = "fali";
                        CharWuQiTeXiao[1].transform.localPosition = new Vector3(-0.4f, 0.340f, 0);
                        CharWuQiTeXiao[0].SetActive(false);
                        CharWuQiTeXiao[1].SetActive(true);
                        CharWuQiTeXiao[2].SetActive(false);
                        break;
                    case 102:
                        mCharTexture.mainTexture = AllCharTexture[2];
                        ShowJobButtonBG[0].spriteName = "jian_b";
                        ShowJobButtonBG[1].spriteName = "fo_a";
                        ShowJobButtonBG[2].spriteName = "shu_b";
                        mWuQiTexture.mainTexture = AllWuQi[2];
                        mWuQiTexture.gameObject.transform.localPosition = new Vector3(-114.9f, 442.7f, -1);
                        WuQiTeXiao[0].SetActive(false);
                        WuQiTeXiao[1].SetActive(true);
                        WuQiTeXiao[2].SetActive(false);
                        QuickChangeJobButtonBG.spriteName = "daoshi";
                        mCombatAttributes.spriteName = "daoli";
                        CharWuQiTeXiao[2].transform.localPosition = new Vector3(-0.45f, 0.32f, 0);
                        CharWuQiTeXiao[0].SetActive(false);
                        CharWuQiTeXiao[1].SetActive(false);
                        CharWuQiTeXiao[2].SetActive(true);
                        break;
                }
                break;
            // Female art uses slots 3–5. Only the portrait slot and positions differ from the male
            // branch; sprite names are the same.
            case 201:// 女性
                mGenderBG[0].spriteName = "nan_b";
                mGenderBG[1].spriteName = "nv_a";
                switch (SelectJob)
                {
                    case 100:
                        mCharTexture.mainTexture = AllCharTexture[3];
                        ShowJobButtonBG[0].spriteName = "jian_a";
                        ShowJobButtonBG[1].spriteName = "fo_b";
                        ShowJobButtonBG[2].spriteName = "shu_b";
                        mWuQiTexture.mainTexture = AllWuQi[0];
                        mWuQiTexture.gameObject.transform.localPosition = new Vector3(-113.73f, 447.5f, -1);
                        WuQiTeXiao[0].SetActive(true);
                        WuQiTeXiao[1].SetActive(false);
                        WuQiTeXiao[2].SetActive(false);
                        QuickChangeJobButtonBG.spriteName = "zhanshi";
                        mCombatAttributes.spriteName = "zhanli";
                        CharWuQiTeXiao[0].transform.localPosition = new Vector3(-0.35f, 0.32f, 0);
                        CharWuQiTeXiao[0].SetActive(true);
                        CharWuQiTeXiao[1].SetActive(false);
                        CharWuQiTeXiao[2].SetActive(false);
                        break;
                    case 101:
                        mCharTexture.mainTexture = AllCharTexture[4];
                        ShowJobButtonBG[0].spriteName = "jian_b";
                        ShowJobButtonBG[1].spriteName = "fo_b";
                        ShowJobButtonBG[2].spriteName = "shu_a";
                        mWuQiTexture.mainTexture = AllWuQi[1];
                        mWuQiTexture.gameObject.transform.localPosition = new Vector3(-102.8f, 421.9f, -1);
                        WuQiTeXiao[0].SetActive(false);
                        WuQiTeXiao[1].SetActive(false);
                        WuQiTeXiao[2].SetActive(true);
                        QuickChangeJobButtonBG.spriteName = "fashi";
                        mCombatAttributes.spriteName = "fali";
                        CharWuQiTeXiao[1].transform.localPosition = new Vector3(-0.4f, 0.34f, 0);
                        CharWuQiTeXiao[0].SetActive(false);
                        CharWuQiTeXiao[1].SetActive(true);
                        CharWuQiTeXiao[2].SetActive(false);
                        break;
                    case 102:
                        mCharTexture.mainTexture = AllCharTexture[5];
                        ShowJobButtonBG[0].spriteName = "jian_b";
                        ShowJobButtonBG[1].spriteName = "fo_a";
                        ShowJobButtonBG[2].spriteName = "shu_b";
                        mWuQiTexture.mainTexture = AllWuQi[2];
                        mWuQiTexture.gameObject.transform.localPosition = new Vector3(-115.8f, 443.2f, -1);
                        WuQiTeXiao[0].SetActive(false);
                        WuQiTeXiao[1].SetActive(true);
                        WuQiTeXiao[2].SetActive(false);
                        QuickChangeJobButtonBG.spriteName = "daoshi";
                        mCombatAttributes.spriteName = "daoli";
                        CharWuQiTeXiao[2].transform.localPosition = new Vector3(-0.45f, 0.32f, 0);
                        CharWuQiTeXiao[0].SetActive(false);
                        CharWuQiTeXiao[1].SetActive(false);
                        CharWuQiTeXiao[2].SetActive(true);
                        break;
                }
                break;
        }

        #region 状态初始化
        // Stops the fade, then restores full opacity for the new art.
        StartChangeAlpha = false;

        mCombatAttributes.alpha = 1;
        mCharTexture.alpha = 1;
        mWuQiTexture.alpha = 1;
        #endregion

        #region 获取或设置图片大小
        // MakePixelPerfect resizes each widget to its new sprite's native size after the sprite
        // names change.
        mGenderBG[0].MakePixelPerfect();
        mGenderBG[1].MakePixelPerfect();
        ShowJobButtonBG[0].MakePixelPerfect();
        ShowJobButtonBG[1].MakePixelPerfect();
        ShowJobButtonBG[2].MakePixelPerfect();
        QuickChangeJobButtonBG.MakePixelPerfect();
        mCombatAttributes.MakePixelPerfect();
        mWuQiTexture.MakePixelPerfect();
        #endregion

        #region 按钮可以点击
        // Undoes the Colliderenabled(false) done in Update at the start of a turn.
        Colliderenabled(true);
        #endregion

        // Updated last; until here CurShowJob still names the old job.
        CurShowJob = SelectJob;

    }

    // 判断是否载入完音乐 再播放
    private void WaitPlayCharSound()
    {
        // When the loading panel is showing, playback is delayed by LoginLoadingTime plus 0.3 s.
        // CancelInvoke first drops an earlier pending call, so repeated calls leave only one
        // scheduled.
        if (_uiMsgRec.loadingPanel != null && _uiMsgRec.loadingPanel.activeSelf)
        {
            CancelInvoke("PlayCharSound");
            Invoke("PlayCharSound", _uiMsgRec.LoginLoadingTime + 0.3f);
        }
        else
            PlayCharSound();

    }

    //声音播放
    private void PlayCharSound()
    {
    }

    // 打开公告
    private void ShowNotice()
    {
        Global.OpenCloseSound();

        // The collider stays off for 2 seconds, so taps in that window send no further bulletin
        // request.
        mGonggaoBox.enabled = false;
        Invoke("ResetGonggaoBox", 2);
        // 请求公告数据
        _uiMsgRec._LoginController.GetBullentin(false);

    }

    // 重置公告按钮范围
    private void ResetGonggaoBox()
    {
        mGonggaoBox.enabled = true;
    }


    // 显示登陆界面
    public void ShowLogin()
    {
        Global.OpenCloseSound();

        // Asks the UI receiver, by SendMessage to "uiToui", to show the login panel.
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        //显示登录界面
        param.msgType = UIMsgType.LOGINPANEL;
        param.param = null;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    // 进入按钮回去
    private void EnterGameButtonBack()
    {
        // Returns the enter button by the 4 units it was pushed in GotoCreateCharacter.
        TweenPosition.Begin(EnterGameSound.gameObject, 0.2f, new Vector3(EnterGameSound.gameObject.transform.localPosition.x - 4,
                                                                      EnterGameSound.gameObject.transform.localPosition.y + 4)).method = UITweener.Method.EaseInOut;

    }

    // 进入游戏 - 创建角色
    private void GotoCreateCharacter()
    {
        // Flips every collider in AllButtons, normally turning them off. SuccessCreate or
        // FailCreate flips them back.
        SetCollider();
        TweenPosition.Begin(EnterGameSound.gameObject, 0.2f, new Vector3(EnterGameSound.gameObject.transform.localPosition.x + 4,
                                                                         EnterGameSound.gameObject.transform.localPosition.y - 4)).method = UITweener.Method.EaseInOut;

        // Timeline from the press: button returns at 0.2 s, fire starts at 0.6 s, and the request
        // is sent at 1.6 s by RealGotoCreateCharacter.
        Invoke("EnterGameButtonBack", 0.2f);

        #region 播放特效 音效
        EnterGameSound.Play();
        Invoke("PlayHuoYan", 0.6f);
        #endregion
    }

    // 播放火焰特效和音效
    private void PlayHuoYan()
    {
        // Deactivating before activating makes both objects go through activation even if they
        // were already active.
        HuoTeXiao[0].SetActive(false);
        HuoTeXiao[1].SetActive(false);
        HuoTeXiao[0].SetActive(true);
        HuoTeXiao[1].SetActive(true);
        HuoYanSound.Play();
        // Sends the request 1 s after the fire starts.
        Invoke("RealGotoCreateCharacter", 1);
    }

    // 真正进入游戏
    private void RealGotoCreateCharacter()
    {
        // Depth 550 puts the loading panel above the other panels. SuccessCreate and FailCreate
        // set it back to 5.
        _uiMsgRec.JiaZai.GetComponent<UIPanel>().depth = 550;
        _uiMsgRec.JiaZai.SetActive(true);
      
        HuoTeXiao[0].SetActive(false);
        HuoTeXiao[1].SetActive(false);

        // State 4 marks the create request as sent. SuccessCreate sets it to 5.
        DisplayMap.mConnectState = 4;

        int iArea = 0;
        // TryParse leaves iArea at 0 when mGameArea is not a number.
        int.TryParse(DisplayMap.mGameArea, out iArea);
        // Sends the label text with CurShowJob and CurShowSex, so the values sent are those last
        // drawn on screen.
        Global.mInterClient.CreateCharacter(mCreateNameLabel.text, CurShowJob, CurShowSex, iArea, string.Empty);
    }

    // 创建角色成功
    public void SuccessCreate(string charName)
    {
        // Hides the loading panel and restores its depth to 5.
        _uiMsgRec.JiaZai.GetComponent<UIPanel>().depth = 5;
        _uiMsgRec.JiaZai.SetActive(false);
        // Second flip of AllButtons, pairing the one in GotoCreateCharacter.
        SetCollider();
        // Passes the confirmed name to the object named "Login".
        mTarget.SendMessage("SetCharacterName", charName);
        if (_uiMsgRec != null)
        {
            _uiMsgRec._LoginController.AddCharacter();
        }
        DisplayMap.mIsFirstInGame = true;
        // State 5 follows state 4 set when the request was sent.
        DisplayMap.mConnectState = 5;

        // 开始游戏
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        // Tells the UI receiver to close this panel with the "startgame" parameter, then starts
        // the game through mTarget.
        param.msgType = UIMsgType.QUITCREATECHARACTERPANEL;
        param.param = "startgame";
        Global.mUIReceive.SendMessage("uiToui", param);
        mTarget.SendMessage("StartGame");

        #region SDK统计创建角色
        // Reports the creation to the Recieve component on "AF_Recieve", using the label text.
        GameObject.Find("AF_Recieve").GetComponent<Recieve>().OnRoleCreate(mCreateNameLabel.text);
        #endregion
    }

    // 创建角色失败
    public void FailCreate(int error_type)
    {
        // Failure undoes the same loading-panel and collider changes as success.
        _uiMsgRec.JiaZai.GetComponent<UIPanel>().depth = 5;
        _uiMsgRec.JiaZai.SetActive(false);
        SetCollider();
        // Code 102 shows nothing. 103 reports the name as taken. 101 and 104 report illegal
        // characters. Any other code shows nothing.
        switch (error_type)
        {
            case 102:

                break;
            case 103:
                mTipsTextLab.text = "你输入的名字已被占用，请重新输入";
                mFailCreateTips.SetActive(true);
                break;
            case 101:
            case 104:
                mTipsTextLab.text = "名字不能包含非法字符，请重新输入";
                mFailCreateTips.SetActive(true);
                break;
        }
    }

    //设置按钮可不可以点击
    private void SetCollider()
    {
        // Flips each collider, so two calls restore the first state. A button whose collider is
        // changed elsewhere in between ends up inverted.
        foreach (BoxCollider items in AllButtons)
        {
            if (items.enabled)
            {
                items.enabled = false;
            }
            else
            {
                items.enabled = true;
            }
        }
    }

    //退出名字格式不对
    public void QuitNameExist()
    {
        // Closes the failure tip that FailCreate opened.
        Global.OpenCloseSound();
        mFailCreateTips.SetActive(false);
    }

    //位置适配
    private void PosAdaptation()
    {
        // The gg parent goes 70 units right of anchor 5 and half the sprite height below it.
        // height is an int, so for a height of 75 the offset is 37.
        gg.transform.parent.localPosition = new Vector3(ALLAnchors[5].localPosition.x + 70, ALLAnchors[5].localPosition.y - gg.height / 2, 0);
        // Mirrors gg: 70 units left of anchor 6.
        fh.transform.parent.localPosition = new Vector3(ALLAnchors[6].localPosition.x -70, ALLAnchors[6].localPosition.y - fh.height / 2, 0);
        // Placed 140 right of and 250 below anchor 5.
        mCombatAttributes.transform.parent.localPosition = new Vector3(ALLAnchors[5].localPosition.x + 140, ALLAnchors[5].localPosition.y - 250, 0);
        mCreateNameLabel.transform.parent.parent.localPosition = new Vector3(ALLAnchors[2].localPosition.x, ALLAnchors[2].localPosition.y, 0);
        // The enter button's parent goes 170 left of and 170 above anchor 4.
        EnterGameSound.transform.parent.localPosition = new Vector3(ALLAnchors[4].localPosition.x - 170, ALLAnchors[4].localPosition.y + 170, 0);
    }
    //角色名限7字以内
    public void CheckNameLengh()
    {
        // Length counts UTF-16 units; common Chinese characters count one each. A 9-character name
        // is cut to its first 7.
        if (mCreateNameLabel.text.Length > 7)
        {
            Global.Alert("角色名限7字以内!");
            string Name = mCreateNameLabel.text.Substring(0, 7);
            mCreateNameLabel.text = Name;
            // Both the label and the input get the cut name so they stay in sync.
            NameInput.value = Name;
        } 
    }
}
