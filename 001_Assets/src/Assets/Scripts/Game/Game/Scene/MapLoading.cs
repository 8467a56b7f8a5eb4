/*
 * Drives the map-loading overlay: two side clouds, a downloaded logo and a spinner whose sprite
 * cycles three frames. Awake binds the side anchors to the UI camera and finds the DisplayGround
 * on the main camera, and Start sizes the click-blocking box and the clouds from the anchors and
 * screen height. StartLoading and StopLoading start and stop the In and Out coroutines by name, so
 * the names must match those methods. Out and StopLoading raise and clear mMapLodingEnterMap on
 * DisplayGround, and GetCameraPos clamps the camera centre inside the map.
 */
using UnityEngine;
using System.Collections;

public class MapLoading : MonoBehaviour {

    public UISprite loading;
    
    public BoxCollider box;
    public UITexture RedLine;
    public UITexture mLogo;
    public UITexture mRightCloud;
    public UITexture mLeftCloud;
    public Transform mTopAnchor;
    public Transform mDownAnchor;
    public Transform mRightAnchor;
    public Transform mLeftAnchor;
    public CameraEffect mCameraEffect;

    private float mStep;
    private float _time;
    private int _num = 1;
    private int mCount;
    private Vector3 mCameraVector3;
    private DisplayGround mDisplayGround;

    void Awake()
    {
        mRightAnchor.GetComponent<UIAnchor>().uiCamera = UICamera.mainCamera;
        mLeftAnchor.GetComponent<UIAnchor>().uiCamera = UICamera.mainCamera;
        mDisplayGround = Camera.main.GetComponent<DisplayGround>();
    }

	void Start () {
        // Cloud scale grows with screen height but never drops below 1: 1080 pixels gives 1080/768
        // + 0.2 ≈ 1.61, while 600 pixels gives 0.98, clamped to 1.
        float ratio = Screen.height / 768f + 0.2f;
        ratio = ratio < 1 ? 1.0f : ratio;
        // The box spans the gap between the opposite anchors, so it covers the whole screen area
        // they mark.
        box.size = new Vector3((int)(mRightAnchor.localPosition.x- mLeftAnchor.localPosition.x),
                               (int)(mTopAnchor.localPosition.y- mDownAnchor.localPosition.y),
                               0.0f);
        mRightCloud.transform.localPosition = new Vector3(mRightAnchor.localPosition.x,
                                               0,
                                               0);
        mLeftCloud.transform.localPosition = new Vector3(mLeftAnchor.localPosition.x,
                                              0,
                                              0);
        mRightCloud.transform.localScale = new Vector3(ratio * UICamera.mainCamera.orthographicSize,
                                                        ratio * UICamera.mainCamera.orthographicSize,
                                                         1.0f);
        mLeftCloud.transform.localScale = mRightCloud.transform.localScale;
        StartCoroutine("DownLogo");
	}
    void Update()
    {
        _time += Time.deltaTime;
        // Every 0.7 seconds the spinner advances frame 1, 2, 3, then back to 1.
        if (_time > 0.7f)
        {
            _time = 0;
            _num++;
            _num = _num > 3 ? 1 : _num;
            loading.spriteName = "jiazai" + _num;

        }
    }

