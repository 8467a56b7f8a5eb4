/*
 * On click, sends "Stat_Click" with ButtonId to _Target.
 */
using UnityEngine;

public class AttributeStatItem : MonoBehaviour {

    public int ButtonId;
    public UISprite ItemBg;
    public GameObject _Target;

    void OnClick()
    {
       
        _Target.SendMessage("Stat_Click", ButtonId);
    }

}
