// Stand-in for NGUI's UIFont (a bitmap font asset), lets the project's code run here.
// Labels point at it; their size comes from NGUIText's plain text model, not from the font.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
