/*
 * Runs the UI-settings tab: which side the shortcut controls sit on, plus two sliders for the game
 * camera size and the UI camera size. Update applies the sliders to the cameras every frame and
 * saves the sizes to PlayerPrefs and DisplayMap. InitSlider turns saved sizes back into slider
 * positions, so the two formulas must stay inverses. A direction click flips the static flag and
 * tells the game panel at once; the next Update saves the side and swaps the panels.
 */
using UnityEngine;

public class UISettingPanel : MonoBehaviour
{
    public int SettingsPanelStatus ;

    public UIToggle[] checkBox;

    public GameObject[] ChangeDirPanel;

    /// <summary>
    /// Static, so other code can read the side without an instance; true means left.
    /// </summary>
    public static bool isLeftDir=true;

    public static bool isShowJoystick;

    public static bool isCheckJoystatic;

    private bool isChangDir;

    private GamePanelController gameController;

    public UISlider GameSlider;

    public UISlider UISlider;
   
    private Recieve m_recieve;

    public UISprite mLeftOrRightSP;

    private UIMsgReceive _uiMsgRec;

    void Start()
    {

        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        m_recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        gameController = FindObjectOfType(typeof(GamePanelController)) as GamePanelController;
        isChangDir = false;
        isShowJoystick = true;
        isCheckJoystatic = false;
        // Positions the sliders from the saved sizes before the first Update copies them into the
        // cameras.
        InitSlider();
        

       
        // 如果为 （快捷键在右边）
        if (PlayerPrefs.GetInt("isLeftDir") == 1)
        {
            // A stored 1 means the shortcuts are on the right; an unset key reads as 0, which
            // gives left.
            isLeftDir = false;
            ChangeDirPanel[0].SetActive(true);
            ChangeDirPanel[1].SetActive(false);
            mLeftOrRightSP.spriteName = "you";
        }
        // 否则为 （快捷输入在左边）
        else
        {
            isLeftDir = true;
            ChangeDirPanel[1].SetActive(true);
            ChangeDirPanel[0].SetActive(false);
            mLeftOrRightSP.spriteName = "zuo";
        }
    }

    void Update()
    {
        // 改变快捷键方向
        if (isChangDir)
        {
            if (!isLeftDir)
            {              
                PlayerPrefs.SetInt("isLeftDir", 1);
                ChangeDirPanel[0].SetActive(true);
                ChangeDirPanel[1].SetActive(false);
                mLeftOrRightSP.spriteName = "you";
            }
            else
            {
                PlayerPrefs.SetInt("isLeftDir", 0);
                ChangeDirPanel[1].SetActive(true);
                ChangeDirPanel[0].SetActive(false);
                mLeftOrRightSP.spriteName = "zuo";
            }
            isChangDir = false;
        }
        // The UI size is the slider value divided by 3 plus the minimum, so a slider at 0.6 gives
        // the minimum plus 0.2. It is only written when the camera's size differs.
        if (UICamera.mainCamera.orthographicSize != UISlider.sliderValue / 3 + UIMsgReceive.mUICameraMinSize)
        {
            UICamera.mainCamera.orthographicSize = UISlider.sliderValue / 3 + UIMsgReceive.mUICameraMinSize;
            PlayerPrefs.SetFloat("UICameraSize", UISlider.sliderValue / 3 + UIMsgReceive.mUICameraMinSize);
            DisplayMap.ChangeCameraParam = PlayerPrefs.GetFloat("UICameraSize");
            DisplayMap.UICameraSize = DisplayMap.ChangeCameraParam;
        }
        // Maps slider 0 to 1 onto sizes 0.1 to 0.7 (value times 0.6 plus 0.1, so 0.5 gives 0.4),
        // written every frame.
        Camera.main.orthographicSize = GameSlider.sliderValue * 10f*0.06f + 0.1f;
        DisplayMap.GameCameraSize = Camera.main.orthographicSize;
        PlayerPrefs.SetFloat("GameCameraSize",GameSlider.sliderValue * 10f*0.06f + 0.1f);
    }



    // 改变方向.
    public void ChangDirButton_Click()
    {
        isChangDir = true;      
        isLeftDir = !isLeftDir;
        // The joystick side is sent right away; saving it waits for the next Update.
        gameController.SendMessage("ChangJoystaic", isLeftDir);
    }

    // 恢复默认.
    public void comeback_Click()
    {
        // Returns to left through the normal click path, so the game panel is told as well.
        if (!isLeftDir)
        {
            ChangDirButton_Click();
        }

        // A height-to-width ratio between 0.53 and 0.58 (1080 over 1920 is 0.5625) uses 1.16; any
        // other ratio uses 1.1.
        float xy = (float)Screen.height / (float)Screen.width;
        if (xy > 0.53f && xy < 0.58f)
        {
            DisplayMap.ChangeCameraParam = 1.16f;
            DisplayMap.UICameraSize = 1.16f;
            PlayerPrefs.SetFloat("UICameraSize", DisplayMap.ChangeCameraParam);
        }
        else
        {
            DisplayMap.ChangeCameraParam = 1.1f;
            DisplayMap.UICameraSize = 1.1f;
            PlayerPrefs.SetFloat("UICameraSize", DisplayMap.ChangeCameraParam);
        }

        // This works out to 341.25 divided by the screen height, so 1080 gives about 0.316,
        // clamped next to 0.1 through 0.7. Heights under 487.5 hit the upper bound.
        DisplayMap.GameCameraSize = 0.5f / ((Screen.height / 7f) / 97.5f);
        DisplayMap.GameCameraSize = DisplayMap.GameCameraSize > 0.7f ? 0.7f : DisplayMap.GameCameraSize;
        DisplayMap.GameCameraSize = DisplayMap.GameCameraSize < 0.1f ? 0.1f : DisplayMap.GameCameraSize;
        PlayerPrefs.SetFloat("GameCameraSize", DisplayMap.GameCameraSize);
        // Moves both sliders to the new sizes; Update then applies them to the cameras.
        InitSlider();
        Global.Alert("已恢复默认");
    }

    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }

    // 初始化滑动条
    private void InitSlider()
    {
        // A stored size outside 0.1 to 0.7, including an unset 0, is replaced by DisplayMap's
        // value. Subtracting 0.1 and dividing by 0.6 reverses Update, so 0.4 gives 0.5.
        if (PlayerPrefs.GetFloat("GameCameraSize") > 0.7f || PlayerPrefs.GetFloat("GameCameraSize") < 0.1f)
        {
            PlayerPrefs.SetFloat("GameCameraSize", DisplayMap.GameCameraSize);
            GameSlider.sliderValue = (DisplayMap.GameCameraSize - 0.1f) / 0.06f / 10f;
        }
        else
        {
            GameSlider.sliderValue = ((PlayerPrefs.GetFloat("GameCameraSize") - 0.1f) / 0.06f / 10f);
        }

        // The same is done for the UI size, bounded by the receiver's min and max; multiplying by
        // 3 reverses Update's division.
        if (PlayerPrefs.GetFloat("UICameraSize") > UIMsgReceive.mUICameraMaxSize || PlayerPrefs.GetFloat("UICameraSize") < UIMsgReceive.mUICameraMinSize )
        {
            PlayerPrefs.SetFloat("UICameraSize", DisplayMap.UICameraSize);
            UISlider.sliderValue = ((DisplayMap.UICameraSize - UIMsgReceive.mUICameraMinSize) * 3);
        }
        else
        {
            UISlider.sliderValue = ((PlayerPrefs.GetFloat("UICameraSize") - UIMsgReceive.mUICameraMinSize) * 3);
        }
    }
}
