/// <summary>
/// 大地图预加载item数据结构
/// </summary>
public class MapItemInfo
{
    /// <summary>
    /// Sets the four lookup fields. saveurl and mapManagerKey stay null until assigned.
    /// </summary>
    public MapItemInfo(int i, int j, int mapMax, string mapName)
    {
        this.i = i;
        this.j = j;
        this.mapMax = mapMax;
        this.mapName = mapName;
    }

    public MapItemInfo()
    {
       
    }

    /// <summary>
    /// 行号
    /// </summary>
    public int i { get; set; }

    /// <summary>
    /// 列数
    /// </summary>
    public int j { get; set; }

    /// <summary>
    /// 最大数量 i等于0时必须为1
    /// </summary>
    public int mapMax { get; set; }

    /// <summary>
    /// 请求名称
    /// </summary>
    public string mapName { get; set; }

    /// <summary>
    /// 保存的Url
    /// </summary>
    public string saveurl { get; set; }

    /// <summary>
    /// HashMap<mapManagerKey ,new WwwForm(map_images/3.jpg)> 
    /// </summary>

    public string mapManagerKey { get; set; }
}
