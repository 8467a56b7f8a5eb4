/*
 * Receives server text messages for the eight-diagrams feature, picks the payload by its XML root
 * tag, and deserializes it into ID arrays or an EightDiagramsState for the sibling EightDiagrams
 * component. Gift lists go through a polling pipeline: StartLoadTexture builds textureList,
 * CheckContains polls the shared item description cache every 0.2 s until each ID is described,
 * then LoadTexture loads icons and fires the completion callback, and UpdateBgLoadDiaGifts fills
 * icons that arrive later. Preview lists follow a similar polling path in PreLoadIcon, which only
 * requests the icon files. giftType and isProcessing, set in ParseMsg, decide whether and which
 * EightDiagrams view gets refreshed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class EightDiagramGift
{
    /// <summary>
    /// Set once the icon texture is in icon, by LoadTexture or UpdateBgLoadDiaGifts.
    /// </summary>
    public bool geticon = false;
    /// <summary>
    /// Set when the first icon load returned nothing and the entry waits for a background load.
    /// </summary>
    public bool bgLoad = false;
    /// <summary>
    /// Icon file path built from the item's icon ID; stays null until the ID is found in the
    /// description cache.
    /// </summary>
    public string path;
    /// <summary>
    /// 图标
    /// </summary>
    public Texture2D icon;
    /// <summary>
    /// 向服务器查询包含结果
    /// </summary>
    public bool isContains = false;
    /// <summary>
    /// 放弃载入
    /// </summary>
    public bool abandone = false;
    /// <summary>
    /// 调试ID
    /// </summary>
    public int debug_id = 0;
    /// <summary>
    /// 名字
    /// </summary>
    public string name;
}

public class EightDiagramsMsg : MonoBehaviour
{
    public delegate void TexturesLoadComplete(Texture2D[] textures);
    
    public bool isProcessing = false;// 判断是否处在处理信息的过程，有时会有连续信息发送
    public List<EightDiagramGift> textureList = new List<EightDiagramGift>();// 未被服务器舍弃的礼包list
    int loadNum = 0;                // 载入图片出错进行计数
    int checktime = 0;              // check次数过多
    int giftType = 0;               // 0表示八卦，1表示勾玉
    int preCheckTime = 0;           // 预加载的检测时间
    /// <summary>
    /// Holds at most six messages: SendMsg drops any message arriving while more than five are
    /// queued.
    /// </summary>
    Queue<string> msgBuffer = new Queue<string>();
    /// <summary>
    /// The callback passed down from StartLoadTexture, invoked once LoadTexture has tried every
    /// icon.
    /// </summary>
    private System.Action textureLoadCompleted;

    public void SendMsg(string msg)
    {
        if (msgBuffer.Count > 5)
        {
            return;
        }
        msgBuffer.Enqueue(msg);
    }

    /// <summary>
    /// 处理消息
    /// </summary>
    /// <param name="msg"></param>
    public void ParseMsg(string msg)
    {
        // Order matters because the tags nest as substrings: a yudubagualibao message also
        // contains bagualibao and bagua, and yudugouyulibao contains gouyulibao, so the longer
        // tags are tested first.
        if (msg.Contains("yudubagualibao"))
        {
            isProcessing = true;
            var isContains = ParseYuduBaguaXml(msg);
            if (isContains != null)
            {
                this.GetComponent<EightDiagrams>().SetCouldGetGift(isContains);
            }
            isProcessing = false;
        }
        else if (msg.Contains("yudugouyulibao"))
        {
            isProcessing = true;
            var isContains = ParseYuduGouyuXml(msg);
            if (isContains != null)
            {
                preCheckTime = 0;
                // preCheckTime is reset first because PreLoadIcon uses it as a cap on description
                // requests across its retries.
                PreLoadIcon(isContains);
            }
            isProcessing = false;
        }
        else if (msg.Contains("bagualibao"))
        {
            // isProcessing stays true after the gift branches, which lets UpdateShowingGift
            // refresh the shown gift when late icons arrive.
            isProcessing = true;
            int[] idArrays = ParseGetXml(msg);
            if (idArrays != null && idArrays.Length > 0)
            {
                giftType = 0;
                StartLoadTexture(idArrays, ShowDiagramsGift);
            }
        }
        else if (msg.Contains("gouyulibao"))
        {
            isProcessing = true;
            int[] idArrays = ParseGouyuXml(msg);
            if (idArrays != null && idArrays.Length > 0)
            {
                giftType = 1;
                StartLoadTexture(idArrays, ShowGouyuGift);
            }
        }
        else if (msg.Contains("bagua"))
        {
            isProcessing = true;
            EightDiagramsState data = ParseUIShowXml(msg);
            if (data != null)
            {
                this.GetComponent<EightDiagrams>().UpdateState(data);
            }
            isProcessing = false;
        }
    }

    /// <summary>
    /// 解析可领礼包
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    int[] ParseYuduBaguaXml(string msg)
    {
        // A null result from PreParse makes the StringReader constructor throw, which the catch
        // logs, so a missing tag, bad XML and an empty list all return null; the three parsers
        // below follow the same steps.
        var singleMsg = PreParse(msg, "yudubagualibao");

        StringReader sr = null;
        var idlist = new List<int>();
        try
        {
            sr = new StringReader(singleMsg);
            var serializer = new XmlSerializer(typeof(int[]), new XmlRootAttribute("yudubagualibao"));
            idlist.AddRange((int[])serializer.Deserialize(sr));
        }
        catch (Exception e)
        {
            Debug.Log("Could not parse xml from server about eight diagrams:" + e.Message);
        }
        finally
        {
            if (sr != null)
                sr.Dispose();
        }
        if (idlist.Count > 0)
        {
            return idlist.ToArray();
        }
        return null;
    }
    /// <summary>
    /// 解析可领勾玉礼包
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    int[] ParseYuduGouyuXml(string msg)
    {
        var singleMsg = PreParse(msg, "yudugouyulibao");

        StringReader sr = null;
        var idlist = new List<int>();
        try
        {
            sr = new StringReader(singleMsg);
            var serializer = new XmlSerializer(typeof(int[]), new XmlRootAttribute("yudugouyulibao"));
            idlist.AddRange((int[])serializer.Deserialize(sr));
        }
        catch (Exception e)
        {
            Debug.Log("Could not parse xml from server about eight diagrams:" + e.Message);
        }
        finally
        {
            if (sr != null)
                sr.Dispose();
        }
        if (idlist.Count > 0)
        {
            return idlist.ToArray();
        }
        return null;
    }

    void PreLoadIcon(int[] iconIDs)
    {
        int num = 0;
        // The description cache is read under its lock; IDs not yet cached are requested and
        // counted in preCheckTime, while cached ones have their icon file requested ahead of use.
        lock (Global.mInterClient.mItemDesp2)
        {
            for (int i = 0; i < iconIDs.Length; i++)
            {
                if (!Global.mInterClient.mItemDesp2.ContainsKey(iconIDs[i]))
                {
                    Global.mInterClient.GetItemDesp(iconIDs[i], string.Empty);
                    preCheckTime += 1;
                }
                else
                {
                    num++;
                    int iconId = Global.mInterClient.mItemDesp2[iconIDs[i]].mIconID;
                    string iconStr = ToolsID2String.tran(iconId);
                    string path = "data/i/" + iconStr + ".png";
                    Global.netload.LoadData(path, 0x4003);
                }
            }
        }

        // Retries every 0.2 s while some IDs are still uncached, until preCheckTime reaches 5.
        // Example: three IDs missing on the first pass make 3, two still missing on the next pass
        // make 5, and polling stops.
        if (iconIDs.Length > 0 && num != iconIDs.Length && preCheckTime < 5)
        {
            StartCoroutine(RefreshPreLoadIcon(iconIDs));
        }
    }

    IEnumerator RefreshPreLoadIcon(int[] iconIDs)
    {
        yield return new WaitForSeconds(0.2f);
        PreLoadIcon(iconIDs);
    }
    /// <summary>
    /// 解析单个八卦礼包
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    int[] ParseGetXml(string msg)
    {
        string singleMsg = PreParse(msg, "bagualibao");

        StringReader sr = null;
        var idlist = new List<int>();
        try
        {
            sr = new StringReader(singleMsg);
            var serializer = new XmlSerializer(typeof(int[]), new XmlRootAttribute("bagualibao"));
            idlist.AddRange((int[])serializer.Deserialize(sr));
        }
        catch (Exception e)
        {
            Debug.Log("Could not parse xml from server about eight diagrams:" + e.Message);
        }
        finally
        {
            if (sr != null)
                sr.Dispose();
        }
        if (idlist.Count > 0)
        {
            return idlist.ToArray();
        }
        return null;
    }
    /// <summary>
    /// 解析单个勾玉礼包
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    int[] ParseGouyuXml(string msg)
    {
        string singleMsg = PreParse(msg, "gouyulibao");

        StringReader sr = null;
        List<int> idlist = new List<int>();
        try
        {
            sr = new StringReader(singleMsg);
            var serializer = new XmlSerializer(typeof(int[]), new XmlRootAttribute("gouyulibao"));
            idlist.AddRange((int[])serializer.Deserialize(sr));
        }
        catch (Exception e)
        {
            Debug.Log("Could not parse xml from server about eight diagrams:" + e.Message);
        }
        finally
        {
            if (sr != null)
                sr.Dispose();
        }
        if (idlist.Count > 0)
        {
            return idlist.ToArray();
        }
        return null;
    }
    /// <summary>
    /// 查找rootname中的信息
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="rootname"></param>
    /// <returns></returns>
    static string PreParse(string msg, string rootname)
    {
        string head = "<" + rootname + ">";
        string end = "</" + rootname + ">";
        var index = msg.IndexOf(head);
        if (index >= 0)
        {
            var indexend = msg.IndexOf(end);
            if (indexend > 0)
            {
                // The closing tag is the root name plus three characters, so the cut runs to its
                // end: for bagua with the head at 0 and the closing tag at 20, the length is 20 +
                // 3 + 5 = 28.
                return msg.Substring(index, (indexend - index) + 3 + rootname.Length);
            }
            else
            {
                Debug.Log("Get the wrong msg from server about eight diagrams: no" + rootname);
            }
        }
        else
        {
            Debug.Log("Get the wrong msg from server about eight diagrams: no" + rootname);
        }
        // Null is returned when either tag is missing or the closing tag is found at index 0.
        return null;
    }

    public static EightDiagramsState ParseUIShowXml(string xml)
    {
        var singleMsg = PreParse(xml, "bagua");

        StringReader sr = null;
        var data = new EightDiagramsState();
        try
        {
            sr = new StringReader(singleMsg);
            var serializer = new XmlSerializer(typeof(EightDiagramsState), new XmlRootAttribute("bagua"));
            // On any failure the default-constructed state from above is returned rather than
            // null.
            data = (EightDiagramsState)serializer.Deserialize(sr);
        }
        catch (Exception e)
        {
            Debug.Log("Could not parse xml from server about eight diagrams:" + e.Message);
        }
        finally
        {
            if (sr != null)
                sr.Dispose();
        }
        return data;
    }

    /// <summary>
    /// 是否取得图片完成
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    bool isTextureLoadDone(List<EightDiagramGift> list)
    {
        bool r = true;
        for (int i = 0; i < list.Count;i++ )
        {
            // Only entries known to the server and not abandoned count; an empty list, or one
            // where every entry is skipped, reports done.
            if (!list[i].isContains)
            {
                continue;
            }
            if (list[i].abandone)
            {
                continue;
            }
            if (!list[i].geticon)
            {
                r = false;
            }
        }
        return r;
    }

    /// <summary>
    /// 查询服务器信息确认服务器物品信息是否包含该图标
    /// </summary>
    /// <param name="idArrays"></param>
    void CheckContains(int[] idArrays, System.Action complete)
    {
        lock (Global.mInterClient.mItemDesp2)
        {
            for (int i = 0; i < idArrays.Length; i++)
            {
                // textureList was built from the same array in StartLoadTexture, so index i
                // addresses the gift for idArrays[i]; entries already found are not looked up
                // again.
                if (!textureList[i].isContains)
                {
                    if (!Global.mInterClient.mItemDesp2.ContainsKey(idArrays[i]))
                    {
                        Global.mInterClient.GetItemDesp(idArrays[i], string.Empty);
                        checktime++;
                        textureList[i].isContains = false;
                    }
                    else
                    {
                        textureList[i].isContains = true;
                        int iconId = Global.mInterClient.mItemDesp2[idArrays[i]].mIconID;
                        string iconStr = ToolsID2String.tran(iconId);
                        string path = "data/i/" + iconStr + ".png";
                        textureList[i].path = path;
                        textureList[i].name = Global.mInterClient.mItemDesp2[idArrays[i]].mName;
                    }
                }
            }
        }
        //做验证查看，是否全部包含
        if (!isAllContains(textureList))
        {
            // checktime counts description requests, not passes, so with several missing IDs the
            // limit of 20 is reached in fewer retries; after that the icons load anyway and
            // unfound entries keep a null path.
            if (checktime <= 20)
            {
                StartCoroutine(RefreshCheckContains(idArrays, complete));
            }
            else
            {
                Debug.Log("i really need to quit that item");
                LoadTexture(complete);
            }
        }
        else
        {
            LoadTexture(complete);
        }
    }

    IEnumerator RefreshCheckContains(int[] idArrays, System.Action complete)
    {
        yield return new WaitForSeconds(0.2f);
        CheckContains(idArrays, complete);
    }
    /// <summary>
    /// 开始取得图片资源
    /// </summary>
    /// <param name="idArrays"></param>
    void StartLoadTexture(int[] idArrays, System.Action loadComplete)
    {
        if (idArrays == null || idArrays.Length <= 0)
        {
            return;
        }
        // Resetting the list and both counters gives each new gift message its own retry and load
        // limits.
        textureList.Clear();
        for (int i = 0; i < idArrays.Length; i++)
        {
            var item = new EightDiagramGift();
            item.debug_id = idArrays[i];
            textureList.Add(item);
        }
        checktime = 0;
        loadNum = 0;
        CheckContains(idArrays, loadComplete);
    }

    void LoadTexture(System.Action complete)
    {
        textureLoadCompleted = complete;
        for (int i = 0; i < textureList.Count; i++)
        {
            // A hit fills the icon now; a miss marks the entry for a background load that
            // UpdateBgLoadDiaGifts completes.
            var array = Global.netload.LoadData(textureList[i].path, 0x4002);
            if (array != null)
            {
                var texture = Global.byte2texture(array);
                textureList[i].icon = texture;
                textureList[i].geticon = true;
            }
            else
            {
                textureList[i].geticon = false;
                textureList[i].bgLoad = true;
            }
        }
        // Runs after the first attempt even if some icons are still missing; late icons reach the
        // view through UpdateShowingGift.
        textureLoadCompleted();
    }

    /// <summary>
    /// 更新后台载入的图片资源
    /// </summary>
    /// <param name="path"></param>
    public void UpdateBgLoadDiaGifts(string path)
    {
        loadNum++;
        // After 30 calls since the last StartLoadTexture, further updates are ignored.
        if (loadNum > 30)
        {
            Debug.Log("load over 30th times");
            return;
        }
        for (int i = 0; i < textureList.Count; i++)
        {
            // Every entry with this path is updated, so gifts sharing one icon are filled
            // together; a second miss abandons the entry, which isTextureLoadDone then skips.
            if (textureList[i].path == path)
            {
                var array = Global.netload.LoadData(path, 0x4003);
                if (array != null)
                {
                    var texture = Global.byte2texture(array);
                    textureList[i].icon = texture;
                    textureList[i].geticon = true;
                }
                else
                {
                    textureList[i].abandone = true;
                }
            }
        }
        UpdateShowingGift();
    }

    /// <summary>
    /// 刷新正在显示的信息
    /// </summary>
    void UpdateShowingGift()
    {
        if (!isProcessing)
        {
            return;
        }

        // giftType 0 refreshes the eight-diagrams gift view and any other value the gouyu view,
        // matching the flag set in ParseMsg.
        if (giftType == 0)
        {
            this.GetComponent<EightDiagrams>().UpdateDiaGiftImage();
        }
        else
        {
            this.GetComponent<EightDiagrams>().UpdateGouyuGiftImage();
        }
    }

    Texture2D[] GetTextures(List<EightDiagramGift> list)
    {
        var array = new Texture2D[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            // Entries without an icon leave null in their slot, keeping array positions aligned
            // with textureList.
            array[i] = list[i].icon;
        }
        return array;
    }
    /// <summary>
    /// 是否已经全部有了图片
    /// </summary>
    /// <returns></returns>
    bool isAllContains(List<EightDiagramGift> list)
    {
        // An empty list counts as all contained.
        bool r = true;
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].isContains)
            {
                r = false;
                break;
            }
        }
        return r;
    }
    // 显示勾玉
    void ShowGouyuGift()
    {
        this.GetComponent<EightDiagrams>().GouyuGiftShow();
    }
    // 显示八卦
    void ShowDiagramsGift()
    {
        this.GetComponent<EightDiagrams>().DiagramsGiftFade2();
    }
}
