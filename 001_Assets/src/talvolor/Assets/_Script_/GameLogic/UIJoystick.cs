/*
 * Virtual joystick for character movement. NGUI press and drag events move the knob (Target) to
 * the touch point, kept within radius. While dragging, Update turns the knob's angle into one of
 * eight direction codes each frame and sends them as "uiTogame" to GameMsgReceive. Pressing stops
 * current movement and clears auto-fight, task and pickup flags in DisplayMap and XmlDataParse.
 * Releasing recentres the knob and sends stop messages. The collider is disabled while the loading
 * screen shows, so no input arrives then.
 */
using UnityEngine;
using TableTool;

public class UIJoystick : MonoBehaviour
{
    public Transform Target;
    public float radius;
    public UISprite JoystickRing;
    public UISprite joystickSprite;
    private bool isDrag = false;
    private bool isTouch = false;
    /// <summary>
    /// When false, Update re-caches this transform and its local position; GamePanelController
    /// clears it after moving the joystick.
    /// </summary>
    public bool isAnchorTran = false;
    /// <summary>
    /// Static so other code can read whether the joystick is held; it is true from press to
    /// release.
    /// </summary>
    public static bool IsMoving = false;
    private Transform MyTransform;
    private Vector3 MyPos;
    private int angle_Num = 0;
     
    public GameMsgReceive _GameMsgReceive;
    public UIMsgReceive _UIMsgReceive;
	/// <summary>
	/// One Msgparam is reused for direction and release messages, so its fields carry over between
	/// sends.
	/// </summary>
	private GarteRel.Msgparam param =new GarteRel.Msgparam();
    private Collider mCollider;

    private void Awake()
    {
        mCollider = GetComponent<Collider>();
    }

    void Update ()
    {
        if (!isAnchorTran)
        {
            MyTransform = this.gameObject.transform;
            MyPos = MyTransform.localPosition;
            isAnchorTran = true;
        }

        // Entering loading releases the joystick first, so a held direction is stopped before
        // input is cut off.
        if (_UIMsgReceive.GameCameraEffect.showLoading && mCollider.enabled == true)
        {
            OnPress(false);
            mCollider.enabled = false;
        }
        else if (!_UIMsgReceive.GameCameraEffect.showLoading && mCollider.enabled == false)
        {
            mCollider.enabled = true;
        }

        // With no touches at all, a ring scaled above 175 in x is released and this frame's
        // direction is skipped.
        if (Input.touchCount < 1)
        {
            if (JoystickRing.transform.localScale.x > 175f)
            {
                OnPress(false);
                return;
            }
        }
        if(isDrag)
        {
            // The angle of the vector from the knob to the centre is cut to whole degrees and
            // doubled, which gives 0 to 360 when the knob is at or below the centre. Above the
            // centre, the negative result is mapped into 360 to 720. Each of the eight 90-wide
            // bands is one 45-degree sector: knob left gives 6, down gives 4, right gives 2 and up
            // gives 0.
            angle_Num = (int)(Mathf.Atan2(0 - Target.localPosition.y, 0 - Target.localPosition.x) * 180 / 3.1415927f) * 2;
            if (Target.localPosition.y > 0)
                angle_Num = 360 - (Mathf.Abs(angle_Num)) + 360;
			param.msgType = 261;

            if (angle_Num > 675 || angle_Num <= 45)
            {
                param.msgDirection = 6;
                sendMsg();
            }
            else if (angle_Num > 45 && angle_Num <= 135)
            {
                param.msgDirection = 5;
                sendMsg();
            }
            else if (angle_Num > 135 && angle_Num <= 225)
            {
                param.msgDirection = 4;
                sendMsg();
            }
            else if (angle_Num > 225 && angle_Num <= 315)
            {
                param.msgDirection = 3;
                sendMsg();
            }
            else if (angle_Num > 315 && angle_Num <= 405)
            {
                param.msgDirection = 2;
                sendMsg();
            }
            else if (angle_Num > 405 && angle_Num <= 495)
            {
                param.msgDirection = 1;
                sendMsg();
            }
            else if (angle_Num > 495 && angle_Num <= 585)
            {
                param.msgDirection = 0;
                sendMsg();
            }
            else if (angle_Num > 585 && angle_Num <= 675)
            {
                param.msgDirection = 7;
                sendMsg();
            }
        }
    }

