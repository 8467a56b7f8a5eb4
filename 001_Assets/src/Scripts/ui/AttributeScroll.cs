/*
 * Each frame, pins the sibling UIScrollBar's bar size to 0.2 while LockingSize is set, and sets
 * its Velvovan_IsChange flag.
 */
using UnityEngine;

public class AttributeScroll : MonoBehaviour {
    UIScrollBar Scroll;

    public bool LockingSize = true;

    void Start()
    {
        Scroll = this.GetComponent<UIScrollBar>();
    }

    void Update()
    {
        if (LockingSize)
        {
            Scroll.barSize = 0.2f;
        }
        Scroll.Velvovan_IsChange = true;
    }

}
