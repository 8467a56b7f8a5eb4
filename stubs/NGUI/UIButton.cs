// Stand-in for NGUI's UIButton, lets the project's code run here.
// The button's look (hover/press colours) is not drawn; its clicks go through UICamera.Notify.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
