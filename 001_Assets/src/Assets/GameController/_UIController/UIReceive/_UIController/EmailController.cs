/*
 * Runs the mail panel, which shows server mail and local battle reports in one grid. Server mail
 * reaches the panel in steps. The list gives each mail's index and state, a title request fills
 * the title and sender, and clicking a mail asks for its content and attachment. Every row is
 * backed by an EmailData in mEmails, and each is found again by its server index or by its row
 * GameObject. mSelect points at the mail shown in the content panel, and the update handlers
 * redraw that panel only while it still points at the same mail.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using InterMsg;

/// <summary>
/// 邮件面板: 服务器邮件 (列表, 标题, 内容, 领取附件) 和本地的战报邮件 (UIMsgReceive.mLocalEmail)
/// 服务器消息的参数:
///   RETURN_EMAIL_PAGELIST        List&lt;Dictionary&lt;string,int&gt;&gt;: "index", "istate" (StateCode.EMAIL_NotRead 未读)
///   RETURN_EMAIL_CONTENT         Dictionary&lt;object,object&gt;: "index", "title", "sender"
///   RECIEVE_SERVEREMAIL_CONTENT  Dictionary&lt;object,object&gt;: "index", "content", "item" (附件物品类型id, 0 为无)
///   RECVIE_SERVEREMAIL_MARK / DELETE_EMAIL_MARK / RETURN_EMAIL_ATTACHMENT  Dictionary&lt;object,object&gt;: "index"
/// </summary>
public class EmailController : MonoBehaviour
{
    /// <summary>
    /// Any state other than StateCode.EMAIL_NotRead (0) is drawn as read; this is the value the
    /// panel itself writes.
    /// </summary>
    public const int EMAIL_READ = 1;

    public UIGrid mEmailGrid;                  //邮件列表
    public GameObject Res_EmailItem;           //一封邮件 (UILabel 标题, UISprite 已读未读)
    public GameObject mContentPanel;           //邮件内容
    public UILabel mTitleLabel;
    public UILabel mSenderLabel;
    public UILabel mContentLabel;
    public GameObject mLingquButton;           //领取附件
    public UILabel mItemLabel;                 //附件名称

    public int mFromID = -1;                   //从哪里打开 (0: 福利)

    /// <summary>
    /// For server mail, index is the server's mail index. For local mail, it is the position in
    /// UIMsgReceive.mLocalEmail, which MarkLocalRead relies on.
    /// </summary>
    class EmailData
    {
        public int index;
        public int state;
        public bool local;                     //本地战报
        public string title = string.Empty;
        public string sender = string.Empty;
        public string content = string.Empty;
        public int item;
        public GameObject row;
    }

    private List<EmailData> mEmails = new List<EmailData>();
    /// <summary>
    /// Null while the content panel is closed.
    /// </summary>
    private EmailData mSelect;

    /// <summary>
    /// Local reports show at once, and the server list is requested; server rows appear only when
    /// that list arrives.
    /// </summary>
    void Start()
    {
        mContentPanel.SetActive(false);
        LoadLocalEmail();
        Global.mInterClient.OpenMail();
    }

    //本地战报 "状态#类型#内容", 状态 0 为未读 (面板开着时来了战报, ChatMessage 再读一遍)
    void LoadLocalEmail()
    {
        // Local rows are dropped first so a repeated load does not duplicate them. FindAll returns
        // a separate list, so RemoveRow can shrink mEmails safely during ForEach.
        mEmails.FindAll(e => e.local).ForEach(RemoveRow);
        for (int i = 0; i < UIMsgReceive.mLocalEmail.Count; i++)
        {
            // A limit of 3 keeps any '#' inside the content. For example, "0#2#a#b" gives content
            // "a#b". Entries with fewer parts are skipped, but i still counts them, so index stays
            // equal to the list position.
            string[] parts = UIMsgReceive.mLocalEmail[i].Split(new char[] { '#' }, 3);
            if (parts.Length < 3)
                continue;
            EmailData data = new EmailData();
            data.local = true;
            data.index = i;
            data.state = parts[0] == "0" ? StateCode.EMAIL_NotRead : EMAIL_READ;
            data.title = "战报";
            data.sender = "系统";
            data.content = parts[2];
            AddRow(data);
        }
        mEmailGrid.Reposition();
    }

    /// <summary>
    /// 服务器邮件列表; clear 为真时先清掉列表里已没有的服务器邮件
    /// </summary>
    public void LoadNetEmail(object param, bool clear)
    {
        List<Dictionary<string, int>> list = param as List<Dictionary<string, int>>;
        if (list == null)
            return;
        if (clear)
        {
            // This walks backwards because RemoveRow deletes from mEmails. Local mail is never
            // removed here.
            for (int i = mEmails.Count - 1; i >= 0; i--)
            {
                if (!mEmails[i].local && !list.Exists(dic => dic["index"] == mEmails[i].index))
                    RemoveRow(mEmails[i]);
            }
        }
        foreach (Dictionary<string, int> dic in list)
        {
            // A known index only gets its state refreshed. A new one gets a row with an empty
            // title, which stays empty until GetEmailTitle fills it.
            EmailData data = Find(dic["index"]);
            if (data == null)
            {
                data = new EmailData();
                data.index = dic["index"];
                AddRow(data);
                Global.mInterClient.GetMailTitle(data.index);
            }
            data.state = dic["istate"];
            ShowRow(data);
        }
        mEmailGrid.Reposition();
    }

    /// <summary>
    /// 一封邮件的标题
    /// </summary>
    public void GetEmailTitle(object param)
    {
        // Returns null when param is not a Dictionary<object,object> or when no server row has
        // that index, for example after it was deleted.
        EmailData data = Find(param, out Dictionary<object, object> dic);
        if (data == null)
            return;
        data.title = (string)dic["title"];
        // Without "sender", the previous sender (empty at first) is kept.
        if (dic.ContainsKey("sender"))
            data.sender = (string)dic["sender"];
        ShowRow(data);
    }

    /// <summary>
    /// 一封邮件的内容 (点开后服务器发来)
    /// </summary>
    public void GetEmailContent(object param)
    {
        EmailData data = Find(param, out Dictionary<object, object> dic);
        if (data == null)
            return;
        data.content = (string)dic["content"];
        // A missing "item" means 0, which means no attachment and hides the claim button.
        // Receiving the content counts as reading the mail.
        data.item = dic.ContainsKey("item") ? (int)dic["item"] : 0;
        data.state = EMAIL_READ;
        ShowRow(data);
        // If the user has since closed or switched mail, only the row is updated.
        if (mSelect == data)
            ShowContent(data);
    }

    /// <summary>
    /// 来了新邮件
    /// </summary>
    public void AddEmail(object param)
    {
        Dictionary<object, object> dic = param as Dictionary<object, object>;
        // A notice without an index falls back to requesting the whole list again, as Start does.
        if (dic == null || !dic.ContainsKey("index"))
        {
            Global.mInterClient.OpenMail();
            return;
        }
        int index = (int)dic["index"];
        // Duplicate notices for a mail already listed are ignored.
        if (Find(index) == null)
        {
            EmailData data = new EmailData();
            data.index = index;
            data.state = StateCode.EMAIL_NotRead;
            AddRow(data);
            mEmailGrid.Reposition();
            Global.mInterClient.GetMailTitle(index);
        }
    }

    /// <summary>
    /// 服务器删了一封邮件
    /// </summary>
    public void DeleteEmail(object param)
    {
        EmailData data = Find(param, out _);
        if (data == null)
            return;
        // The panel is closed first so mSelect never points at a removed row.
        if (mSelect == data)
            CloseContent_Click();
        RemoveRow(data);
        mEmailGrid.Reposition();
    }

    /// <summary>
    /// 附件领取成功
    /// </summary>
    public void SuccessLingqu(object param)
    {
        EmailData data = Find(param, out _);
        if (data == null)
            return;
        // Clearing item makes ShowContent hide the claim button and makes Lingqu_Click ignore
        // further clicks.
        data.item = 0;
        if (mSelect == data)
            ShowContent(data);
        Global.Alert("领取成功");
    }

    //点开一封邮件
    void Email_Click(GameObject sender)
    {
        Global.OpenCloseSound();
        foreach (EmailData data in mEmails)
        {
            // The clicked row is matched by GameObject identity against each mail's row.
            if (data.row != sender)
                continue;
            mSelect = data;
            if (data.local)
            {
                // A local report is marked read only once. MarkLocalRead then rewrites the saved
                // file.
                if (data.state != EMAIL_READ)
                {
                    data.state = EMAIL_READ;
                    MarkLocalRead(data.index);
                    ShowRow(data);
                }
                ShowContent(data);
            }
            else
            {
                // The panel opens immediately with what is cached, possibly empty content.
                // GetEmailContent later fills it in and marks the mail read.
                ShowContent(data);
                Global.mInterClient.GetMailData(data.index);
            }
            return;
        }
    }

    //领取附件
    void Lingqu_Click()
    {
        Global.OpenCloseSound();
        // Only a selected server mail with an attachment can be claimed.
        if (mSelect == null || mSelect.local || mSelect.item == 0)
            return;
        // A full bag is checked on the client before any request is sent.
        if (Global.IsBagFull())
        {
            Global.Alert("背包已满");
            return;
        }
        Global.mInterClient.GetMailItem(mSelect.index);
    }

    void CloseContent_Click()
    {
        mSelect = null;
        mContentPanel.SetActive(false);
    }

    /// <summary>
    /// Local entries are skipped because their list position could equal a server index.
    /// </summary>
    EmailData Find(int index)
    {
        foreach (EmailData data in mEmails)
        {
            if (!data.local && data.index == index)
                return data;
        }
        return null;
    }

    //参数 (Dictionary) 的 "index" 所指的服务器邮件
    EmailData Find(object param, out Dictionary<object, object> dic)
    {
        dic = param as Dictionary<object, object>;
        return dic == null ? null : Find((int)dic["index"]);
    }

    void AddRow(EmailData data)
    {
        // The row must exist before ShowRow, which reads its child components.
        data.row = NGUITools.AddChild(mEmailGrid.gameObject, Res_EmailItem);
        UIButtonMessage message = data.row.GetComponent<UIButtonMessage>();
        // UIButtonMessage routes the row's click to Email_Click on this object, passing the row as
        // sender.
        if (message != null)
        {
            message.target = gameObject;
            message.functionName = "Email_Click";
        }
        mEmails.Add(data);
        ShowRow(data);
    }

    void RemoveRow(EmailData data)
    {
        // No grid reposition happens here; each caller does it after its removals.
        mEmails.Remove(data);
        if (data.row != null)
            Destroy(data.row);
    }

    void ShowRow(EmailData data)
    {
        // Unread titles are NGUI-tagged yellow and all others grey. The first child UILabel and
        // UISprite are taken as the title and the read mark.
        UILabel label = data.row.GetComponentInChildren<UILabel>();
        label.text = (data.state == StateCode.EMAIL_NotRead ? "[ffff00]" : "[aaaaaa]") + data.title + "[-]";
        UISprite state = data.row.GetComponentInChildren<UISprite>();
        if (state != null)
            state.spriteName = data.state == StateCode.EMAIL_NotRead ? "weidu" : "yidu";
    }

    void ShowContent(EmailData data)
    {
        mContentPanel.SetActive(true);
        mTitleLabel.text = data.title;
        mSenderLabel.text = data.sender;
        mContentLabel.text = data.content;
        InterItemDef def;
        bool hasItem = data.item != 0;
        mLingquButton.SetActive(hasItem);
        // When the item definition is not cached, the claim button still shows but the item name
        // stays empty.
        if (hasItem && Global.mInterClient.mItemDesp2.TryGetValue(data.item, out def))
            mItemLabel.text = def.mName;
        else
            mItemLabel.text = string.Empty;
    }

    //本地战报标为已读并存盘 (与 ChatMessage 写的格式相同)
    void MarkLocalRead(int i)
    {
        // An index past the end of the list is ignored.
        if (i >= UIMsgReceive.mLocalEmail.Count)
            return;
        string mail = UIMsgReceive.mLocalEmail[i];
        // Only the leading state character is replaced. For example, "0#2#text" becomes
        // "1#2#text".
        UIMsgReceive.mLocalEmail[i] = "1" + mail.Substring(1);
        // The file is rewritten in full, with each entry followed by '@'. Two reports a and b are
        // saved as "a@b@".
        StringBuilder context = new StringBuilder();
        for (int j = 0; j < UIMsgReceive.mLocalEmail.Count; j++)
            context.Append(UIMsgReceive.mLocalEmail[j]).Append("@");
        // There is one file per character name under the save path.
        string fname = GarteRel.StaticData.SavePath + "/cache/data/email/" + Global.mInterClient.mMainCharacter.mName + ".txt";
        Global.WriteBytes(fname, Encoding.UTF8.GetBytes(context.ToString()));
    }
}
