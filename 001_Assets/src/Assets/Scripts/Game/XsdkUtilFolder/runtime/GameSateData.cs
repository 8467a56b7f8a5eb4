/*
 * Keeps a ManagerData object and its XML text in ResVersion.xml. SaveData stamps fixed version and
 * description values, serializes them and writes the file; LoadData reads the file and replaces
 * myData only when the text is non-empty. Awake must run first so myData exists.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class GameSateData : MonoBehaviour
{
    public ManagerData myData;
    private String _data;


    void Awake()
    {
        myData = new ManagerData();
    }

    public String Data
    {
        get { return _data; }
        set { _data = value; }
    }

  
    public  void SaveData()
    {
        ManageData();
        _data = GameStateXML.SerializeObject(myData, "ManagerData");

        GameStateXML.CreateXML("ResVersion.xml", _data);
        Debug.Log(_data);
    }

    // 管理更新的数据
    public void ManageData()
    {
        myData.info.version = "1.0.0";
        myData.info.description = "检测到最新资源，请及时更新！";
    }

    public void LoadData()
    {
        _data = GameStateXML.LoadXML("ResVersion.xml");
        if (_data.ToString() != String.Empty)
        {
            myData = (ManagerData)GameStateXML.DeserializeObject(_data, "ManagerData");
        }
        Debug.Log(_data);
    }
}
