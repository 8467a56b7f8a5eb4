/*
 * Drives one clickable image tile in a screen owned by a ShenQiShenJia instance, with Part
 * choosing how it acts: "Top" and "Left" tiles switch tabs, and "Right" tiles either open a notice
 * popup or send a message. Images come from a local file path, a cached copy under
 * sqsj.LocalSavePath, or a download. Downloads run in the GetImgData coroutine, which writes
 * non-local results back to that cache. The tiles share tab state through sqsj.TopCurState and
 * sqsj.LeftCurState. Start must run before any click whose BTMSG contains "event", since that is
 * where _XmlDataParse gets assigned.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;

public class SQSJWidget : MonoBehaviour {
    /// <summary>
    /// Picks the branch in both OnClick and LoadTex: "Top", "Left" or "Right". Notice clones are
    /// given "Notice", which matches no case in either switch, so OnClick and LoadTex do nothing
    /// for them.
    /// </summary>
    public string Part = string.Empty;
    /// <summary>
    /// Sent through IconTalk, or for Right tiles compared against special values that pick a branch
    /// in OnClick.
    /// </summary>
    public string BTMSG = string.Empty;
    public string unselecturl = string.Empty;
    public string selectedurl = string.Empty;
    /// <summary>
    /// LoadTex treats "0" as unselected and any other value as selected, including an empty string.
    /// </summary>
    public string TabState = string.Empty;
    public string SureBuy = string.Empty;
    public string NoticeUrl = string.Empty;
    public UISprite Yuan;
    public UILabel Coast;
    public UITexture Tex;
    public GameObject XuanZhong;
    public Shader mShader;
    public ShenQiShenJia sqsj;
    /// <summary>
    /// Compared with sqsj's current Top or Left index, so clicking the tile that is already current
    /// does nothing.
    /// </summary>
    public int mIndex;
    public UITexture BuyButton;
    public int BuyButtonPosX;
    public int BuyButtonPosY;
    public XmlDataParse _XmlDataParse;
    public UILabel BuyTip;
    public GameObject LeftCollider;
    public GameObject RightCollider;

    void Start() {
        _XmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
    }

    /// <summary>
    /// Every click plays the sound, even when no branch then acts.
    /// </summary>
    void OnClick() {
        Global.OpenCloseSound();
        switch (Part) {
            case "Top": {
                if (sqsj.TopCurState != mIndex) {
                    // The shared background change runs before this tile records itself as current
                    // in sqsj.
                    sqsj.TargetButtonBgChange(Part);
                    TabState = "1";
                    LoadTex();
                    sqsj.TopCurState = mIndex;
                    Global.mInterClient.IconTalk("hjwq", string.Empty, BTMSG);
                }
                break;
            }
            case "Left": {
                if (sqsj.LeftCurState != mIndex) {
                    sqsj.TargetButtonBgChange(Part);
                    TabState = "1";
                    LoadTex();
                    sqsj.LeftCurState = mIndex;
                    Global.mInterClient.IconTalk("hjwq", string.Empty, BTMSG);
                }
                break;
            }
            case "Right": {
                if (BTMSG == "OpenBuyNotice") {
                    // Clones sqsj.WidgetPrefab as a popup child of this tile, then reconfigures
                    // its SQSJWidget so it shows only the notice image and tip.
                    GameObject newObj = (GameObject)UnityEngine.Object.Instantiate(sqsj.WidgetPrefab);
                    newObj.name = "NoticePanel";
                    newObj.transform.parent = transform;
                    newObj.transform.localScale = Vector3.one;
                    newObj.transform.localPosition = new Vector3(-175, 27, -2);
                    // Raises the clone's panel depth by 3 over the prefab's value so it draws
                    // above the panel it comes from.
                    newObj.GetComponent<UIPanel>().depth = newObj.GetComponent<UIPanel>().depth + 3;

                    SQSJWidget Widget = newObj.GetComponent<SQSJWidget>();
                    Widget.XuanZhong.SetActive(false);
                    Widget.BuyButton.gameObject.SetActive(false);
                    // These colliders are enabled on the clone, while LoadTex disables them on
                    // ordinary tiles.
                    Widget.LeftCollider.SetActive(true);
                    Widget.RightCollider.SetActive(true);
                    Widget.Part = "Notice";

                    BoxCollider col = newObj.GetComponent<BoxCollider>();
                    col.center = new Vector3(0, 0, 0);
                    // Resizes the clone's root BoxCollider to 1080 by 600, centered on the clone.
                    col.size = new Vector3(1080, 600, 0);

                    // Copies the purchase message, so the clone's queding sends the same SureBuy
                    // text this tile holds.
                    Widget.SureBuy = SureBuy;
                    Widget.BuyTip.text = this.BuyTip.text;
                    Widget.BuyTip.fontSize = 28;
                    Widget.BuyTip.gameObject.transform.localPosition = new Vector3(0,25,-1);
                    Widget.BuyTip.gameObject.transform.localScale = new Vector3(1,1,1);

                    byte[] bytes = null;

                    // A "local" scheme, for example "local:a.png", is read from sqsj.LocalFilePath
                    // instead of being downloaded or cached.
                    if (NoticeUrl.Split(':')[0].Contains("local")) {
                        StartCoroutine(GetImgData(NoticeUrl,0,Widget,true));
                    } else if(File.Exists(sqsj.LocalSavePath + sqsj.GetLastPath(NoticeUrl))) {
                        bytes = Global.ReadBytes(sqsj.LocalSavePath + sqsj.GetLastPath(NoticeUrl));
                        Widget.Tex.shader = mShader;
                        Widget.Tex.mainTexture = Global.byte2texture(bytes);
                        Widget.Tex.MakePixelPerfect();
                        // The tip appears only once the image is set, here at once and otherwise
                        // when the download finishes in GetImgData.
                        Widget.BuyTip.gameObject.SetActive(true);
                    } else {
                        StartCoroutine(GetImgData(NoticeUrl,0,Widget,false));
                    }
                } else if (BTMSG == "WeiJiHuo") {
                } else if (BTMSG == "OpenBaoZang") {
                } else if (BTMSG.Contains("event")) {
                    // URLs containing "event" are handed to the XML parser instead of being sent
                    // to the server.
                    _XmlDataParse.ParseLinkText(BTMSG, "",false, 0);                 
                } else {
                    Global.mInterClient.IconTalk("hjwq", string.Empty, BTMSG);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Sends the purchase message, then destroys this tile's object through quxiao.
    /// </summary>
    private void queding() {
        Global.mInterClient.IconTalk("hjwq", string.Empty, SureBuy);
        quxiao();
    }

    private void quxiao() {
        Destroy(gameObject);
    }

    /// <summary>
    /// Source order for every image is the same: the local scheme first, then a forced download
    /// when sqsj.TopLoadFromNet is set (the Left and Right branches check this flag too), then the
    /// cached file, then a download.
    /// </summary>
    public void LoadTex() {
        byte[] bytes = null;
        switch (Part) {
            case "Top": {
                // Top tiles show no selection marker and no buy controls. Selection is shown by
                // swapping between unselecturl and selectedurl.
                XuanZhong.SetActive(false);
                BuyTip.gameObject.SetActive(false);
                BuyButton.gameObject.SetActive(false);
                LeftCollider.SetActive(false);
                RightCollider.SetActive(false);
                if (TabState == "0") {
                    if (unselecturl.Split(':')[0].Contains("local")) {
                        StartCoroutine(GetImgData(unselecturl, 0, null, true));
                    } else if (sqsj.TopLoadFromNet) {
                        StartCoroutine(GetImgData(unselecturl, 0, null, false));
                    } else if (File.Exists(sqsj.LocalSavePath + sqsj.GetLastPath(unselecturl))) {
                        bytes = Global.ReadBytes(sqsj.LocalSavePath + sqsj.GetLastPath(unselecturl));
                        Tex.shader = mShader;
                        Tex.mainTexture = Global.byte2texture(bytes);
                        Tex.MakePixelPerfect();
                    } else {
                        StartCoroutine(GetImgData(unselecturl, 0, null, false));
                    }
                } else {
                    if (selectedurl.Split(':')[0].Contains("local")) {
                        StartCoroutine(GetImgData(selectedurl, 0, null, true));
                    } else if (sqsj.TopLoadFromNet) {
                        StartCoroutine(GetImgData(selectedurl, 0, null, false));
                    } else if (File.Exists(sqsj.LocalSavePath + sqsj.GetLastPath(selectedurl))) {
                        bytes = Global.ReadBytes(sqsj.LocalSavePath + sqsj.GetLastPath(selectedurl));
                        Tex.shader = mShader;
                        Tex.mainTexture = Global.byte2texture(bytes);
                        Tex.MakePixelPerfect();
                    } else {
                        StartCoroutine(GetImgData(selectedurl, 0, null, false));
                    }
                }
                break;
            }
            // Left tiles always show unselecturl and mark selection only through XuanZhong.
            case "Left": {
                if (TabState == "0") {
                    XuanZhong.SetActive(false);
                } else {
                    XuanZhong.SetActive(true);
                }
                BuyTip.gameObject.SetActive(false);
                BuyButton.gameObject.SetActive(false);
                LeftCollider.SetActive(false);
                RightCollider.SetActive(false);
                if (unselecturl.Split(':')[0].Contains("local")) {
                    StartCoroutine(GetImgData(unselecturl, 0, null, true));
                } else if (sqsj.TopLoadFromNet) {
                    StartCoroutine(GetImgData(unselecturl, 0, null, false));
                } else if (File.Exists(sqsj.LocalSavePath + sqsj.GetLastPath(unselecturl))) {
                    bytes = Global.ReadBytes(sqsj.LocalSavePath + sqsj.GetLastPath(unselecturl));
                    Tex.shader = mShader;
                    Tex.mainTexture = Global.byte2texture(bytes);
                    Tex.MakePixelPerfect();
                } else {
                    StartCoroutine(GetImgData(unselecturl, 0, null, false));
                }
                break;
            }
            // Right tiles use unselecturl for the main image and, when selected, selectedurl for
            // the buy button. Loading the main image also clears sqsj's loading state.
            case "Right": {
                XuanZhong.SetActive(false);
                BuyTip.gameObject.SetActive(false);
                LeftCollider.SetActive(false);
                RightCollider.SetActive(false);
                if (unselecturl.Split(':')[0].Contains("local")) {
                    StartCoroutine(GetImgData(unselecturl, 0, null, true));
                } else if (sqsj.TopLoadFromNet) {
                    StartCoroutine(GetImgData(unselecturl, 0, null, false));
                } else if (File.Exists(sqsj.LocalSavePath + sqsj.GetLastPath(unselecturl))) {
                    bytes = Global.ReadBytes(sqsj.LocalSavePath + sqsj.GetLastPath(unselecturl));
                    Tex.shader = mShader;
                    Tex.mainTexture = Global.byte2texture(bytes);
                    Tex.MakePixelPerfect();
                    // Matches what GetImgData does for Right tiles after a download, so the
                    // loading indicator clears whichever path loaded the image.
                    sqsj.NodateRes = false;
                    sqsj.Loading.SetActive(false);
                } else {
                    StartCoroutine(GetImgData(unselecturl, 0, null, false));
                }
                if (TabState == "0") {
                    BuyButton.gameObject.SetActive(false);
                } else {
                    if (selectedurl.Split(':')[0].Contains("local")) {
                        // Type 1 sends the downloaded image to BuyButton instead of Tex.
                        StartCoroutine(GetImgData(selectedurl, 1, null, true));
                    } else if (sqsj.TopLoadFromNet) {
                        StartCoroutine(GetImgData(selectedurl, 1, null, false));
                    } else if (File.Exists(sqsj.LocalSavePath + sqsj.GetLastPath(selectedurl))) {
                        bytes = Global.ReadBytes(sqsj.LocalSavePath + sqsj.GetLastPath(selectedurl));
                        BuyButton.shader = mShader;
                        BuyButton.mainTexture = Global.byte2texture(bytes);
                        BuyButton.MakePixelPerfect();
                        // Sizes the tile's collider to the button image, for example 120 by 48
                        // gives a 120 by 48 box with zero depth.
                        GetComponent<BoxCollider>().size = new Vector3(BuyButton.width, BuyButton.height, 0);
                    } else {
                        StartCoroutine(GetImgData(selectedurl, 1, null, false));
                    }
                    // Position and activation happen right away, even if the button's texture is
                    // still downloading.
                    BuyButton.gameObject.transform.localPosition = new Vector3(BuyButtonPosX, BuyButtonPosY, -1);
                    BuyButton.gameObject.SetActive(true);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Type 0 targets Tex, either on this tile or on wid when one is given. Any other type targets
    /// this tile's BuyButton. Local URLs are rewritten from "local:name" to LocalFilePath plus
    /// "name" before loading.
    /// </summary>
    private IEnumerator GetImgData(string url, int type, SQSJWidget wid, bool islocal) {
        if (islocal) {
            url = sqsj.LocalFilePath + url.Split(':')[1];
        }
        WWW getData = new WWW(url);
        yield return getData;
        // On error only a log line is written, so the texture stays as it was and nothing is
        // cached.
        if (getData.error != null) {
            Debug.Log("GetImgDataError:" + getData.error);
        } else {
            if (type == 0) {
                if (wid == null) {
                    Tex.shader = mShader;
                    Tex.mainTexture = Global.byte2texture(getData.bytes);
                    Tex.MakePixelPerfect();
                    if (Part == "Right") {
                        sqsj.NodateRes = false;
                        sqsj.Loading.SetActive(false);
                    }
                } else {
                    // The popup clone gets this tile's shader, and its tip is only shown after its
                    // image arrives.
                    wid.Tex.shader = mShader;
                    wid.Tex.mainTexture = Global.byte2texture(getData.bytes);
                    wid.Tex.MakePixelPerfect();
                    wid.BuyTip.gameObject.SetActive(true);
                }
            } else {
                BuyButton.shader = mShader;
                BuyButton.mainTexture = Global.byte2texture(getData.bytes);
                BuyButton.MakePixelPerfect();
                GetComponent<BoxCollider>().size = new Vector3(BuyButton.width, BuyButton.height, 0);
            }

            // Caches only network downloads, using the same LocalSavePath plus GetLastPath key
            // that LoadTex and OnClick check later.
            if (!islocal) {
                Global.WriteBytes(sqsj.LocalSavePath + sqsj.GetLastPath(url), getData.bytes);
            }
        }
    }

    /// <summary>
    /// Moves the cost label's parent to a fixed spot, then places the currency sprite after a short
    /// delay.
    /// </summary>
    public void SetCoastPos() {
        Coast.transform.parent.localPosition = new Vector3(-348, -220, 0);
        // Invoke finds FontPos by its name as a string, so renaming that method silently stops
        // this call.
        Invoke("FontPos", 0.01f); ;
    }

    /// <summary>
    /// Puts Yuan just right of the label's local x: a label at x 10 with width 80 puts Yuan at x
    /// 90, y 0.
    /// </summary>
    void FontPos() {
        Yuan.transform.localPosition = new Vector3(Coast.transform.localPosition.x + Coast.width, 0, 0);
    }
}
