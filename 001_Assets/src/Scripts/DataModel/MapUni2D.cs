/*
 * Shows one tk2d sprite tile. SetTexture picks the atlas sprite named by the id's digits when that
 * id is valid, and it sets the tile scale to 100×100 whenever Safe is present.
 */
using UnityEngine;

public class MapUni2D : MonoBehaviour {
    public tk2dSprite Safe;
    
    public void SetTexture(tk2dSpriteCollectionData atlasData, int id) {
            if (Safe != null)
            {   
                if (atlasData.IsValidSpriteId(id))
                {
                    Safe.SetSprite(atlasData, id.ToString());
                }
                Safe.transform.localScale = new Vector3(100f, 100f, 1);
            }
        }
    }
