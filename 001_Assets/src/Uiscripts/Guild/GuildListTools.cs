using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 公会页列表 (GuildList, ReqGuildList) 的共同部分: 按名字 (不含区号) 搜索, 用一行的预制体重建列表
/// </summary>
public static class GuildListTools
{
    /// <summary>
    /// 名字 (不含区号) 含 temp 的项
    /// </summary>
    public static List<T> Search<T>(List<T> list, System.Func<T, string> name, string temp)
    {
        return list.FindAll(x => ShortName(name(x)).Contains(temp));
    }

    /// <summary>
    /// 清掉 grid 的旧行, 每项一行 (以 name 命名, 由 fill 填写) 后重新排列; 其间显示读取中 (loading)
    /// </summary>
    public static void ShowList<T>(GameObject grid, GameObject pref, GameObject loading, List<T> list,
        System.Func<T, string> name, System.Action<T, GameObject> fill)
    {
        foreach (Transform t in grid.transform)
        {
            Object.Destroy(t.gameObject);
        }
        loading.SetActive(true);
        foreach (T x in list)
        {
            GameObject item = (GameObject)GameObject.Instantiate(pref);
            item.name = name(x);
            item.transform.parent = grid.transform;
            item.transform.localScale = Vector3.one;
            fill(x, item);
        }
        UIGrid g = grid.GetComponent<UIGrid>();
        g.repositionNow = true;
        g.Reposition();
        loading.SetActive(false);
    }

    //去掉 "【n区】"
    public static string ShortName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return string.Empty;
        }
        Match m = Regex.Match(name, "【(.*?)区】");
        return m.Success ? name.Replace(m.Value, string.Empty) : name;
    }
}
