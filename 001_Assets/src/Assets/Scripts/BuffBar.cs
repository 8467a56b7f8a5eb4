/*
 * Keeps one icon per buff state under this object in step with the list passed to ShowBuffs. It
 * removes icons whose state is gone, adds icons for new states, then lays all of them out in a row
 * mGap apart. Icons are keyed by state id, so repeated ids in the list give one icon.
 */
using UnityEngine;
using System.Collections.Generic;

// The main player's buff icons (GameMsgReceive.Buff): one icon per state the server lists in mStatus.
public class BuffBar : MonoBehaviour
{
    public GameObject mBuffItemPrefab;          // an icon with a UISprite
    public string mSpritePrefix = "buff_";      // sprite of state n: prefix + n
    public float mGap = 40f;

    private Dictionary<int, GameObject> mItems = new Dictionary<int, GameObject>();

    public void ShowBuffs(IEnumerable<int> states)
    {
        // Copied into a list so it can be searched with Contains and walked more than once.
        List<int> wanted = new List<int>(states);
        List<int> gone = new List<int>();
        // Removals are collected first because mItems can't be modified while its keys are being
        // enumerated.
        foreach (int state in mItems.Keys)
        {
            if (!wanted.Contains(state))
                gone.Add(state);
        }
        foreach (int state in gone)
            RemoveBuffItem(state);
        foreach (int state in wanted)
        {
            if (!mItems.ContainsKey(state))
                AddBuffItem(state);
        }
        Reposition();
    }

    void AddBuffItem(int state)
    {
        // Without a prefab a bare object is made; it has no UISprite, so only its name marks the
        // state.
        GameObject go = mBuffItemPrefab != null ? Instantiate(mBuffItemPrefab) as GameObject : new GameObject();
        go.name = "buff" + state;
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null)
            sprite.spriteName = mSpritePrefix + state;
        mItems[state] = go;
    }

    void RemoveBuffItem(int state)
    {
        Destroy(mItems[state]);
        mItems.Remove(state);
    }

    void Reposition()
    {
        // Positions follow the dictionary's enumeration order; with a gap of 40, three icons sit
        // at x 0, 40 and 80.
        int i = 0;
        foreach (GameObject go in mItems.Values)
            go.transform.localPosition = new Vector3(i++ * mGap, 0f, 0f);
    }

    public void RemoveAllBuffItem()
    {
        foreach (GameObject go in mItems.Values)
        {
            if (go != null)
                Destroy(go);
        }
        mItems.Clear();
    }
}
