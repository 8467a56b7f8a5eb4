/*
 * Drives an eight-cell ring panel around a center piece. It turns a server state into lit cells, a
 * countdown and the sprite for the next cell, and it plays gift reveals or fades across the cells
 * one after another. UpdateState must run before the gift methods, because SetCouldGetGift,
 * DiagramGiftsShow, DiagramsGiftFade, DiagramsGiftFade2 and UpdateDiaGiftImage all start from
 * lastState.lastDiagramLoc + 1 and walk the ring modulo 8. The gift sequences share indexShowing:
 * each step's completion callback calls the same method again to advance it. GiftShowEnd resets
 * indexShowing to -1 and clears the isProcessing flag on the sibling EightDiagramsMsg. Clicks and
 * an expired countdown send requests through Global.mInterClient.IconTalk.
 */
using System.Collections.Generic;
using UnityEngine;

public class EightDiagrams : MonoBehaviour
{
    /// <summary>
    /// Seconds per lit cell. UpdateState divides the server's leftTimeSec by this value: for
    /// example 6000 gives 2 lit cells and 600 s already spent in the third period, so 2700 - 600 =
    /// 2100 s remain.
    /// </summary>
    public const int period = 2700;
    public List<UISprite> mItemSprite = new List<UISprite>();
    public int mFromID = -1;
	private GameObject helpTipPanel;
    private GameObject helpBtn;
    private GameObject getBtn;

    private EightDiagramsCenter diagramCenter;

    private GameObject leftTime;
    private UILabel leftMin;
    private UILabel leftSec;
    /// <summary>
    /// Seconds until the next cell lights. UpdateLeftTime lowers it once per second, and
    /// UpdateState overwrites it with each new state.
    /// </summary>
    private int leftTimeSec = 60;
    private GameObject tip;
    /// <summary>
    /// Seconds left in the current one-second tick. It starts at 0, so the first Update already
    /// ticks.
    /// </summary>
    private float time;
    private float timeRequest;
    private int alreadyDiagramsNum;

    /// <summary>
    /// Step within the running gift sequence. -1 means no sequence is running; each step adds one.
    /// </summary>
    private int indexShowing = -1;
    private List<Texture2D> diagramsGifts = new List<Texture2D>();

    /// <summary>
    /// Default until the first UpdateState arrives: lastDiagramLoc 7 makes the first cell (7 + 1) %
    /// 8 = 0, which is Top.
    /// </summary>
    private EightDiagramsState lastState = new EightDiagramsState() { gouyuEnergyPoint = 0, lastDiagramLoc = 7 };

    public GameObject upDiagram;
    public GameObject downDiagram;
    public GameObject leftDiagram;
    public GameObject rightDiagram;
    public GameObject upleftDiagram;
    public GameObject uprightDiagram;
    public GameObject downleftDiagram;
    public GameObject downrightDiagram;

    public GameObject loadingTip;
    public GameObject diagramName;
    public ItemTipPanel mItemTipPanel;

    private bool isLoading = false;

    private float loadingTipTime;
    private int diaGiftsBgLoadCount;
    /// <summary>
    /// Caches child objects and wires the click handlers. GetChild returns null for a missing
    /// child, so every name used here must exist directly under this object, with Min and Sec
    /// directly under LeftTime.
    /// </summary>
    void Start()
    {
        foreach(UISprite sprite in mItemSprite)
        {
            if(sprite != null)
            {
                // Points each item sprite at the shared item atlas, skipping null list entries.
                sprite.atlas = Global.ItemAtlas;
            }
        }

        helpTipPanel = GetChild("HelpTipPanel");
        helpBtn = GetChild("Help");
        getBtn = GetChild("Get");
        diagramCenter = GetChild("DiagramCenter").GetComponent<EightDiagramsCenter>();

        leftTime = GetChild("LeftTime");
        leftMin = GetChild("Min", leftTime).GetComponent<UILabel>();
        leftSec = GetChild("Sec", leftTime).GetComponent<UILabel>();

        tip = GetChild("Tip");
        // Bg is looked up under this panel itself, not under Tip.
        GameObject tipBg = GetChild("Bg");

        UIEventListener.Get(helpTipPanel).onClick = OnHelpTipPanelClick;
        UIEventListener.Get(helpBtn).onClick = OnHelpClick;
        UIEventListener.Get(diagramCenter.gameObject).onClick = OnDiagramCenterClick;
        UIEventListener.Get(getBtn).onClick = OnGetButtonClick;
        UIEventListener.Get(tipBg).onClick = OnBgClick;
    }