    IEnumerator DownLogo()
    {
        WWW www = new WWW(config.LOGO_PATH);
        // Waits for the download; on error only the message is logged and the logo keeps its
        // current texture.
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            mLogo.mainTexture = Global.byte2texture(www.bytes);
            mLogo.MakePixelPerfect();
            // Set after MakePixelPerfect, which sets the scale to the texture's pixel size, so the
            // logo shows at 70 percent of that.
            mLogo.transform.localScale = new Vector3(0.7f,0.7f,1.0f);
        }
    }

    public void StartLoading()
    {
        // Stopping Out first keeps the fade-out from lowering the alphas that are reset here.
        StopCoroutine("Out");
        mRightCloud.alpha = 1.0f;
        mLeftCloud.alpha = 1.0f;
        mLogo.alpha = 1.0f;
        mRightCloud.transform.localPosition = mRightAnchor.localPosition;
        mLeftCloud.transform.localPosition = mLeftAnchor.localPosition;
        StartCoroutine("In");
    }

    IEnumerator In()
    {
        bool loading = true;
        // Raises the logo alpha by 0.05 per frame until it reaches 1, and ends at once if it
        // already is 1.
        while (loading)
        {
            if (mLogo.alpha < 1.0f)
            {
                mLogo.alpha += 0.05f;
                if (mLogo.alpha >= 1.0f)
                {
                    mLogo.alpha = 1.0f;
                    loading = false;
                }
            }
            else
                loading = false;
            yield return false;
        }

    }

    public void StopLoading()
    {
        StopCoroutine("In");
        mCameraEffect.Over();
        mDisplayGround.mMapLodingEnterMap = false;
    }

    IEnumerator Out()
    {
        bool loading = true;
        mDisplayGround.mMapLodingEnterMap = true;
        while (loading)
        {
            // Fades both clouds by 0.05 per frame, judged by the right cloud only; from 1.0 that
            // takes about 13 frames to reach 0.35, then the camera effect ends and the enter-map
            // flag is cleared.
            if (mRightCloud.alpha > 0.35f)
            {
                mRightCloud.alpha -= 0.05f;
                mLeftCloud.alpha -= 0.05f;
            }
            else
            {
                mCameraEffect.Over();
                mDisplayGround.mMapLodingEnterMap = false;
                loading = false;
            }
            yield return false;
        }
    }


    private void SetCameraPos()
    {
        // The camera moves by mCameraVector3 on each of the remaining steps, and the last step
        // snaps to the exact clamped position so rounding in the steps cannot accumulate; a count
        // already at or below zero does nothing.
        mCount--;

        if (mCount == 0)
        {
            Camera.main.transform.localPosition = GetCameraPos(DisplayMap.GameCameraSize);
        }
        else if (mCount > 0)
        {
            Camera.main.transform.localPosition += mCameraVector3;
        }
    }

    private Vector3 GetCameraPos(float CameraSize)
    {
        Vector3 vCameraPos = new Vector3();
        int Xpos;
        int Ypos;
        if (DisplayMap.mTarget != null)
        {
            // Aims at the target's pixel position shifted by 24 in x and -24 in y, or at the map
            // origin when there is no target.
            Xpos = DisplayMap.mTarget.mPixelPositionX + 24;
            Ypos = DisplayMap.mTarget.mPixelPositionY - 24;
        }
        else
        {
            Xpos = 0;
            Ypos = 0;
        }

        int nWidthPixel = (int)(DisplayMap.mWidth * CameraSize);
        int nHeightPixel = (int)(DisplayMap.mHeight * CameraSize);
        //左上角
        if (Xpos < nWidthPixel)
        {
            Xpos = nWidthPixel;
        }

        if (Ypos < nHeightPixel)
        {
            Ypos = nHeightPixel;
        }

        if (mDisplayGround.mMapRealWidth < nWidthPixel * 2)
        {
            Xpos = mDisplayGround.mMapRealWidth / 2;
        }
        else if (Xpos > mDisplayGround.mMapRealWidth - nWidthPixel)
        {
            Xpos = mDisplayGround.mMapRealWidth - nWidthPixel;
        }

        if (mDisplayGround.mMapRealHeight < nHeightPixel * 2)
        {
            Ypos = mDisplayGround.mMapRealHeight / 2;
        }
        else if (Ypos > mDisplayGround.mMapRealHeight - nHeightPixel)
        {
            Ypos = mDisplayGround.mMapRealHeight - nHeightPixel;
        }
        // y is negated because pixel y grows downward while world y grows upward; z is kept so the
        // camera depth does not change.
        vCameraPos = new Vector3(Xpos,
                                        -Ypos,
                                        Camera.main.transform.localPosition.z);

        return vCameraPos;
    }
}
