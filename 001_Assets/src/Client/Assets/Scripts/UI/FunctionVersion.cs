/*
 * Tracks per-feature version numbers to tell whether a feature has something new. A bundled
 * version file is loaded at Start and a server copy on RequestNetVersion, both through WWW into
 * static dictionaries. HasNew compares the server number with the one last acknowledged in
 * PlayerPrefs, which defaults to the bundled number, and UpdateVersion acknowledges it. Both
 * downloads must have finished before the static lookups are used.
 */
using Logic;
using DataStore;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using LitJson;
   
    public class FunctionVersion : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. RequestNetVersion calls through it, so the component must be awake first.
        /// </summary>
        public static FunctionVersion instance;
        string apkVersionXmlPath = string.Empty;
        string NewFunctionXmlURL = string.Empty;

        static Dictionary<string, int> NewVerions;
        static Dictionary<string, int> ApkVerions;



        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            apkVersionXmlPath = config.ASSERT_PATH + "xml/FunctionVersion.xml";

            StartCoroutine(LoadApkVersionXml(apkVersionXmlPath));
        }

        public static void RequestNetVersion()
        {
            instance.GetNewVersion();
        }

        public void GetNewVersion()
        {
            NewFunctionXmlURL = "http://" + Global.GetBestIP() + "/asset/3kcq/data/xml/FunctionVersion.xml";

            StartCoroutine(LoadNewVersionXml(NewFunctionXmlURL));
        }
        public static int getCachedVersion(string functionName)
        {
            // The dictionary is null until its load finishes, and a name missing from the file
            // makes the indexer throw KeyNotFoundException.
            return PlayerPrefs.GetInt(functionName, ApkVerions[functionName]);
        }
        public static int getNewVersion(string functionName)
        {
            return NewVerions[functionName];
        }

        public static void UpdateVersion(string functionName)
        {
            // After this call, HasNew returns false until the server number rises again.
            PlayerPrefs.SetInt(functionName, NewVerions[functionName]);
        }

        public static bool HasNew(string functionName)
        {
            // With bundled 2, server 3 and nothing stored, 3 > 2 gives true.
            return (getNewVersion(functionName) > getCachedVersion(functionName));
        }

        IEnumerator LoadApkVersionXml(string url)
        {
            WWW getVersion = new WWW(url);
            yield return getVersion;

            ApkVerions = loadVersionXml(getVersion.text);
        }

        IEnumerator LoadNewVersionXml(string url)
        {
            WWW getVersion = new WWW(url);
            yield return getVersion;

            NewVerions = loadVersionXml(getVersion.text);
        }

        Dictionary<string, int> loadVersionXml(string xml)
        {
            // Whatever the file is named, the text is parsed as JSON: Root holds Ver, an array of
            // objects with "name" and a string "version".
            Dictionary<string, int> versions = new Dictionary<string, int>(50);

            string name = string.Empty;
            int version = 0;

            if (!string.IsNullOrEmpty(xml))
            {
                try
                {
                    JsonData _root = JsonMapper.ToObject(xml);

                    if (_root != null && LoginController.JsonDataContainsKey(_root, "Root"))
                    {
                        JsonData _root1 = _root["Root"];
                        if (_root1 != null && LoginController.JsonDataContainsKey(_root1, "Ver"))
                        {
                            JsonData _root2 = _root1["Ver"];
                            if (_root2 != null)
                            {
                                for (int i = 0; i < _root2.Count; i++)
                                {
                                    JsonData _root3 = _root2[i];
                                    if (LoginController.JsonDataContainsKey(_root3, "name"))
                                    {
                                        name = (string)_root3["name"];
                                    }
                                    if (LoginController.JsonDataContainsKey(_root3, "version"))
                                    {
                                        // A version that does not parse becomes 0. A missing key
                                        // keeps the name or version from the previous entry.
                                        int.TryParse((string)_root3["version"], out version);
                                    }
                                    // A repeated name makes Add throw. The empty catch then ends
                                    // the loop, and the entries added before it are returned.
                                    versions.Add(name, version);
                                }
                            }
                          
                        }

                    }

                }
                catch
                {

                }
            }

            return versions;
        }
    }