    void Update()
    {
        // Turns the loading tip by -8 degrees about z each time at least 0.01 s has built up.
        // Because the timer is reset to 0, this happens at most once per frame.
        if(loadingTip.activeSelf)
        {
            loadingTipTime += Time.deltaTime;
            if (loadingTipTime >= 0.01f)
            {
                loadingTipTime = 0;
                //调整 z 角度
                loadingTip.transform.Rotate(new Vector3(0, 0, -8));
            }
        }
        UpdateLeftTime();
    }

    void UpdateLeftTime()
    {
        // The countdown stops once all eight cells are lit.
        if (alreadyDiagramsNum >= 8)
            return;
        // Dividing by timeScale cancels any game slow-down or speed-up, so the countdown follows
        // real seconds.
        time -= Time.deltaTime/Time.timeScale;
        // Each time a second runs out, one second is taken off and the labels are redrawn. Once
        // leftTimeSec drops below 0, SetLeftTime shows 0 and calls UpdateUI.
        if (time < 0)
        {
            leftTimeSec--;
            SetLeftTime(leftTimeSec);
            time = 1;
        }
    }

    private void OnBgClick(GameObject obj)
    {
        helpTipPanel.SetActive(false);
    }

    private void OnDiagramCenterClick(GameObject obj)
    {
        // Sends the center-click request through IconTalk and plays the button sound.
        Global.mInterClient.IconTalk("bagua", string.Empty, "gouyulibao");
        PlayButtonSound();
    }

    private void OnGetButtonClick(GameObject obj)
    {
        PlayButtonSound();
        // Sends both the ring request and the center request, then hides the help panel.
        Global.mInterClient.IconTalk("bagua", string.Empty, "bagualibao");
        Global.mInterClient.IconTalk("bagua", string.Empty, "gouyulibao");
        helpTipPanel.SetActive(false);
    }

    private void OnHelpClick(GameObject obj)
    {
        if (helpTipPanel.activeSelf)
        {
            helpTipPanel.SetActive(false);
        }
        else
        {
            helpTipPanel.SetActive(true);
        }
    }

    private void OnHelpTipPanelClick(GameObject obj)
    {
        helpTipPanel.SetActive(false);
    }

    /// <summary>
    /// Looks up a child by name with Transform.FindChild, under parent or, when parent is null,
    /// under this object. It returns null when there is no such child.
    /// </summary>
    private GameObject GetChild(string name, GameObject parent = null)
    {
        if (parent == null)
            parent = gameObject;
        GameObject child = null;
        Transform transChild = parent.transform.FindChild(name);
        if (transChild != null)
        {
            child = transChild.gameObject;
        }
        return child;
    }

    /// <summary>
    /// Routes one gift reveal to the cell at the given location. The cell stores playCompleted and
    /// calls it after its fade ends, which is how DiagramGiftsShow chains itself.
    /// </summary>
    private void DiagramGiftShow(EightDiagramsCell.Location diagramtype, Texture2D gift, string name, System.Action playCompleted)
    {
        switch (diagramtype)
        {
            case EightDiagramsCell.Location.Top:
                upDiagram.GetComponent<EightDiagramsCell>().PlayGiftEmergy(gift, name, playCompleted);
                break;
            case EightDiagramsCell.Location.Bottom:
                downDiagram.GetComponent<EightDiagramsCell>().PlayGiftEmergy(gift, name, playCompleted);
                break;
            case EightDiagramsCell.Location.Left:
                leftDiagram.GetComponent<EightDiagramsCell>().PlayGiftEmergy(gift, name, playCompleted);
                break;
            case EightDiagramsCell.Location.Right:
                rightDiagram.GetComponent<EightDiagramsCell>().PlayGiftEmergy(gift, name, playCompleted);
                break;
            case EightDiagramsCell.Location.TopLeft:
                upleftDiagram.GetComponent<EightDiagramsCell>().PlayGiftEmergy(gift, name, playCompleted);
                break;
            case EightDiagramsCell.Location.TopRight:
                uprightDiagram.GetComponent<EightDiagramsCell>().PlayGiftEmergy(gift, name, playCompleted);
                break;
            case EightDiagramsCell.Location.BottomLeft:
                downleftDiagram.GetComponent<EightDiagramsCell>().PlayGiftEmergy(gift, name, playCompleted);
                break;
            case EightDiagramsCell.Location.BottomRight:
                downrightDiagram.GetComponent<EightDiagramsCell>().PlayGiftEmergy(gift, name, playCompleted);
                break;
        }
    }

