/*
 * Shows one item slot and turns its input into a message to another object. At Start, every sprite
 * in mItemSprite gets the shared item atlas. Each frame after that, a loading indicator spins for
 * as long as ItemTexture has no texture, and is hidden once one arrives. SetQuality sets the
 * border sprite from a quality number. Click and press events call SendMsg only when they match
 * the chosen Trigger.
 */
using UnityEngine;
using System.Collections.Generic;
public class WingItem : MonoBehaviour {
    #region Fields

    /// <summary>
    /// Target on which to invoke the method on Click
    /// </summary>
    public GameObject target;

    /// <summary>
    /// Name of the method to be called on Click
    /// </summary>
    public string functionName;

    /// <summary>
    /// Selects which input event fires SendMsg: OnClick handles clicks, and OnPress handles the
    /// press-down and press-up halves separately.
    /// </summary>
    public enum Trigger {
        OnClick = 0,
        OnPressUp = 1,
        OnPressDown = 2
    }
    /// <summary>
    /// When not null, Msg is sent as the single argument of the message; when null, the message is
    /// sent with no argument.
    /// </summary>
    public string Msg;

    /// <summary>
    /// When to trigger the calls
    /// </summary>
    public Trigger trigger;
    public List<UISprite> mItemSprite = new List<UISprite>();
    public UITexture ItemTexture;
    public UILabel ItemLabel;
    public string ItemLabelName;
    public int ItemTypeID;
    public string ItemIconID;
    public GameObject Loading;
    public UISprite mQuality;
    private float LoadingTime = 0;
    #endregion
    void Start() {
        foreach (UISprite sprite in mItemSprite) {
            if (sprite != null) {
                sprite.atlas = Global.ItemAtlas;
            }
        }
    }
    void Update() {
        if (Loading != null) {
            if (ItemTexture.mainTexture == null) {
                // Dividing by timeScale cancels game time scaling, so the spinner keeps its pace
                // when the game is slowed; at timeScale 0.5, a 0.02 s frame counts as 0.04 s.
                LoadingTime += 1.0f / Time.timeScale * Time.deltaTime;
                // With a 0.01 s threshold, the spinner steps about once per frame at normal frame
                // rates, turning 8 degrees about z each step.
                if (LoadingTime >= 0.01f) {
                    if (!Loading.activeSelf) { Loading.SetActive(true); }
                    LoadingTime = 0;
                    Loading.transform.Rotate(new Vector3(0, 0, -8));
                }
            }
            else {
                if (Loading.activeSelf) {
                    Loading.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Quality 1 to 5 picks a colour sprite only when the matching DisplayMap flag is on; with the
    /// flag off, the previous sprite name stays; any other quality clears the name.
    /// </summary>
    public void SetQuality(UIAtlas qualityAtlas, int quality) {
        mQuality.atlas = qualityAtlas;
        switch (quality) {
            case 1:
                if (DisplayMap.mBlueEffectFlag)
                    mQuality.spriteName = "Blue";
                break;
            case 2:
                if (DisplayMap.mPurpleEffectFlag)
                    mQuality.spriteName = "Purple";
                break;
            case 3:
                if (DisplayMap.mGoldenEffectFlag)
                    mQuality.spriteName = "Yellow";
                break;
            case 4:
                if (DisplayMap.mOrangeEffectFlag)
                    mQuality.spriteName = "Orange";
                break;
            case 5:
                if (DisplayMap.mRedEffectFlag)
                    mQuality.spriteName = "Red";
                break;
            default:
                mQuality.spriteName = string.Empty;
                break;
        }
    }
    void OnClick() {
        if (trigger == Trigger.OnClick) SendMsg();
    }
    void OnPress(bool isDown) {
        if (isDown) {
            if (trigger == Trigger.OnPressDown) SendMsg();
        }
        else {
            if (trigger == Trigger.OnPressUp) SendMsg();
        }
    }
    void SendMsg() {
        if(Msg != null)
            target.SendMessage(functionName, Msg);
        else
            target.SendMessage(functionName);
    }
}
