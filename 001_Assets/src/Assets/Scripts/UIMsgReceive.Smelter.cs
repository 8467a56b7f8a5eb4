/*
 * SmelterTalk hands the server's dialog replies for the smelter panel to whichever of its pages is
 * open, choosing the page by title and talkid. "FusionSystem" replies go to the HeCheng page.
 * Every other title goes through the talkid switch. Some replies are stored on Smelter before a
 * page opens, and others are passed straight to a page's handler. Nothing happens while
 * smelterPanel is null.
 */
using UnityEngine;

/// <summary>
/// 神农坊 (Smelter) 的服务器脚本回应: "UpgradeSystem" (强化 up100, 洗炼 pray100, 剥离 100, 以及 UpgradeEquip 的回应)
/// 与 "FusionSystem" (合成 100) 以图标对话 (ICON) 回来, 由 talkid 分给打开着的页面.
/// </summary>
public partial class UIMsgReceive
{
    const int SMELTER_QIANGHUA_LEVEL = 0;   //强化: 各强化等级需要的人物等级
    const int SMELTER_XILIAN_MAX = 1;       //洗炼: 各随机属性的最大点数
    const int SMELTER_BOLI_DATA = 2;        //剥离: 各等级成功率, 费用, 幸运符
    const int SMELTER_BOLI_RESULT = 3;      //剥离结果
    const int SMELTER_XIANGQIAN_RESULT = 4; //镶嵌结果
    /// <summary>
    /// Talkids 10, 11 and 12 are matched as this constant plus 0, 1 and 2 in the switch.
    /// </summary>
    const int SMELTER_QIANGHUA_NEXT = 10;   //UpgradeEquip 的回应: 10 下一级属性, 11 强化结果, 12 当前属性

    const int SMELTER_HECHENG_LUCK = 0;     //合成: 可用的幸运符
    const int SMELTER_HECHENG_RESULT = 1;   //合成结果

    private void SmelterTalk(string title, int talkid, string text)
    {
        if (smelterPanel == null)
        {
            return;
        }
        Smelter smelter = smelterPanel.GetComponent<Smelter>();
        // Only this title is tested, and fusion talkids 0 and 1 share values with the
        // strengthening-level and wash-max ids. They must be caught here, or they would fall into
        // the switch.
        if (title == "FusionSystem")
        {
            HeCheng hecheng = smelter.DJHCPanel != null ? smelter.DJHCPanel.GetComponent<HeCheng>() : null;
            if (hecheng == null) return;
            if (talkid == SMELTER_HECHENG_LUCK) hecheng.AllLuckInit(text);
            else if (talkid == SMELTER_HECHENG_RESULT) hecheng.HeChengResult(text);
            return;
        }
        // This is fetched once for the three UpgradeEquip replies. It is null when the
        // strengthening page is closed, and those replies are then dropped.
        QiangHua qianghua = smelter.ZBQHPanel != null ? smelter.ZBQHPanel.GetComponent<QiangHua>() : null;
        // A talkid not listed here is ignored.
        switch (talkid)
        {
            case SMELTER_QIANGHUA_LEVEL:
                // The level table is stored on Smelter first, and then the page is opened.
                // BoLiDate below follows the same order.
                smelter.QiangHuaLevel = text;
                smelter.OpenQiangHua();
                break;
            case SMELTER_XILIAN_MAX:
                if (smelter.ZBXLPanel != null) smelter.ZBXLPanel.GetComponent<XiLian>().RecData(text);
                break;
            case SMELTER_BOLI_DATA:
                smelter.BoLiDate = text;
                smelter.OpenBoLi();
                break;
            case SMELTER_BOLI_RESULT:
                if (smelter.ZBBLPanel != null) smelter.ZBBLPanel.GetComponent<BoLi>().BoLiResult(text);
                break;
            case SMELTER_XIANGQIAN_RESULT:
                if (smelter.BSXQPanel != null) smelter.BSXQPanel.GetComponent<XiangQian>().InlaySuccess(text);
                break;
            case SMELTER_QIANGHUA_NEXT:
                if (qianghua != null) qianghua.GetNextLevelData(text);
                break;
            // The strengthening result, and then the current attributes under the next case.
            case SMELTER_QIANGHUA_NEXT + 1:
                if (qianghua != null) qianghua.QHResult(text);
                break;
            case SMELTER_QIANGHUA_NEXT + 2:
                if (qianghua != null) qianghua.GetCurEquipData(text);
                break;
        }
    }
}