    /// <summary>
    /// Swaps the texture on a cell whose reveal is already running.
    /// </summary>
    private void UpdateDiagramGiftShow(EightDiagramsCell.Location diagramtype, Texture2D gift)
    {
        switch (diagramtype)
        {
            case EightDiagramsCell.Location.Top:
                upDiagram.GetComponent<EightDiagramsCell>().UpdateGift(gift);
                break;
            case EightDiagramsCell.Location.Bottom:
                downDiagram.GetComponent<EightDiagramsCell>().UpdateGift(gift);
                break;
            case EightDiagramsCell.Location.Left:
                leftDiagram.GetComponent<EightDiagramsCell>().UpdateGift(gift);
                break;
            case EightDiagramsCell.Location.Right:
                rightDiagram.GetComponent<EightDiagramsCell>().UpdateGift(gift);
                break;
            case EightDiagramsCell.Location.TopLeft:
                upleftDiagram.GetComponent<EightDiagramsCell>().UpdateGift(gift);
                break;
            case EightDiagramsCell.Location.TopRight:
                uprightDiagram.GetComponent<EightDiagramsCell>().UpdateGift(gift);
                break;
            case EightDiagramsCell.Location.BottomLeft:
                downleftDiagram.GetComponent<EightDiagramsCell>().UpdateGift(gift);
                break;
            case EightDiagramsCell.Location.BottomRight:
                downrightDiagram.GetComponent<EightDiagramsCell>().UpdateGift(gift);
                break;
        }
    }

    /// <summary>
    /// State 1 lights the cell; any other value darkens it.
    /// </summary>
    void SetDiagramState(EightDiagramsCell.Location diagramtype, int state)
    {
        bool isLight = (state == 1) ? true : false;
        switch (diagramtype)
        {
            case EightDiagramsCell.Location.Top:
                upDiagram.GetComponent<EightDiagramsCell>().SetState(isLight);
                break;
            case EightDiagramsCell.Location.Bottom:
                downDiagram.GetComponent<EightDiagramsCell>().SetState(isLight);
                break;
            case EightDiagramsCell.Location.Left:
                leftDiagram.GetComponent<EightDiagramsCell>().SetState(isLight);
                break;
            case EightDiagramsCell.Location.Right:
                rightDiagram.GetComponent<EightDiagramsCell>().SetState(isLight);
                break;
            case EightDiagramsCell.Location.TopLeft:
                upleftDiagram.GetComponent<EightDiagramsCell>().SetState(isLight);
                break;
            case EightDiagramsCell.Location.TopRight:
                uprightDiagram.GetComponent<EightDiagramsCell>().SetState(isLight);
                break;
            case EightDiagramsCell.Location.BottomLeft:
                downleftDiagram.GetComponent<EightDiagramsCell>().SetState(isLight);
                break;
            case EightDiagramsCell.Location.BottomRight:
                downrightDiagram.GetComponent<EightDiagramsCell>().SetState(isLight);
                break;
        }
    }

