/*
 * Drives an item slot that can be clicked or picked up by a long press, and reports the result to
 * an Equip screen, a Transaction screen or a PortableShop. OnPress(true) records the start
 * position and arms a timer in Update. After 0.4 s of real time without movement, the button is
 * moved under the target's drag panel and the press passes from the scroll view to its
 * UIDragObject. OnPress(false) puts it back under ItemPanel and turns scrolling back on. If a
 * pickup happened, it then reports the drop position.
 */
using UnityEngine;
using InterMsg;

public class TargetData
{
    public InterItem it;
    public bool Binding;
}

public class EquipButton : MonoBehaviour {
    public bool isEquip = true;
    public bool isSend = true;
    public string DargMessage = string.Empty;
    public bool isPortable = false;
    public Transaction TransactionTarget;
    public Equip Target;
    public PortableShop mPortableShop;
    public string ClickMessage;
    public int buttonNum;
    /// <summary>
    /// Always 1; it is sent as the fourth value of the drag array.
    /// </summary>
    private float EquipType = 1;//1:right,0:left
    public int ItemPos = 0;
    private Vector3 buttonPos;
    private bool isClick = false;
    public bool isDrag = false;
    public UIDragObject DragTarget;//这个物件的拖曳程序
    public UIDragScrollView _UIDragScrollView;

    private float _time = 0;
    private Transform MyTransform;
    private RotaryButton rotary;
    private bool isEnter;//是否进过下面的框框
    private bool isDrags;
    public GameObject ItemPanel;
    private bool TouchDown;
    /// <summary>
    /// When true, Update never starts a long-press pickup.
    /// </summary>
    public bool TransactionClick = false;//利用这个变数判断是否为点选或者拖曳物件

    void Start()             
    {
        MyTransform = gameObject.transform;
    }

    void Update()
    {
        if (!TransactionClick)
        {
            if (isDrag)
            {
                if (isClick)
                {
                    // Dividing by timeScale counts real time, so at timeScale 0.5 a deltaTime of
                    // 0.01 adds 0.02.
                    _time += Time.deltaTime/Time.timeScale;
                    if (_time > 0.4f)
                    {
                        // isDrags is set by OnDrag once the finger moves, so a swipe is left to
                        // the scroll view.
                        if (!isDrags)
                        {
                            MyTransform.localPosition = new Vector3(MyTransform.localPosition.x, MyTransform.localPosition.y, 0);
                            if (isEquip)
                                MyTransform.parent = Target.mItemPanelDrag;
                            else
                                MyTransform.parent = TransactionTarget.mEquipItemDragPanel;
                            // Turning the object off and on runs OnDisable and OnEnable, so its
                            // components pick up the new parent.
                            gameObject.SetActive(false);
                            gameObject.SetActive(true);
                            // The scroll view is released and disabled so the list stops
                            // scrolling, and the drag object is pressed instead; Karl_iSDiy false
                            // marks that a pickup happened.
                            DragTarget.Karl_iSDiy = false;
                            _UIDragScrollView.OnPress(false);
                            _UIDragScrollView.enabled = false;
                            DragTarget.OnPress(true);
                            DragTarget.mTouchID = 0;
                            // Clearing isClick makes the pickup run only once per press.
                            isClick = false;
                        }
                    }
                }
            }
        }
    }

    void OnClick()
    {
        if (isSend)
        {
            if (isEquip)
                Target.SendMessage(ClickMessage, buttonNum);
            else
            {
                if (isPortable)
                    mPortableShop.ItemClick(buttonNum);
                else
                    TransactionTarget.SendMessage(ClickMessage, buttonNum);
            }
        }
        else
        {
            if (isEquip)
                Target.showPanel(gameObject);
            else
            {
                if (isPortable)
                    return;
                TransactionTarget.showPanel(gameObject);
            }
        }
    }
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            // Repeated press-down events do not reset the start position.
            if (!TouchDown)
            {
                isClick = true;
                buttonPos = MyTransform.localPosition;
            }
            TouchDown = true;
        }
        else
        {
            if (!isDown)
            {
                // Only when DargMessage is non-empty is the press state reset; its text is never
                // sent.
                if (DargMessage != string.Empty)
                {
                    TouchDown = false;
                    _time = 0;
                    isClick = false;
                    isDrags = false;
                    // This is read before it is set back to true, so a drop is reported only when
                    // Update's pickup cleared it.
                    bool i = DragTarget.Karl_iSDiy;
                    // Resting depth is z -4 for equip items and -1 for transaction items.
                    if (isEquip)
                        MyTransform.localPosition = new Vector3(MyTransform.localPosition.x, MyTransform.localPosition.y, -4);
                    else
                        MyTransform.localPosition = new Vector3(MyTransform.localPosition.x, MyTransform.localPosition.y, -1);
                    DragTarget.OnPress(false);
                    DragTarget.Karl_iSDiy = true;
                    _UIDragScrollView.enabled = true;
                    MyTransform.parent = ItemPanel.transform;
                    gameObject.SetActive(false);
                    gameObject.SetActive(true);
                    if (!i)
                    {
                        if (isEquip)
                        {
                            // Equip receives the offset from the press point: pressed at (100,50)
                            // and released at (160,20) gives {buttonNum,60,-30,1}; isEnter and
                            // rotary are never assigned in this class.
                            Vector3 change = transform.localPosition - buttonPos;
                            float[] x = new float[] { buttonNum, change.x, change.y, EquipType };
                            Target.DragHandler(x, isEnter, rotary);
                        }
                        else
                        {
                            // Transaction receives the absolute local position together with the
                            // slot and ItemPos.
                            Vector3 change = transform.localPosition;
                            float[] x = new float[] { buttonNum, change.x, change.y, EquipType };
                            TransactionTarget.CheckPos(change.x, change.y, buttonNum, ItemPos, gameObject);
                        }
                    }
                }
            }
        }
    }
    
    void OnDrag(Vector2 delta)
    {
        // Moves under 2 units on both axes count as jitter: (1.5,-1) is ignored, while (3,0) marks
        // a drag until release.
        if (delta.x < 2 && delta.x > -2 && delta.y < 2 && delta.y > -2)
        {
            return;
        }
        isDrags = true;        
    }

    

}
