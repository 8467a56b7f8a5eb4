/*
 * Shows a fixed sprite from the game item collection and moves its renderer to the "Layer 2"
 * sorting layer when it starts.
 */
using UnityEngine;

public class GemBuffName : MonoBehaviour
{
    public string SpriteName;
    public tk2dSprite sp;
    
    // Use this for initialization
    private void Start()
    {
        sp.SetSprite(DisplayMap.GameItem, SpriteName);

        sp.GetComponent<Renderer>().sortingLayerName = "Layer 2";
    }

}