    /// <summary>
    /// Hands the item id to the cell at that location, which starts that cell's description and
    /// icon loading.
    /// </summary>
    void DiaCouldGetGift(EightDiagramsCell.Location diagramtype,int iconIDs)
    {
        switch (diagramtype)
        {
            case EightDiagramsCell.Location.Top:
                upDiagram.GetComponent<EightDiagramsCell>().SetCouldHaveGift(iconIDs);
                break;
            case EightDiagramsCell.Location.Bottom:
                downDiagram.GetComponent<EightDiagramsCell>().SetCouldHaveGift(iconIDs);
                break;
            case EightDiagramsCell.Location.Left:
                leftDiagram.GetComponent<EightDiagramsCell>().SetCouldHaveGift(iconIDs);
                break;
            case EightDiagramsCell.Location.Right:
                rightDiagram.GetComponent<EightDiagramsCell>().SetCouldHaveGift(iconIDs);
                break;
            case EightDiagramsCell.Location.TopLeft:
                upleftDiagram.GetComponent<EightDiagramsCell>().SetCouldHaveGift(iconIDs);
                break;
            case EightDiagramsCell.Location.TopRight:
                uprightDiagram.GetComponent<EightDiagramsCell>().SetCouldHaveGift(iconIDs);
                break;
            case EightDiagramsCell.Location.BottomLeft:
                downleftDiagram.GetComponent<EightDiagramsCell>().SetCouldHaveGift(iconIDs);
                break;
            case EightDiagramsCell.Location.BottomRight:
                downrightDiagram.GetComponent<EightDiagramsCell>().SetCouldHaveGift(iconIDs);
                break;
        }
    }

    /// <summary>
    /// Returns the cell component at a location, or null for a value outside the eight enum
    /// members.
    /// </summary>
    EightDiagramsCell GetEightDiagramsCell(EightDiagramsCell.Location diagramtype)
    {
        EightDiagramsCell cell = null;
        switch (diagramtype)
        {
            case EightDiagramsCell.Location.Top:
                cell = upDiagram.GetComponent<EightDiagramsCell>();
                break;
            case EightDiagramsCell.Location.Bottom:
                cell = downDiagram.GetComponent<EightDiagramsCell>();
                break;
            case EightDiagramsCell.Location.Left:
                cell = leftDiagram.GetComponent<EightDiagramsCell>();
                break;
            case EightDiagramsCell.Location.Right:
                cell = rightDiagram.GetComponent<EightDiagramsCell>();
                break;
            case EightDiagramsCell.Location.TopLeft:
                cell = upleftDiagram.GetComponent<EightDiagramsCell>();
                break;
            case EightDiagramsCell.Location.TopRight:
                cell = uprightDiagram.GetComponent<EightDiagramsCell>();
                break;
            case EightDiagramsCell.Location.BottomLeft:
                cell = downleftDiagram.GetComponent<EightDiagramsCell>();
                break;
            case EightDiagramsCell.Location.BottomRight:
                cell = downrightDiagram.GetComponent<EightDiagramsCell>();
                break;
        }
        return cell;
    }

    /// <summary>
    /// Shows timesec as unpadded minutes and seconds: 2100 gives 35 and 0, and 65 gives 1 and 5.
    /// Once eight cells are lit, the labels are left unchanged. A negative value is shown as 0 and
    /// first triggers UpdateUI, which requests fresh state and shows the loading tip.
    /// </summary>
    void SetLeftTime(int timesec)
    {
        if(alreadyDiagramsNum == 8)
        {
        }
        else
        {
            if (timesec < 0)
            {
                timesec = 0;
                UpdateUI();
            }
            int min = timesec / 60;
            int sec = timesec % 60;
            leftMin.text = min.ToString();
            leftSec.text = sec.ToString();
        }
    }

    void AlreadyOverEight()
    {
        leftTime.SetActive(false);
    }

