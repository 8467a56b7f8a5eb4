/*
 * Resolves item definitions by type id or by name from the shared mItemDesp2 cache, and calls the
 * callback synchronously on a hit. On a miss it starts a coroutine that asks Global.mInterClient
 * for the definition and polls the cache every half second. After six tries it gives up without
 * calling back. Every callback goes through SafeCallBack, which drops it if the delegate's target
 * or a UnityEngine.Object param was destroyed in the meantime. Start registers the instance with
 * EquipUtil so static callers can reach it.
 */
using System;
using System.Collections;
using UnityEngine;
using InterMsg;


/// <summary>
/// 可以获得网络物品
/// </summary>
public class EquipUtilHelper : MonoBehaviour
{
    void Start()
    {
        EquipUtil.helper = this;
    }

    //外部调用的通过typeID回去ItemDef
    public void HelpGetDesp(int typeID, GetDespCallBack callback, object param)
    {
        // Checks the cache under the same lock the other readers use. On a hit it returns before
        // any coroutine starts.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeID))
            {
                InterItemDef itemDef = Global.mInterClient.mItemDesp2[typeID];
                SafeCallBack(callback, itemDef, param);
                return;
            }
        }

        StartCoroutine(GetDespImpl(typeID, callback, param));
    }

    //这里面会一直等到获得为止，多次失败后就终止
    IEnumerator GetDespImpl(int typeID, GetDespCallBack callback, object param)
    {
        int times = 0;
        while (true)
        {
            // Re-checked at the top of every pass, so a definition delivered during a wait ends
            // the loop before another request is sent.
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeID))
                break;

            //从网络获取物品	
            Global.mInterClient.GetItemDesp(typeID, string.Empty);
            yield return new WaitForSeconds(0.5f);

            times++;
            // times reaches 6 after the sixth wait, so a missing definition costs six requests and
            // about three seconds before the coroutine ends with no callback.
            if (times > 5)
            {
                ErrorDubug(typeID.ToString());
                yield break;
            }
        }
        InterItemDef itemDef = Global.mInterClient.mItemDesp2[typeID];
        SafeCallBack(callback, itemDef, param);
    }


    //外部调用的通过名字回去ItemDef
    //这里为了图简单，就是一个循环找，因为这个接口的使用较少
    public void HelpGetDesp(string name, GetDespCallBack callback, object param)
    {
        lock (Global.mInterClient.mItemDesp2)
        {
            InterItemDef itemDef = TryGetItemDef(name);
            if (itemDef != null)
            {
                SafeCallBack(callback, itemDef, param);
                return;
            }
        }

        StartCoroutine(GetDespImpl(name, callback, param));
    }

    //这里面会一直等到获得为止，多次失败后就终止
    IEnumerator GetDespImpl(string name, GetDespCallBack callback, object param)
    {
        InterItemDef itemDef = null;
        int times = 0;
        while (true)
        {
            // A name lookup re-scans the whole cache on each pass. The request sends type id 0
            // together with the name.
            itemDef = TryGetItemDef(name);
            if (itemDef != null)
                break;


            //从网络获取物品	
            Global.mInterClient.GetItemDesp(0, name);
            yield return new WaitForSeconds(0.5f);

            times++;
            if (times > 5)
            {
                ErrorDubug(name);
                yield break;
            }
        }
        SafeCallBack(callback, itemDef, param);
    }


    //想mItemDesp2中获得解释，有则返回，没有就返回null
    InterItemDef TryGetItemDef(string name)
    {
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach(InterItemDef it in Global.mInterClient.mItemDesp2.Values)
            {
                // Returns the first definition whose name matches exactly, so duplicate names
                // resolve to whichever entry the dictionary enumerates first.
                if (it.mName.Equals(name))
                {
                    return it;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 如果没有销毁，才调用回调
    /// </summary>
    void SafeCallBack(GetDespCallBack callback, InterItemDef itemDef, object param)
    {
        if (callback == null)
            return;

        if (!ShouldCallbackBeCalled(callback))
            return;
        if (!ShouldParamNotBeDestroyed(param))
            return;

        callback(itemDef, param);
    }

    //1.如果是静态方法，不能销毁，所以必须回调。
    //2.如果是非静态方法，则需要判定是不是已经销毁
    bool ShouldCallbackBeCalled(GetDespCallBack callback)
    {
        // A destroyed UnityEngine.Object compares equal to null through Unity's overridden Equals.
        // An instance callback on a destroyed component is therefore skipped, while a static
        // method is always called.
        if (callback.Method.IsStatic || (callback.Target != null && !callback.Target.Equals(null)))
            return true;
        return false;
    }

    //1.如果是UnityEngine.Object的子类，则需要判定是不是已经销毁
    //2.如果不是，则返回true
    bool ShouldParamNotBeDestroyed(object param)
    {
        // Non-Unity params, including null, always pass; only a destroyed Unity object blocks the
        // callback.
        if (param is UnityEngine.Object)
        {
            UnityEngine.Object obj = param as UnityEngine.Object;
            if (obj == null || obj.Equals(null))
                return false;

            return true;
        }

        return true;
    } 

    //出错报告
    void ErrorDubug(string content)
    {
    }

    public delegate void GetDespCallBack(InterItemDef itemDef, object param);
}
