// Stand-in for 2D Toolkit's tk2dSprite, lets the project's code run here.
// Holds which sprite of which collection it shows and its colour; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Mesh mesh { get; set; }

	private tk2dSpriteCollectionData mCollection;
	private int mSpriteId;

	public tk2dSpriteCollectionData Collection { get { return mCollection; } }
	public int spriteId { get { return mSpriteId; } }

	// Id of a sprite of the current collection by name, -1 if there is none.
	public int GetSpriteIdByName(string name)
	{
		return mCollection == null ? -1 : mCollection.GetSpriteIdByName(name);
	}

	// Each SetSprite returns false and changes nothing when the sprite is not in the collection.
	public bool SetSprite(string spriteName)
	{
		return SetSprite(mCollection, spriteName);
	}

	public bool SetSprite(tk2dSpriteCollectionData collection, string spriteName)
	{
		if (collection == null) return false;
		return SetSprite(collection, collection.GetSpriteIdByName(spriteName));
	}

	public bool SetSprite(tk2dSpriteCollectionData collection, int id)
	{
		if (collection == null || !collection.IsValidSpriteId(id)) return false;
		mCollection = collection;
		mSpriteId = id;
		return true;
	}

	// Builds the sprite's mesh (an empty one: nothing is drawn here).
	public void Build()
	{
		if (mesh == null) mesh = new Mesh();
	}
}
