/*
 * Shows and stores three music settings (all music off, game music, incidental sound) and passes
 * them to the shared UIMsgReceive through its Up and Down flags. Each click handler only writes
 * PlayerPrefs and then calls CheckAllSound, which rereads the keys. CheckAllSound sets the check
 * boxes, the receiver flags and Global.YinXiaoIsOn from them.
 */
using UnityEngine;

public class MusicSettingPanel : MonoBehaviour
{
    public GameObject[] checkBox;
    private UIMsgReceive _uiMsgRec;

    void Start()
    {
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        CheckAllSound();
    }

    //检查所有音乐状态
    public void CheckAllSound()
    {
        // 所有音乐选中
        if (PlayerPrefs.GetInt("isAllMusicOff") == 0)
        {
            // An unset key reads as 0, so with no saved keys all three settings come out on.
            checkBox[0].SetActive(false);
            _uiMsgRec.AudioListenerUp = true;
        }
        else if (PlayerPrefs.GetInt("isAllMusicOff") == 1)
        {
            // The all-off case rewrites both other keys to 1 before they are read below, so the
            // game and incidental checks always follow it.
            checkBox[0].SetActive(true);
            _uiMsgRec.AudioListenerDown = true;
            PlayerPrefs.SetInt("isIncidentalMusicOn", 1);
            _uiMsgRec.IncidentalMusicDown = true;
            PlayerPrefs.SetInt("isGameMusicOn", 1);
            _uiMsgRec.GameMusicDown = true;
        }

        // 游戏时背景音乐
        if (PlayerPrefs.GetInt("isGameMusicOn") == 0)
        {
            // For the game and incidental keys, a stored 0 shows the box and sends Up, while 1
            // hides it and sends Down. Any other value changes nothing.
            checkBox[1].SetActive(true);
            _uiMsgRec.GameMusicUp = true;
        }
        else if (PlayerPrefs.GetInt("isGameMusicOn") == 1)
        {
            checkBox[1].SetActive(false);
            _uiMsgRec.GameMusicDown = true;
        }

        // 附属音效

        if (PlayerPrefs.GetInt("isIncidentalMusicOn") == 0)
        {
            checkBox[2].SetActive(true);
            _uiMsgRec.IncidentalMusicUp = true;
            Global.YinXiaoIsOn = true;
        }
        else if (PlayerPrefs.GetInt("isIncidentalMusicOn") == 1)
        {
            checkBox[2].SetActive(false);
            _uiMsgRec.IncidentalMusicDown = true;
            Global.YinXiaoIsOn = false;
        }
    }

    // 关闭音乐.
    public void CloseMusic_Click()
    {
        // A shown all-off box means everything is off, so the click sets all three keys to 0;
        // otherwise all three are set to 1.
        if (checkBox[0].activeSelf)
        {
            PlayerPrefs.SetInt("isAllMusicOff", 0);
            PlayerPrefs.SetInt("isIncidentalMusicOn", 0);
            PlayerPrefs.SetInt("isGameMusicOn", 0);
        }
        else
        {
            PlayerPrefs.SetInt("isAllMusicOff", 1);
            PlayerPrefs.SetInt("isIncidentalMusicOn", 1);
            PlayerPrefs.SetInt("isGameMusicOn", 1);
        }
        CheckAllSound();
    }

    // 游戏背景音乐.
    public void GameMusic_Click()
    {
        if (checkBox[1].activeSelf)
        {
            PlayerPrefs.SetInt("isGameMusicOn", 1);
        }
        else
        {
            // Turning game music back on also clears all-off, because CheckAllSound would
            // otherwise force this key back to 1.
            PlayerPrefs.SetInt("isAllMusicOff", 0);
            PlayerPrefs.SetInt("isGameMusicOn", 0);
          
        }
        CheckAllSound();
    }

    // 附属音效.
    public void IncidentalMusic_Click()
    {
        if (checkBox[2].activeSelf)
        {
            PlayerPrefs.SetInt("isIncidentalMusicOn", 1);
        }
        else
        {
            // As with game music, all-off is cleared, otherwise it would override this key.
            PlayerPrefs.SetInt("isAllMusicOff", 0);
            PlayerPrefs.SetInt("isIncidentalMusicOn", 0);
        }
        CheckAllSound();
    }
    // 恢复默认
    public void comeback_Click()
    {
        // Defaults are 0 on all three keys, the same as unset keys.
        PlayerPrefs.SetInt("isAllMusicOff", 0);
        PlayerPrefs.SetInt("isIncidentalMusicOn", 0);
        PlayerPrefs.SetInt("isGameMusicOn", 0);
        CheckAllSound();
    }

    public void ButtonSound()
    {        
        Global.OpenCloseSound();
    }
}
