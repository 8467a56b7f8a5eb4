/*
 * Holds two static tables shared by every instance. I_Color maps item-tooltip keys to hex colour
 * strings and is filled in Start. CoordinateDate maps integer ids to x,y pairs loaded from the
 * EquipInside data. LoadEquipInside starts a coroutine that reads an integer version from the
 * server and compares it with the cached copy under Global.APP_Path. It downloads and caches the
 * data when the cache is missing, unreadable or older, and otherwise parses the cached file.
 * Entries are separated by ';', and each holds three '#' fields: id, x and y.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Text;
using System.Collections.Generic;
using InterMsg;
using System.Xml.XPath;

public class coordinate : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Assigning by indexer overwrites existing keys, so running Start again does not throw.
        I_Color["i_name"]="fedc33";
        I_Color["i_name_upgrade_lv"]="ffffff";
        I_Color["i_weight"]="ffffff";
        I_Color["i_flag"]="ccbb77";
        I_Color["i_sell_price"]="dc9855";
        I_Color["i_desp"]="ffff00";
        I_Color["i_need_ok"]="00ff00";
        I_Color["i_need_fail"]="ff0000";
        I_Color["i_duration"]="ffffff";
        I_Color["i_domain_base"]="87ba55";
        I_Color["i_value_base"]="ffffff";
        I_Color["i_validate"]="ffffff";
        I_Color["i_upgrade_star"]="ffff00";
        I_Color["i_value_add"]="3386b9";
        I_Color["i_domain_adv"]="ed6655";
        I_Color["i_value_jiping"]="3386b9";
        I_Color["i_value_upgrade"]="87ba55";
        I_Color["i_title_upgrade"]="ccbb77";
        I_Color["i_title_jiping"]="ccbb77";
        I_Color["i_title_plus_succ"]="ffff00";
        I_Color["i_title_plus_fail"]="aaaaaa";
        I_Color["i_value_plus_succ"]="ffffff";
        I_Color["i_value_plus_fail"]="aaaaaa";
        I_Color["i_domain_plus_succ"]="ffff00";
        I_Color["i_domain_plus_fail"]="aaaaaa";
        I_Color["i_invalidate"] = "ffffff";
        I_Color["i_power"] = "ff9900";
	}
	
    /// <summary>
    /// Stays empty until a load finishes; once it has entries, LoadEquipInside does nothing.
    /// </summary>
    public static Dictionary<int,Vector2> CoordinateDate = new Dictionary<int, Vector2>();

    public static Dictionary<string, string> I_Color = new Dictionary<string, string>();

    public void LoadEquipInside()
    {
        // A load still in progress leaves the table empty, so a second call restarts it.
        if (CoordinateDate.Count > 0)
        {
            return;
        }

        // Stopping by name ends a run that was started by name, so only one load runs at a time.
        StopCoroutine("NetLoadEquipInside");//强制停止线程
        StartCoroutine("NetLoadEquipInside");
    }

    IEnumerator NetLoadEquipInside()
    {
        // The server version is always fetched first, and its bytes are cached later together with
        // the data.
        WWW GetNetVer = new WWW("http://" + Global.GetBestIP() + "/asset/3kcq/data/xml/EquipInside/EquipInsideVer.txt");
        yield return GetNetVer;

        bool loadNetData = false;

        // With no cached version file, the data is always downloaded.
        if (File.Exists(Global.APP_Path + @"/cache/xml/EquipInside/EquipInsideVer.txt"))
        {
            WWW GetLocalVer = new WWW("file://" + Global.APP_Path + @"/cache/xml/EquipInside/EquipInsideVer.txt");
            yield return GetLocalVer;

            if (GetLocalVer.error != null)
            {
                loadNetData = true;
            }
            else
            {
                try
                {
                    int netVer = 0;
                    int localVer = 0;

                    // Empty or non-numeric text leaves the version at 0. A server version of 5
                    // against a local 4 means download; equal versions use the cache.
                    if (Encoding.UTF8.GetString(GetNetVer.bytes, 0, GetNetVer.bytes.Length) != string.Empty)
                        int.TryParse(Encoding.UTF8.GetString(GetNetVer.bytes, 0, GetNetVer.bytes.Length), out netVer);
                    if (Encoding.UTF8.GetString(GetLocalVer.bytes, 0, GetLocalVer.bytes.Length) != string.Empty)
                        int.TryParse(Encoding.UTF8.GetString(GetLocalVer.bytes, 0, GetLocalVer.bytes.Length), out localVer);

                    if (netVer > localVer)
                    {
                        loadNetData = true;
                    }
                }
                catch (Exception)
                {
                    // Any exception while decoding or comparing the versions also forces a
                    // download.
                    loadNetData = true;
                }
            }
        }
        else
        {
            loadNetData = true;
        }

        if (loadNetData == true)
        {
            WWW www = new WWW("http://" + Global.GetBestIP() + "/asset/3kcq/data/xml/EquipInside/EquipInside.txt");
            yield return www;

            // On a failed download, it waits 5 seconds and starts a new run that repeats the
            // version check. This repeats for as long as the error lasts.
            if (www.error != null)
            {
                yield return new WaitForSeconds(5);
                StartCoroutine("NetLoadEquipInside");

            }
            else
            {
                string data = www.text;
                // For example, "7#12#-3;8#0#5;" gives two entries, and id 7 maps to (12, -3).
                string[] _arr = data.Trim().Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                int key = 0;
                int _x = 0;
                int _y = 0;
                // Because the loop runs backwards, the earliest entry for a repeated id is written
                // last and wins.
                for (int i = _arr.Length - 1; i >= 0; i--)
                {

                    string[] _str = _arr[i].Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    // A field that does not parse becomes 0.
                    int.TryParse(_str[0], out key);
                    int.TryParse(_str[1], out _x);
                    int.TryParse(_str[2], out _y);
                    CoordinateDate[key] = new Vector2(_x, _y);

                }
                // The version and data are cached only after parsing, so the next run sees a
                // matching version.
                Global.WriteBytes(Global.APP_Path + @"/cache/xml/EquipInside/EquipInsideVer.txt", GetNetVer.bytes);
                Global.WriteBytes(Global.APP_Path + @"/cache/xml/EquipInside/EquipInside.txt", www.bytes);
            }
        }
        else
        {
            // If the cached file cannot be read, nothing is loaded and there is no retry; the
            // table stays empty, so a later LoadEquipInside call tries again.
            WWW www = new WWW("file://" + Global.APP_Path + @"/cache/xml/EquipInside/EquipInside.txt");
            yield return www;

            if (www.error == null)
            {
                string data = www.text;
                string[] _arr = data.Trim().Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                int key = 0;
                int _x = 0;
                int _y = 0;
                for (int i = _arr.Length - 1; i >= 0; i--)
                {

                    string[] _str = _arr[i].Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    int.TryParse(_str[0], out key);
                    int.TryParse(_str[1], out _x);
                    int.TryParse(_str[2], out _y);
                    CoordinateDate[key] = new Vector2(_x, _y);

                }
            }
        }
    }
}
