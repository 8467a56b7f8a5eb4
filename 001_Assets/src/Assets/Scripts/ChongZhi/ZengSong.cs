/*
 * Holds the label where a recharge entry shows its bonus yuanbao.
 */
using UnityEngine;

public class ZengSong : MonoBehaviour {
	public UILabel yuanbao;
}