    void sendMsg()
    {
        // Direction and release messages are dropped when there is no map target or when the
        // target has mPetrifaction set.
        if (DisplayMap.mTarget != null && !DisplayMap.mTarget.mPetrifaction)
            _GameMsgReceive.SendMessage("uiTogame", param);
    }
    /// <summary>
    /// Drag events are ignored unless OnPress(true) came first.
    /// </summary>
    void OnDrag()
    {
        if (!isTouch)
            return;
        isDrag = true;
        // The last touch point is projected through the UI camera, and the ray origin with z = 0
        // places the knob. A knob beyond radius is pulled back along the same line; for example,
        // radius 100 turns (120, 160) into (60, 80).
        Ray _ra = UICamera.currentCamera.ScreenPointToRay((Vector3)UICamera.lastTouchPosition); 
        Vector3 mPos = _ra.origin; 
        mPos.z = 0;
        Target.position = mPos;
        float valueRadius = Target.localPosition.magnitude;
        if (valueRadius > radius)
            Target.localPosition = Vector3.ClampMagnitude(Target.localPosition, radius);  

        // Every drag frame clears the same automation flags as a press, so they cannot turn back
        // on while the joystick is held.
        DisplayMap.mAutoFightState = 0;
        DisplayMap.mIsDoingTask = false;
        DisplayMap.mIsCrossAuto = false;
        XmlDataParse.PointerStatus = false;
        XmlDataParse.JoystickDown = true;
        XmlDataParse.BeginPickUp = false;
        XmlDataParse.mIsGetTask = false;
        _GameMsgReceive.StopPicking();
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            IsMoving = true;
            isTouch = true;
            DisplayMap.mIsOutHookPoint = false;
            iTween.Stop(Target.gameObject);
            if (DisplayMap.mTarget != null)
            DisplayMap.mTarget.StopMove();

            DisplayMap.mAutoFightState = 0;
            DisplayMap.mIsDoingTask = false;
            DisplayMap.mIsCrossAuto = false;
            XmlDataParse.PointerStatus = false;
            XmlDataParse.JoystickDown = true;
            XmlDataParse.BeginPickUp = false;
            XmlDataParse.mIsGetTask = false;
            DisplayMap.mIsPickUpItem = (int)PickUpItemType.None;
            _GameMsgReceive.StopPicking();

            JoystickRing.alpha = 1f;
            joystickSprite.alpha = 1f;

            if (ShortcutBarController.PanelStatus != 0 )
            {
				// This local Msgparam hides the shared field, which keeps its values. When the
				// shortcut bar's status is not 0, it is sent straight to UIMsgReceive.uiToui with
				// direction 1.
				GarteRel.Msgparam param = new GarteRel.Msgparam ();
				param.msgType = UIMsgType.SHORTCUTBAR;
				param.msgDirection = 1;
				_UIMsgReceive.uiToui (param);
            }
        }
        else
        {
            isTouch = false;
            IsMoving = false;
            // On release, direction -1 is sent under the last message type through sendMsg, then
            // type 258 is sent directly; that second send goes out even when sendMsg would drop
            // its message.
            param.msgDirection = -1;
            sendMsg();
            XmlDataParse.JoystickDown = false;
            isDrag = false;
            Target.localPosition = Vector3.zero;
            param.msgType = 258;

            JoystickRing.alpha = 0.5f;
            joystickSprite.alpha = 0.5f;

            _GameMsgReceive.SendMessage("uiTogame", param);
        }
    }

    void location()
    {
        // Moves the whole joystick to the touch point. It relies on MyTransform, which is set only
        // in Update.
        Ray _ra = UICamera.currentCamera.ScreenPointToRay((Vector3)UICamera.lastTouchPosition);
        Vector3 mPos = _ra.origin;
        mPos.z = 0;
        MyTransform.position = mPos;
    }
}
