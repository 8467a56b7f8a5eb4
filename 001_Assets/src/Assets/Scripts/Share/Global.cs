using System;
using System.IO;
using UnityEngine;
using GarteRel;
using InterMsg;

// The game's shared state: the connection, the two message hubs, the settings (config's, copied again by
// DisplayGround.Awake and changed by the server list), fonts and sounds the UI sets up, and small helpers.
public static class Global
{
    // uiToui numbers of the item-tip panels (ActivateTips, ActivityTips, ChangItemTips)
    public enum EMessageType
    {
        EMT_OpenActivateTip = (int)UIMessage.SKILLEFFECT_OPEN,   // param SkillID/Pos: the new skill flies to the rotary
        EMT_CloseActivateTip = (int)UIMessage.AVATIPS_OUT,
        EMT_CloseActivityTip = (int)UIMessage.ACTIPS_OUT,
        EMT_CloseChangItemTip = (int)UIMessage.CITIPS_OUT,
    }

    // NetLoadData.LoadData tags of icon loads
    public enum ELocalFileType
    {
        elft_ItemType = UIMsgType.AllITEM_ICON,
        elft_SkillPic = UIMsgType.SKILLPANEL_ICONLOAD,
    }

    public static InterClient mInterClient;
    public static GameObject mUIReceive;        // "Game"'s UIMsgReceive (set in its Awake)
    public static GameObject mGameReceive;      // "Game"'s GameMsgReceive (set in its Awake)
    public static NetLoadData netload = new NetLoadData();

    // settings
    public static string APP_Path = config.APP_Path;
    public static string AF_PATH = config.AF_PATH;
    public static string ASSERT_PATH = config.ASSERT_PATH;
    public static string INTER_ASSET_PATH = config.INTER_ASSET_PATH;
    public static string platAsset = config.PlatAsset;
    public static string server = config.server;
    public static string serverIP = config.serverIP;
    public static int serverPort = config.serverPort;
    public static string serverRes = config.serverRes;
    public static string serverkey = config.serverkey;
    public static TextureFormat TextureFormatMode = config.TextureFormatMode;

    // UI assets (UIMsgReceive.Awake/Start)
    public static UIAtlas ItemAtlas;
    public static UIFont mFont14;
    public static UIFont RankFont;
    public static UIFont ShouChongFont;
    public static UIFont LiBaoMoney;
    public static UIFont QiangHuaFont;
    public static UIFont UpGradeFont;
    public static AudioSource UIOpen;
    public static AudioClip buttonsound;
    public static AudioClip interfacesound;
    public static AudioClip mTabClickSound;

    // state
    public static bool YinXiaoIsOn = true;      // sound effects on
    public static int lastChatType = 1;
    public static string saveLastWords = string.Empty;
    public static string saveLastName = string.Empty;
    public static int eightDiagramsLeftMin;
    public static int isChild;                  // anti-addiction: sent with UpdateChinaLimit

    const int BAG_SIZE = 50;                    // bag positions 0..49
    static Texture2D mBlankBg;

    // a short message to the player: the floating tip (uiToui TSTIPS, as the mall sends its own)
    public static void Alert(string msg)
    {
        Debug.Log(msg);
        if (mUIReceive == null)
            return;
        Msgparam param = new Msgparam((int)UIMessage.TSTIPS);
        param.param = msg;
        mUIReceive.SendMessage("uiToui", param);
    }

    public static void OpenCloseSound()
    {
        PlaySound(buttonsound);
    }

    public static void UIOpenSound()
    {
        PlaySound(interfacesound);
    }

    public static void PlayTabSound()
    {
        PlaySound(mTabClickSound);
    }

    static void PlaySound(AudioClip clip)
    {
        if (!YinXiaoIsOn || UIOpen == null || clip == null || !UIOpen.enabled)
            return;
        UIOpen.clip = clip;
        UIOpen.Play();
    }

    public static Texture2D byte2texture(byte[] data)
    {
        if (data == null)
            return null;
        Texture2D tex = new Texture2D(2, 2, TextureFormatMode, false);     // blank when data is no image
        tex.LoadImage(data);
        return tex;
    }

    // an image shipped as a TextAsset under Resources
    public static Texture TextAssetToTexture(string path)
    {
        TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if (asset == null)
            return null;
        return byte2texture(asset.bytes);
    }

    public static Texture2D getBlankBg()
    {
        if (mBlankBg == null)
        {
            mBlankBg = new Texture2D(2, 2);
            Color[] clear = new Color[4];
            for (int i = 0; i < clear.Length; i++)
                clear[i] = new Color(0f, 0f, 0f, 0f);
            mBlankBg.SetPixels(clear);
            mBlankBg.Apply();
        }
        return mBlankBg;
    }

    public static byte[] ReadBytes(string path)
    {
        if (!File.Exists(path))
            return null;
        return File.ReadAllBytes(path);
    }

    public static void WriteBytes(string path, byte[] data)
    {
        if (data == null)
            return;
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            Directory.CreateDirectory(dir);
        File.WriteAllBytes(path, data);
    }

    // host of the web server the data files come from (the scripts build "http://" + it + "/asset/...")
    public static string GetBestIP()
    {
        Uri uri;
        if (!string.IsNullOrEmpty(serverRes) && Uri.TryCreate(serverRes, UriKind.Absolute, out uri))
            return uri.Host;       // the callers add the port of the service (":83" for getjson.php)
        return serverIP;
    }

    // the server's html of a tip as NGUI text (line breaks, colours)
    public static string TipStringFilter(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", "[-]");
        }
        return desp;
    }

    public static bool IsBagFull()
    {
        if (mInterClient == null || mInterClient.mMainCharacter == null)
            return false;
        lock (mInterClient.mMainCharacter.mItems)
        {
            for (int i = 0; i < BAG_SIZE; i++)
            {
                if (!mInterClient.mMainCharacter.mItems.ContainsKey(i))
                    return false;
            }
        }
        return true;
    }
}
