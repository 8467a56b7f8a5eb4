/*
 * Queues trumpet messages and shows one at a time. Init enqueues a message and shows it at once
 * when the bar is idle, and Update swaps in the next one after ShowTime real seconds. ShowNext
 * hides the bar when the queue runs dry.
 */
using UnityEngine;
using System.Collections.Generic;

// 喇叭: 屏幕上方一条一条轮流显示喇叭消息, 会员的名字后带会员标志
public class Trumpet : MonoBehaviour
{
    public ChatMessage _ChatMessage;        //处理消息里的链接和表情
    public GameObject mBar;                 //喇叭条
    public GameObject Res_TrumpetText;      //一条消息 (TrumpetChatText)
    public Transform mTextRoot;
    public GameObject mVipSprite;           //会员标志
    public int mFontSize = 22;
    public int mWidth = 600;
    public float ShowTime = 10f;            //每条显示的时间

    class TrumpetMsg
    {
        public string head;
        public string msg;
        public bool vip;
    }

    Queue<TrumpetMsg> mWaiting = new Queue<TrumpetMsg>();
    GameObject mCurrent;
    float mTime;

    void Start()
    {
        // Init may already have shown a message before Start, so the bar is only hidden when
        // nothing is showing.
        if (mCurrent == null)
            mBar.SetActive(false);
    }

    /// <summary>
    /// head 发言人 (会员时名字后留两个空格放标志), msg 内容, vip 是否会员
    /// </summary>
    public void Init(string head, string msg, bool vip)
    {
        TrumpetMsg m = new TrumpetMsg();
        m.head = head;
        m.msg = msg;
        m.vip = vip;
        mWaiting.Enqueue(m);
        if (mCurrent == null)
            ShowNext();
    }

    void Update()
    {
        if (mCurrent == null)
            return;
        mTime += Time.deltaTime / Time.timeScale;
        if (mTime >= ShowTime)
            ShowNext();
    }

    void ShowNext()
    {
        if (mCurrent != null)
            Destroy(mCurrent);
        mCurrent = null;
        mTime = 0f;
        if (mWaiting.Count == 0)
        {
            mBar.SetActive(false);
            return;
        }
        TrumpetMsg m = mWaiting.Dequeue();
        mBar.SetActive(true);
        mCurrent = NGUITools.AddChild(mTextRoot.gameObject, Res_TrumpetText);
        ChatText text = mCurrent.GetComponent<ChatText>();
        // Speaker and message go into one ChatText on channel 5 with faces decoded, so the
        // speaker's name shares the message's wrapping and links.
        text.init(_ChatMessage, mFontSize, mWidth, 5, m.head + m.msg, true);
        if (mVipSprite != null)
            mVipSprite.SetActive(m.vip);
    }
}
