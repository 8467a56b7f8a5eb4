// Stand-in for NGUI's UIAtlas, lets the project's code run here.
// An atlas is a loaded asset that sprites point at (no sprite sheet here); its name says which.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
