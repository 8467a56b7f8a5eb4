/*
 * Holds one map layer's objects in two lists: characters in mObjs and ground effects in
 * mEffectObjs. Callers can find a character by id or by the cell it stands on. The layer also caps
 * how many other players are shown. add_object grants a show slot while UnHideObjs is below
 * DisplayMap.mShowPlayerNum (-1 means no cap), remove_object frees a slot and reassigns every slot
 * through SetHidePlayer, and ShowPlayer applies each player's HideObj together with
 * DisplayMap.PlayerHide to its shield effect and name label. Adding an object also points its
 * mLayer at this layer.
 */
using System.Collections.Generic;
using UnityEngine;

//地图的一层: 层上的角色 (玩家, 怪物, NPC), 地面特效, 按id或格子找对象, 隐藏其他玩家
public class DisplayLayer {
    public bool mSort = false;//加入时按y排序 (远的先画)
    public List<DisplayPixesObject> mObjs = new List<DisplayPixesObject>();//角色 (DisplayGround逐个当作DisplayObjectPlayer更新)
    public List<DisplayObjectEffect> mEffectObjs = new List<DisplayObjectEffect>();//地面特效
    public List<DisplayPixesObject> UnHideObjs = new List<DisplayPixesObject>();//显示中的其他玩家

    /// <summary>
    /// Empties the layer and turns sorting off; objects that were in it keep their mLayer
    /// reference.
    /// </summary>
    public void TheInit() {
        mSort = false;
        mObjs.Clear();
        mEffectObjs.Clear();
        UnHideObjs.Clear();
    }

    public void add_object(DisplayPixesObject obj) {
        if(obj == null) {
            return;
        }
        obj.mLayer = this;
        // Effects go only to mEffectObjs and skip sorting and the show cap; a duplicate effect or
        // character is not added twice.
        DisplayObjectEffect eff = obj as DisplayObjectEffect;
        if(eff != null) {
            if(!mEffectObjs.Contains(eff)) {
                mEffectObjs.Add(eff);
            }
            return;
        }
        if(mObjs.Contains(obj)) {
            return;
        }
        int index = mObjs.Count;
        if(mSort) {
            // Walks back from the end past every object lower on screen, so the new one lands
            // after any with an equal y. Example: ys [10, 30, 50] and a new 30 gives index 2, so
            // the list becomes [10, 30, new 30, 50].
            while(index > 0 && mObjs[index - 1].mPixelPositionY > obj.mPixelPositionY) {
                index--;
            }
        }
        mObjs.Insert(index, obj);
        if(IsOtherPlayer(obj)) {
            // A new player is hidden once the cap is reached. Example: with a cap of 3 and three
            // players already in UnHideObjs, the fourth is hidden; with a cap of 0 every player is
            // hidden.
            obj.HideObj = DisplayMap.mShowPlayerNum != -1 && UnHideObjs.Count >= DisplayMap.mShowPlayerNum;
            if(!obj.HideObj) {
                UnHideObjs.Add(obj);
            }
            ShowPlayer(obj);
        }
    }

    public void remove_object(DisplayPixesObject obj) {
        if(obj == null) {
            return;
        }
        DisplayObjectEffect eff = obj as DisplayObjectEffect;
        if(eff != null) {
            mEffectObjs.Remove(eff);
            return;
        }
        mObjs.Remove(obj);
        // Only freeing a shown slot triggers the reassignment; removing a hidden player leaves the
        // others as they are.
        if(UnHideObjs.Remove(obj)) {
            SetHidePlayer();//空出的名额给被隐藏的玩家
        }
    }

    /// <summary>
    /// Linear search that returns the first character whose mParam equals id; effects are never
    /// returned.
    /// </summary>
    public DisplayPixesObject find_object(uint id) {
        for(int i = 0; i < mObjs.Count; i++) {
            if(mObjs[i] != null && mObjs[i].mParam == id) {
                return mObjs[i];
            }
        }
        return null;
    }

    //站在格子上的对象 (死去的不挡路)
    public DisplayPixesObject find_object_position(int x, int y) {
        for(int i = 0; i < mObjs.Count; i++) {
            DisplayPixesObject obj = mObjs[i];
            if(obj == null || obj.MoveX() != x || obj.MoveY() != y) {
                continue;
            }
            // A dead DisplayObjectPlayer is skipped, so a living object on the same cell behind it
            // in the list can still be found.
            DisplayObjectPlayer player = obj as DisplayObjectPlayer;
            if(player != null && player.mState == DisplayObjectPlayer.STATE_DIE) {
                continue;
            }
            return obj;
        }
        return null;
    }

    //屏蔽其他玩家 (DisplayMap.PlayerHide已设)
    public void Hide_PlayerObj(bool isHide) {
        for(int i = 0; i < mObjs.Count; i++) {
            if(IsOtherPlayer(mObjs[i])) {
                ShowPlayer(mObjs[i]);
            }
        }
    }

    //按显示人数 (DisplayMap.mShowPlayerNum, -1不限) 重新分配显示的玩家
    public void SetHidePlayer() {
        // The slots are rebuilt in mObjs order. Example: with a cap of 2 and four other players,
        // the first two in the list are shown and the last two are hidden.
        UnHideObjs.Clear();
        for(int i = 0; i < mObjs.Count; i++) {
            DisplayPixesObject obj = mObjs[i];
            if(!IsOtherPlayer(obj)) {
                continue;
            }
            obj.HideObj = DisplayMap.mShowPlayerNum != -1 && UnHideObjs.Count >= DisplayMap.mShowPlayerNum;
            if(!obj.HideObj) {
                UnHideObjs.Add(obj);
            }
            ShowPlayer(obj);
        }
    }

    bool IsOtherPlayer(DisplayPixesObject obj) {
        return obj != null && obj.mIsMain != 1 && obj.mObjectType == (int)DisplayObjectType.ObjectType_Ghost;
    }

    //身体由DisplayGameObject.draw按PlayerHide隐藏, 这里管魔法盾和名字
    void ShowPlayer(DisplayPixesObject obj) {
        bool show = !obj.HideObj && !DisplayMap.PlayerHide;
        // Compares with activeSelf first, so SetActive runs only when the state actually changes.
        if(obj.MoFaDunEffect != null && obj.MoFaDunEffect.activeSelf != show) {
            obj.MoFaDunEffect.SetActive(show);
        }
        if(obj.mTextName != null && obj.mTextName.gameObject.activeSelf != show) {
            obj.mTextName.gameObject.SetActive(show);
        }
    }
}
