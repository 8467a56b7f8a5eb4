/*
 * One cell of the ring: it shows a lit background, an item icon with a spinning loading marker
 * while the icon is missing, and a fade that ends in a completion callback. There are two paths
 * that fill the icon. SetCouldHaveGift polls the shared item description table and loads the icon
 * bytes; when these are not ready yet, it remembers the path for UpdateGiftShow. PlayGiftEmergy
 * shows a gift at once and sets the waitDisappear countdown, which Update turns into
 * DisapperaGift. DisapperaGift fades the cell and then runs the stored callback through
 * PlayCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EightDiagramsCell : MonoBehaviour
{
    public GameObject equipArea;
    public GameObject gift;
    public GameObject back;
    public GameObject hbg;
    public GameObject loading;
    public GameObject shineParticle;
    public GameObject eightDiagrams;

    private float loadingTime;
    /// <summary>
    /// Seconds left before the shown gift fades; a negative value means no fade is pending.
    /// </summary>
    private float waitDisappear = -1;
    /// <summary>
    /// True once a real texture is on the gift, so that UpdateGift does not replace it.
    /// </summary>
    private bool hasIcon = false;
    /// <summary>
    /// True from the start of a fade until PlayCompleted, which stops UpdateGift from bringing the
    /// icon back.
    /// </summary>
    private bool startDisappear = false;

    private System.Action playCompleted;
    private string giftName;

    /// <summary>
    /// Path of an icon that is still downloading; null when nothing is pending.
    /// </summary>
    private string giftIconPath;

    /// <summary>
    /// Number of description lookups made so far for the current id.
    /// </summary>
    private int checkTime;
    private int iconID;
    private float mTime = 0;
    /// <summary>
    /// Shine frame from 1 to 4; it is 0 before the first frame.
    /// </summary>
    private int ShinePicState = 0;

    void Awake()
    {
        // Starts hidden: unlit, with no gift, no loading marker and no shine.
        back.SetActive(false);
        hbg.SetActive(false);
        equipArea.SetActive(false);
        loading.SetActive(false);
        shineParticle.SetActive(false);
        UIEventListener.Get(equipArea).onClick = OnGiftClick;
    }
	
	// Update is called once per frame
	void Update () {
		// Spins the loading marker by -8 degrees about z at most once per frame, in the same way
		// as the panel's loading tip.
		if(loading.activeSelf)
        {
            loadingTime += Time.deltaTime;
            if(loadingTime >= 0.01f)
            {
                loadingTime = 0;
                loading.transform.Rotate(new Vector3(0, 0, -8));
            }
        }
        // Cycles the shine sprite every 0.2 s of real time through frames 1, 2, 3 and 4 and back
        // to 1, using sprite names 0001 to 0004.
        if (shineParticle.activeSelf)
        {
            mTime += Time.deltaTime / Time.timeScale;
            if (mTime >= 0.2f)
            {
                mTime = 0;
                ShinePicState++;
                if (ShinePicState > 4)
                {
                    ShinePicState = 1;
                };
                shineParticle.GetComponent<UISprite>().spriteName = "000" + ShinePicState;
            }
        }
        // When the gift's display time runs out, it fades over 0.55 s.
        if(waitDisappear >= 0)
        {
            waitDisappear -= Time.deltaTime;
            if(waitDisappear < 0)
            {
                DisapperaGift(0.55f);
            }
        }
	}

    /// <summary>
    /// Opens the item tip for this cell's id and shows the shine marker as that tip's target.
    /// </summary>
    void OnGiftClick(GameObject obj)
    {
        ItemTipPanel mItemTipPanel = eightDiagrams.GetComponent<EightDiagrams>().mItemTipPanel;
        mItemTipPanel.Init(null, iconID, string.Empty, true, true, -1);
        mItemTipPanel.mTargetTip = shineParticle;
        shineParticle.SetActive(true);
    }

    /// <summary>
    /// Looks the id up in the shared description table under its lock, and requests the description
    /// when it is missing. If it is found, the icon loads and clicking is enabled. If it is
    /// missing, the lookup retries after 0.2 s: checkTime 1 and 2 retry, and the third miss gives
    /// up and shows only the loading marker. That makes at most three lookups over about 0.4 s.
    /// </summary>
    void CheckContains(int iconID)
    {
        bool isContains = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (!Global.mInterClient.mItemDesp2.ContainsKey(iconID))
            {
                Global.mInterClient.GetItemDesp(iconID, string.Empty);
            }
            else
            {
                isContains = true;
            }
        }
        if (isContains)
        {
            LoadCouldHaveGift(iconID);
            equipArea.GetComponent<Collider>().enabled = true;
            checkTime = 0;
        }
        else
        {
            checkTime++;
            if (checkTime < 3)
            {
                StartCoroutine(RefreshCheckContains(iconID));
            }
            else
            {
                checkTime = 0;
                LoadCouldHaveGift();
            }
        }
    }

    IEnumerator RefreshCheckContains(int id)
    {
        yield return new WaitForSeconds(0.2f);
        CheckContains(id);
    }

    public void SetCouldHaveGift(int iconID)
    {
        // Resets the attempt count so that a new id gets all three lookups.
        checkTime = 0;
        this.iconID = iconID;
        CheckContains(iconID);
    }

    /// <summary>
    /// Builds the icon path from the description's icon id and loads it. If the bytes are there,
    /// the texture is shown; if not, the path is kept and the marker spins until UpdateGiftShow
    /// receives the same path.
    /// </summary>
    void LoadCouldHaveGift(int iconID)
    {
        int mIconID = Global.mInterClient.mItemDesp2[iconID].mIconID;
        string item_id = ToolsID2String.tran(mIconID);
        string icon_path = "data/i/" + item_id + ".png";
        byte[] icon_array = Global.netload.LoadData(icon_path, (int)ItemData.EM_DATA_TYPE.EM_DATA_ITEMICON);
        equipArea.SetActive(true);
        // Restores full alpha, since an earlier fade leaves the area at 0.
        Color color = equipArea.GetComponent<UISprite>().color;
        color.a = 1;
        equipArea.GetComponent<UISprite>().color = color;
        if (icon_array != null)
        {
            Texture2D texture = Global.byte2texture(icon_array);
            gift.SetActive(true);
            gift.GetComponent<UITexture>().mainTexture = texture;
            giftIconPath = null;
            loading.SetActive(false);
        }
        else
        {
            giftIconPath = icon_path;
            loading.SetActive(true);
            gift.SetActive(false);
        }
    }
    void LoadCouldHaveGift()
    {
        equipArea.SetActive(true);
        Color color = equipArea.GetComponent<UISprite>().color;
        color.a = 1;
        equipArea.GetComponent<UISprite>().color = color;
        giftIconPath = null;
        loading.SetActive(true);
        gift.SetActive(false);
    }

    /// <summary>
    /// Disables clicking and stores the callback that PlayCompleted will run.
    /// </summary>
    public void PlayDisappear(System.Action playCompleted)
    {
        equipArea.GetComponent<Collider>().enabled = false;
        this.playCompleted = playCompleted;
        Invoke("DisapperaGift", 0.05f);
    }
    /// <summary>
    /// Staggered fade without a callback. Delays above 0.0001 s go through the coroutine; smaller
    /// ones fade at once.
    /// </summary>
    public void PlayDisappear(float delayTime ,float disappearTime)
    {
        equipArea.GetComponent<Collider>().enabled = false;
        this.playCompleted = null;
        if (delayTime > 0.0001f)
        {
            StartCoroutine(DisapperaGift(delayTime, disappearTime));
        }
        else
        {
            DisapperaGift(disappearTime);
        }
    }
    /// <summary>
    /// Finishes a pending icon only when iconPath matches the stored path and the bytes have now
    /// loaded.
    /// </summary>
    public void UpdateGiftShow(string iconPath)
    {
        if (giftIconPath != null && giftIconPath == iconPath)
        {
            byte[] icon_array = Global.netload.LoadData(iconPath, (int)ItemData.EM_DATA_TYPE.EM_DATA_ITEMICON);
            if (icon_array != null)
            {
                Texture2D texture = Global.byte2texture(icon_array);
                gift.GetComponent<UITexture>().mainTexture = texture;
                giftIconPath = null;
                loading.SetActive(false);
                gift.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Lighting resets both backgrounds to full alpha, because a fade leaves them transparent.
    /// </summary>
    public void SetState(bool isLight)
    {
        if (isLight)
        {
            Color c = back.GetComponent<UISprite>().color;
            c.a = 1;
            back.GetComponent<UISprite>().color = c;
            back.SetActive(true);
            Color h = hbg.GetComponent<UISprite>().color;
            h.a = 1;
            hbg.GetComponent<UISprite>().color = h;
            hbg.SetActive(true);
        }
        else
        {
            back.SetActive(false);
            hbg.SetActive(false);
        }
    }

    public void ShowGift(Texture2D texture, float delay)
    {
        StartCoroutine(DelayShowGift(texture, delay));
    }

    public void PlayGiftEmergy(Texture2D texture,string name, System.Action playCompleted)
    {
        this.playCompleted = playCompleted;
        giftName = name;
        RealShowGift(texture);
    }

    /// <summary>
    /// Fills in a texture that arrived after RealShowGift showed the loading marker. It is ignored
    /// for null, when an icon is already shown, or during a fade, and it restarts the countdown at
    /// 1 s.
    /// </summary>
    public void UpdateGift(Texture2D texture)
    {
        if (texture == null) return;
        if (hasIcon) return;
        if (!startDisappear)
        {
            gift.GetComponent<UITexture>().mainTexture = texture;
            loading.SetActive(false);
            waitDisappear = 1;
            hasIcon = true;
        }
    }

    IEnumerator DelayShowGift(Texture2D texture, float delay)
    {
        yield return new WaitForSeconds(delay);
        RealShowGift(texture);
    }

    /// <summary>
    /// Shows the gift with a scale-in from half size over 1 s. With a texture, the gift stays 1.8 s
    /// before fading; without one, the marker spins for up to 5 s, which gives UpdateGift time to
    /// supply the texture.
    /// </summary>
    void RealShowGift(Texture2D texture)
    {
        equipArea.SetActive(true);
        Color color = equipArea.GetComponent<UISprite>().color;
        color.a = 1;
        equipArea.GetComponent<UISprite>().color = color;
        if (texture != null)
        {
            loading.SetActive(false);
            gift.GetComponent<UITexture>().mainTexture = texture;
            iTween.Stop(gift);
            iTween.ScaleFrom(gift, new Vector3(0.5f, 0.5f, 0.5f), 1f);
            hasIcon = true;
            waitDisappear = 1.8f;
        }
        else
        {
            loading.SetActive(true);
            gift.GetComponent<UITexture>().mainTexture = null;
            iTween.Stop(gift);
            iTween.ScaleFrom(gift, new Vector3(0.5f, 0.5f, 0.5f), 1f);
            hasIcon = false;
            waitDisappear = 5;
        }
    }

    /// <summary>
    /// Fades the icon area and both backgrounds from alpha 1 to 0 over time seconds. Any existing
    /// TweenAlpha is destroyed first, so each fade starts fresh. PlayCompleted runs 0.1 s after the
    /// fade ends.
    /// </summary>
    void DisapperaGift(float time)
    {
        startDisappear = true;
        /// 收到组建消失
        TweenAlpha alpah = equipArea.GetComponent<TweenAlpha>();
        if (alpah != null)
        {
            Destroy(alpah);
        }
        alpah = equipArea.AddComponent<TweenAlpha>();
        alpah.from = 1;
        alpah.to = 0;
        alpah.duration = time;
        alpah.PlayForward();
        TweenAlpha alpahBG = back.GetComponent<TweenAlpha>();
        if (alpahBG != null)
        {
            Destroy(alpahBG);
        }
        alpahBG = back.AddComponent<TweenAlpha>();
        alpahBG.from = 1;
        alpahBG.to = 0;
        alpahBG.duration = time;
        alpahBG.PlayForward();
        TweenAlpha hbgAlpha = hbg.GetComponent<TweenAlpha>();
        if (hbgAlpha != null)
        {
            Destroy(hbgAlpha);
        }
        hbgAlpha = hbg.AddComponent<TweenAlpha>();
        hbgAlpha.from = 1;
        hbgAlpha.to = 0;
        hbgAlpha.duration = time;
        hbgAlpha.PlayForward();
        Invoke("PlayCompleted", time + 0.1f);
    }
    /// <summary>
    /// Does the same fade after first waiting delay seconds.
    /// </summary>
    IEnumerator DisapperaGift(float delay ,float time)
    {
        yield return new WaitForSeconds(delay);
        startDisappear = true;
        /// 收到组建消失
        TweenAlpha alpah = equipArea.GetComponent<TweenAlpha>();
        if (alpah != null)
        {
            Destroy(alpah);
        }
        alpah = equipArea.AddComponent<TweenAlpha>();
        alpah.from = 1;
        alpah.to = 0;
        alpah.duration = time;
        alpah.PlayForward();
        TweenAlpha alpahBG = back.GetComponent<TweenAlpha>();
        if (alpahBG != null)
        {
            Destroy(alpahBG);
        }
        alpahBG = back.AddComponent<TweenAlpha>();
        alpahBG.from = 1;
        alpahBG.to = 0;
        alpahBG.duration = time;
        alpahBG.PlayForward();
        TweenAlpha hbgAlpha = hbg.GetComponent<TweenAlpha>();
        if (hbgAlpha != null)
        {
            Destroy(hbgAlpha);
        }
        hbgAlpha = hbg.AddComponent<TweenAlpha>();
        hbgAlpha.from = 1;
        hbgAlpha.to = 0;
        hbgAlpha.duration = time;
        hbgAlpha.PlayForward();
        Invoke("PlayCompleted", time + 0.1f);
    }

    /// <summary>
    /// Runs the stored callback, which may start the next step of a sequence, and then lets
    /// UpdateGift work again.
    /// </summary>
    void PlayCompleted()
    {
        if (playCompleted != null)
            playCompleted();

        startDisappear = false;
    }

    /// <summary>
    /// The values run from Top = 0 to TopLeft = 7 around the ring, so the parent's (start + i) % 8
    /// steps to the neighbouring cell and can cast the int straight to these members.
    /// </summary>
    public enum Location
    {
        Top = 0,
        Bottom = 4,
        Left = 6,
        Right = 2,
        TopLeft = 7,
        TopRight = 1,
        BottomLeft = 5,
        BottomRight = 3

    }
}