    /// <summary>
    /// Applies a server state. The energy goes to the center, the whole periods in leftTimeSec
    /// become lit cells (at most 8), and the remainder becomes the countdown. Cells light from
    /// lastDiagramLoc + 1: for example, lastDiagramLoc 7 with 2 periods lights 0 (Top) and 1
    /// (TopRight), and the name sprite is chosen for index (7 + 2 + 1) % 8 = 2.
    /// </summary>
    public void UpdateState(EightDiagramsState state)
    {
        diagramCenter.SetEnergyPoint(state.gouyuEnergyPoint);
        int number = state.leftTimeSec / period;
        int leftsceond = state.leftTimeSec % period;
        leftTimeSec = period - leftsceond;
        if(number> 8)
        {
            number = 8;
        }
        // Darkens every cell first, so cells lit by an earlier state do not stay lit.
        CloseDiagramsState();
        for (int i = 0; i < number; i++)
       {
            int showindex = (state.lastDiagramLoc + i+1)%8;
            SetDiagramState((EightDiagramsCell.Location)showindex, 1);
       }
        alreadyDiagramsNum = number;
        if (alreadyDiagramsNum == 8)
        {
            leftTime.SetActive(false);
        }
        else
        {
            leftTime.SetActive(true);
            SetLeftTime(leftTimeSec);
        }
        // Kept so the gift methods can compute the same starting location.
        lastState = state;
        int index = (state.lastDiagramLoc + number + 1) % 8;
        diagramName.GetComponent<UISprite>().spriteName = GetDiaStr(index);
        loadingTip.SetActive(false);
    }

    /// <summary>
    /// Assigns the ids starting from lastState.lastDiagramLoc + 1, so the first id goes to the
    /// first lit cell. More than eight ids would wrap around onto the same cells again.
    /// </summary>
    public void SetCouldGetGift(int[] iconIDs)
    {
        int index = 0;
        for (int i = 0; i < iconIDs.Length; i++)
        {
            index = (lastState.lastDiagramLoc + i + 1) % 8;
            DiaCouldGetGift((EightDiagramsCell.Location)index, iconIDs[i]);
        }
    }

    /// <summary>
    /// Passes a finished download path to all eight cells. Only a cell waiting for that exact path
    /// reloads its icon.
    /// </summary>
    public void UpdateGiftShow(string url )
    {
        for(int i = 0; i < 8; i++)
        {
            EightDiagramsCell cell = GetEightDiagramsCell((EightDiagramsCell.Location)i);
            cell.UpdateGiftShow(url);
         }
    }

    /// <summary>
    /// Gives the sprite name for a ring index from 0 to 7; any other index gives null.
    /// </summary>
    string GetDiaStr(int index)
    {
        string diaStr = null;
        switch (index)
        {
            case 0:
                diaStr = "qiangua";
                break;
            case 1:
                diaStr = "xungua";
                break;
            case 2:
                diaStr = "kangua";
                break;
            case 3:
                diaStr = "gengua";
                break;
            case 4:
                diaStr = "kungua";
                break;
            case 5:
                diaStr = "zhengua";
                break;
            case 6:
                diaStr = "ligua";
                break;
            case 7:
                diaStr = "duigua";
                break;
        }
        return diaStr;
    }

    /// <summary>
    /// Sends the refresh request and shows the spinning loading tip, which UpdateState hides again.
    /// </summary>
    public void UpdateUI()
    {
        Global.mInterClient.IconTalk("bagua", string.Empty, "100");
        loadingTip.SetActive(true);
    }

    void PlayLoadingTip()
    {
        loadingTip.SetActive(true);
    }

    void PlayButtonSound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// One step of the reveal. The first call (indexShowing -1) starts at step 0; later calls
    /// arrive as the cell's completion callback and move on one cell. It stops after eight steps or
    /// when textureList runs out, whichever comes first. Example: lastDiagramLoc 3 at step 2 uses
    /// location (4 + 2) % 8 = 6, which is Left.
    /// </summary>
    public void DiagramGiftsShow()
    {
        int startLocation = (lastState.lastDiagramLoc + 1);
        if (indexShowing < 0)
        {
            indexShowing = 0;
        }
        else
        {
            indexShowing++;
        }
        List<EightDiagramGift> gifts = GetComponent<EightDiagramsMsg>().textureList;
        if (indexShowing >= 8 || indexShowing >= gifts.Count)
        {
            GiftShowEnd();
            return;
        }
        int index = (startLocation + indexShowing) % 8;
        Texture2D texture = gifts[indexShowing].icon;
        DiagramGiftShow((EightDiagramsCell.Location)index, texture, gifts[indexShowing].name, DiagramGiftsShow);
    }

