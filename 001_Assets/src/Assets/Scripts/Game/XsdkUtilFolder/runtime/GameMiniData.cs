/*
 * Defines string keys naming player and payment fields: user ids, server, role attributes such as
 * level, guild, VIP and money, a child-account flag, and charge parameters. The values are only
 * names; nothing here stores or sends data.
 */
using UnityEngine;

public class GameMiniData
{
    /////////////////////////////////////////////////////
    //SDK返回的uid
    public const string SDK_UID = "Game_Sdk_Uid";
    //游戏内使用的uid
    public const string GAME_UID = "Game_Used_Uid";
    //区服号
    public const string SERVER_ID = "Game_Server_Id";
    //区服名
    public const string SERVER_NAME = "Game_Server_Name";
    //角色名
    public const string ROLE_NAME = "Game_Role_Name";
    //角色等级
    public const string ROLE_LEVEL = "Game_Role_Level";
    //公会名
    public const string ROLE_GUILD_NAME = "Game_Role_Guild_Name";
    //vip等级
    public const string ROLE_VIP_LEVEL = "Game_Role_Vip_Level";
    //游戏内钱数
    public const string ROLE_GAME_MONEY = "Game_Role_Money";
    //是否是小孩账户
    public const string ROLE_IS_CHILD = "Game_Role_Is_Child";

    /////////////////////////////////////////////////////
    //角色充值
    //cp的支付通道id
    public const string CHARGE_CPID = "Game_Charge_Cpid";
    ///////////
    //自定义道具
    public const string CHARGE_MONEY = "Game_Charge_Money";
    /// <summary>
    /// Coin-count key within the custom-item charge fields, separate from the test key below.
    /// </summary>
    public const string CHARGE_COINNUM = "Game_Charge_CoinNum";
    //自定义道具外的部分
    public const string CHARGE_EXTRA_INFO = "Game_Charge_Extra_Info";

    //測試用充值
    public const string TEST_CHARGE_COINNUM = "Test_Game_Charge_CoinNum";

    /////////////////////////////////////////////////////
}
