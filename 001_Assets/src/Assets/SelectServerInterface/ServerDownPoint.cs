using UnityEngine;

/// <summary>
/// One page dot; Front marks the current page and is toggled by SelectServer.CheckPage.
/// </summary>
public class ServerDownPoint : MonoBehaviour {

    /// <summary>
    /// 定位球
    /// </summary>
    public GameObject Front;
}
