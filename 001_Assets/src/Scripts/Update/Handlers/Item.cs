/*
 * When clicked, sends target the name text, then the price text, then a bare item_click message.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public UILabel NAME;
    public UILabel PRICE;
    public GameObject target;
    void OnClick()
    {
        target.SendMessage("itemname_click", NAME.text);
        target.SendMessage("itemgold_click", PRICE.text);
        target.SendMessage("item_click");
    }
}
