/*
 * Holds static path, server and build settings for the game, building asset locations from Unity's
 * streaming-assets folder and a remote resource base, each under an "android" subfolder.
 */
using System.Security.Cryptography;
using UnityEngine;


public class config
{
    public static string APP_Path = Application.persistentDataPath;
    public static string ASSERT_PATH = Application.streamingAssetsPath + "/" + "android" + "/";
    public static string LOGO_PATH = Application.streamingAssetsPath + "/" + "android" + "/" + "logo/LOGO.png";
    public static string ICON_PATH = Application.streamingAssetsPath;
    public static TextureFormat TextureFormatMode = TextureFormat.ATC_RGBA8;

    public static string AF_PATH = "/" + "android" + "/";
    public static string serverRes = "http://res.example/game/";
    /// <summary>
    /// Built once from serverRes during static initialization, so changing serverRes later leaves
    /// this path unchanged.
    /// </summary>
    public static string PlatAsset = serverRes + "data/" + "android" + "/";
    public static bool SongShen = false;
    public static bool NeedDecode = true;

	public static string server = "http://192.168.1.28:5001/game_login2.php";

    public static int serverPort = 7867;
	public static string serverIP = "192.168.1.28";
	public static string serverkey = "YOUR_SERVER_KEY";

	public const string cdn_address_json = "https://res.example/game/xml/address_new.json";
	
    /// <summary>
    /// Gives "data/map/android/", a relative path rather than one under APP_Path.
    /// </summary>
    public static string INTER_ASSET_PATH = "data/map" + AF_PATH;
    public static string VDM_PATH = "data/vdm/";
    
    public const string default_ip = "203.0.113.10";
}