    /// <summary>
    /// Fades the lit cells one at a time in the same order, with each cell's completion callback
    /// calling this method again. It ends when indexShowing reaches alreadyDiagramsNum, so with no
    /// lit cell it ends on the first call.
    /// </summary>
    public void DiagramsGiftFade()
    {
        int startLocation = (lastState.lastDiagramLoc + 1);
        if (indexShowing < 0)
        {
            indexShowing = 0;
        }
        else
        {
            indexShowing++;
        }
        if(alreadyDiagramsNum == indexShowing)
        {
            GiftShowEnd();
            return;
        }
        int index = (startLocation + indexShowing) % 8;
        EightDiagramsCell cell = GetEightDiagramsCell((EightDiagramsCell.Location)index);
        cell.PlayDisappear(DiagramsGiftFade);
    }
    private delegate void AnimationCompleted();
    /// <summary>  消失效果 2 </summary>
    public void DiagramsGiftFade2()
    {
        // Starts every fade at once with a 0.3 s stagger and a 0.44 s duration each. The cells get
        // no callback, so the end is scheduled here: with 3 lit cells, the last fade starts at 0.6
        // s and ends at 1.04 s, and GiftShowEnd runs at 1.14 s. Nothing is scheduled when no cell
        // is lit.
        int startLocation = (lastState.lastDiagramLoc + 1);
        int index = 0;
        for(int i = 0; i < alreadyDiagramsNum;i++)
        {
            index = (startLocation + i) % 8;
            EightDiagramsCell cell = GetEightDiagramsCell((EightDiagramsCell.Location)index);
            cell.PlayDisappear(i*0.3f,0.44f);
        }
        if(alreadyDiagramsNum > 0)
        {
            Invoke("GiftShowEnd", (alreadyDiagramsNum - 1) * 0.3f + 0.44f + 0.1f);
        }
    }

    /// <summary>
    /// Puts a late-loaded texture onto the cell of the step now playing, using the same bounds and
    /// location formula as DiagramGiftsShow. It does nothing while no reveal is running.
    /// </summary>
    public void UpdateDiaGiftImage()
    {
        if (indexShowing < 0) return;
        List<EightDiagramGift> gifts = GetComponent<EightDiagramsMsg>().textureList;
        if (indexShowing >= 8 || indexShowing >= gifts.Count) return;
        int startLocation = (lastState.lastDiagramLoc + 1);
        int index = (startLocation + indexShowing) % 8;
        UpdateDiagramGiftShow((EightDiagramsCell.Location)index, gifts[indexShowing].icon);
    }

    /// <summary>
    /// Reveals gifts one by one on the center, chained through its completion callback like
    /// DiagramGiftsShow but without the eight-step cap. When the list is used up, the center's
    /// collider is turned back on.
    /// </summary>
    public void GouyuGiftShow()
    {
        if (indexShowing < 0)
        {
            indexShowing = 0;
        }
        else
        {
            indexShowing++;
        }
        List<EightDiagramGift> gifts = GetComponent<EightDiagramsMsg>().textureList;
        if (indexShowing >= gifts.Count)
        {
            diagramCenter.OpenCollider();
            GiftShowEnd();
            return;
        }
        diagramCenter.ShowGift(gifts[indexShowing].icon, gifts[indexShowing].name, GouyuGiftShow);
    }

    /// <summary>
    /// Fills in a late-loaded texture for the center gift now showing; it does nothing outside a
    /// sequence.
    /// </summary>
    public void UpdateGouyuGiftImage()
    {
        if (indexShowing < 0) return;
        List<EightDiagramGift> gifts = GetComponent<EightDiagramsMsg>().textureList;
        if (indexShowing >= gifts.Count) return;
        diagramCenter.UpdateGift(gifts[indexShowing].icon);
    }

    void CloseDiagramsState()
    {
        for(int i = 0;i< 8; i++)
        {
            SetDiagramState((EightDiagramsCell.Location)i, 0);
        }
    }
    /// <summary>
    /// Ends the current sequence, so the next one starts again from step 0, and clears
    /// EightDiagramsMsg.isProcessing.
    /// </summary>
    void GiftShowEnd()
    {
        indexShowing = -1;
        GetComponent<EightDiagramsMsg>().isProcessing = false;
    }
}
