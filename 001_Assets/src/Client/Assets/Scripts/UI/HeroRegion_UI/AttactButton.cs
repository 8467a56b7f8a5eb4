/*
 * Handles one rotary button. A quick press and release is read as a swipe that sends a TAB_TARGET
 * message. A press held for one second lets the icon be dragged to another slot. A separate
 * countdown drains the button's cooldown mask. Presses are ignored while the controller's loading
 * panel exists, and a press during cooldown only shows an alert.
 */
using System.Xml.Serialization;
using DataStore;
using Logic;
using UnityEngine;

public class AttactButton : MonoBehaviour
{
    public GameMsgReceive _GameMsgReceive;//200框架
    public RotaryContrillers _rotaryContrillers;
    public RotaryButton _rotaryButton;

    private float _time = 0f;
    private bool isDesIcon = false;
    private bool DownMode = false;
    private Vector2 mStartVector2;

    /// <summary>
    /// Cooldown length in seconds, used to scale the mask.
    /// </summary>
    private float mCDTime = 10f;

    void OnClick()
    {
        _rotaryButton.ClickHander();
    }
    void Update()
    {
        if (DownMode )
        {
            _time += Time.deltaTime;
            // After a one-second hold, the icon follows the touch every frame until release.
            if (_time >= 1f)
            {
                isDesIcon = true;
                Drag();
            }
        }
        if (_rotaryButton.mCDBegin)
        {
            _rotaryButton.mCurCDTime += Time.deltaTime;
            // The mask shows the share of cooldown remaining: 2.5 s into a 10 s cooldown gives
            // 0.75. At zero the cooldown ends.
            _rotaryButton.mCDMask.sliderValue = (mCDTime - _rotaryButton.mCurCDTime) / mCDTime;
            if (_rotaryButton.mCDMask.sliderValue <= 0)
            {
                _rotaryButton.mCDMask.sliderValue = 0.0f;
                _rotaryButton.mCDBegin = false;
            }
        }
    }
    void OnPress(bool IsDown)
    {
        if (_rotaryContrillers != null&&_rotaryContrillers.mUIMsgReceive!=null&&_rotaryContrillers.mUIMsgReceive.loadingPanel==null)
        {
            if (IsDown)
            {
                if (_rotaryButton.mCDBegin)
                {
                   Global.Alert("技能冷却中");
                    return;
                }
                DownMode = true;
                Vector3 vector3 = Vector3.zero;
                // With several touches, the one that just began is taken as this press. If none
                // began this frame, the start point stays at zero.
                if (Input.touchCount == 1)
                {
                    vector3 = Input.GetTouch(0).position;
                }
                else
                {
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        if (Input.GetTouch(i).phase == TouchPhase.Began)
                        {
                            vector3 = Input.GetTouch(i).position;
                            break;
                        }
                    }
                }
                mStartVector2 = new Vector2(vector3.x, vector3.y);
            }
            else
            {
                if (isDesIcon)
                {
                    int id = _rotaryButton.ButtonID;
                    int type = _rotaryButton.ButtonType;
                    int pos = _rotaryButton.ButtonPos;
                    Vector3 vec3 = this._rotaryButton.Maskbg.transform.position;
                    // Clears this button. checkTrans then receives the drop position and the old
                    // id, type and slot, and the layout is saved.
                    _rotaryButton.SetButton(0, 0, 0, 0, -1, false);

                    _rotaryButton._RotaryContrillers.checkTrans(vec3, id, type, pos);
                    _rotaryButton._RotaryContrillers.saveSet();

                    // Returns the dragged mask to its rest position inside the button.
                    _rotaryButton.Maskbg.transform.localPosition = new Vector3(0.0f, 0, -1.0f);
                }
                else
                {
                    // With no touch at all, such as a mouse release, no swipe is read.
                    if (Input.touchCount>0)
                    {
                        Vector3 vector3 = Vector3.zero;
                        if (Input.touchCount == 1)
                        {
                            vector3 = Input.GetTouch(0).position;
                        }
                        else
                        {
                            for (int i = 0; i < Input.touchCount; i++)
                            {
                                if (Input.GetTouch(i).phase == TouchPhase.Ended)
                                {
                                    vector3 = Input.GetTouch(i).position;
                                    break;
                                }
                            }
                        }
                        // A swipe must move more than 30 pixels. In the vertical joystick layout a
                        // rightward swipe sends 501; in the other layout an upward swipe does. A
                        // downward swipe sends 502 in both.
                        if (RotaryContrillers.JoyDir == RotaryContrillers.JoyControllVertical)
                        {
                            if (vector3.x > mStartVector2.x + 30)
                            {
                                Tab_Click(501);
                            }
                            else if (vector3.y < mStartVector2.y - 30)
                            {
                                Tab_Click(502);
                            }
                        }
                        else
                        {
                            if (vector3.y > mStartVector2.y + 30)
                            {
                                Tab_Click(501);
                            }
                            else if (vector3.y < mStartVector2.y - 30)
                            {
                                Tab_Click(502);
                            }
                        }
                    }
                }
                // Resets the hold state on every release, whether it ended a drag, a swipe or
                // nothing.
                isDesIcon = false;
                _time = 0;
                DownMode = false;
            }
        }



    }

    public void TabClickPlayer()
    {
        Tab_Click(501);
    }

    public void TabClickMonster()
    {
        Tab_Click(502);
    }

    void Tab_Click(int type)
    {
        Global.PlayTabSound();

        GarteRel.Msgparam _Msgparam = new GarteRel.Msgparam();
        _Msgparam.msgType = UIMsgType.TAB_TARGET;
        _Msgparam.param = type;
        _rotaryContrillers.mUIMsgReceive.uiToui(_Msgparam);
    }
    void Drag()
    {
        // Turns the last touch into a ray from the UI camera and places the mask at the ray's
        // origin, with z set to -1.
        var ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        var vector3 = ray.origin;
        vector3.z = -1;
        this._rotaryButton.Maskbg.gameObject.transform.position = vector3;
    }

}
