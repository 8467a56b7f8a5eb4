// Stand-in for 2D Toolkit's tk2dSpriteCollectionData, lets the project's code run here.
// Holds a sprite set (the definitions by id, each with its name) and the materials; nothing is drawn.
// On a placeholder bundle's prefab the set is the sprites the bundle names (AssetBundle.ContentOf).
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	// Sprite id = index in this array.
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public Material[] materials = new Material[0];

	public bool IsValidSpriteId(int id)
	{
		Fill();
		return id >= 0 && id < spriteDefinitions.Length && spriteDefinitions[id] != null
			&& !string.IsNullOrEmpty(spriteDefinitions[id].name);
	}

	public bool IsValidSpriteName(string name)
	{
		return GetSpriteIdByName(name) != -1;
	}

	// -1 when the set has no sprite of that name.
	public int GetSpriteIdByName(string name)
	{
		Fill();
		for (int i = 0; i < spriteDefinitions.Length; i++)
		{
			if (IsValidSpriteId(i) && spriteDefinitions[i].name == name) return i;
		}
		return -1;
	}

	// Lets go of the textures the materials hold.
	public void UnloadTextures()
	{
		foreach (Material m in materials)
		{
			if (m != null) m.mainTexture = null;
		}
	}

	void Fill()
	{
		if (spriteDefinitions.Length == 0)
			spriteDefinitions = System.Array.ConvertAll(AssetBundle.ContentOf(gameObject), n => new tk2dSpriteDefinition { name = n });
	}
}
