
/// <summary>
/// 一个服务器的信息 (服务器列表 getServerList 的一项, 见 Login.ParseServerList)
/// </summary>
public class ServerData
{
    public string id = string.Empty;            // 服务器号 (LoginController.mServerID, PlayerPrefs "server_id")
    public string name = string.Empty;          // 服务器名
    public string gamearea = string.Empty;      // 游戏区 (DisplayMap.mGameArea, ListCharacter)
    public string state = string.Empty;         // 状态说明 (带 <font> 颜色)
    public string server = string.Empty;        // 登录验证地址 (Global.server)
    public string ip = string.Empty;            // 游戏服务器 (Global.serverIP)
    public string port = string.Empty;          // 游戏服务器端口 (Global.serverPort)
    public string res = string.Empty;           // 资源地址 (Global.serverRes)
    public string area_id = string.Empty;       // 地区
    public string serverhost = string.Empty;
    public string playerstate = string.Empty;   // "0": 没有角色
    public string recommend = string.Empty;     // "0": 不是推荐服务器

    /// <summary>
    /// 清空 (进入游戏时, LoginController.EnterGame), 回到登录界面时重新取最后的服务器
    /// </summary>
    public void DestroyTheEnd()
    {
        id = name = gamearea = state = server = ip = port = res = area_id = serverhost = playerstate = recommend = string.Empty;
    }
}
