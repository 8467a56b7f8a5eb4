using UnityEngine;
using System.Collections.Generic;

// On the "PreLoadSystem" object: loads asset bundles the server names ahead of use (PreLoadAddRes with
// 100000 + n) through AF_Recieve's loader and keeps them. Requests that come before the game scene is
// in (SetAssetPath, called when the first map is shown) wait until then.
public class PreLoadSystem : MonoBehaviour
{
    public string mBundlePrefix = "preload";

    private string mAssetPath = null;
    private List<int> mWaiting = new List<int>();
    private Dictionary<int, Object> mLoaded = new Dictionary<int, Object>();

    public void SetAssetPath()
    {
        mAssetPath = Global.ASSERT_PATH;
        List<int> waiting = new List<int>(mWaiting);
        mWaiting.Clear();
        foreach (int index in waiting)
            PreLoadAsset(index);
    }

    public void PreLoadAsset(int index)
    {
        if (mLoaded.ContainsKey(index))
            return;
        if (mAssetPath == null)
        {
            if (!mWaiting.Contains(index))
                mWaiting.Add(index);
            return;
        }
        AssetInfo info = new AssetInfo(mAssetPath + mBundlePrefix + index + ".assetbundle", OnLoaded, index);
        info.tasktype = TaskType.PANEL;
        GameObject loader = GameObject.Find("AF_Recieve");
        if (loader != null)
            loader.SendMessage("AddAssetJobs", info);
    }

    void OnLoaded(Object asset, object param)
    {
        mLoaded[(int)param] = asset;
    }
}
