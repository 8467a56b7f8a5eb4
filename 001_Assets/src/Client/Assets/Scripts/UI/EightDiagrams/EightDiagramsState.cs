/// <summary>
/// 聚宝八卦的状态 (服务器 "bagua" 消息, EightDiagramsMessenger.ParseUIShowXml)
/// </summary>
public class EightDiagramsState
{
    /// <summary>
    /// 勾玉能量点
    /// </summary>
    public int gouyuEnergyPoint;
    /// <summary>
    /// 上次停在的卦位 (0-7)
    /// </summary>
    public int lastDiagramLoc;
    /// <summary>
    /// 本轮剩余秒数
    /// </summary>
    public int leftTimeSec;
}
