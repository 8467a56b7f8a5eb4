// Stand-in for UnityEngine.Material, lets the project's code run here (holds its values).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();
		int mRenderQueue = -1;

		// a placeholder material (an asset not in the project)
		Material() { }

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			mRenderQueue = source.mRenderQueue;
			foreach (var kv in source.mTextures) mTextures[kv.Key] = kv.Value;
			foreach (var kv in source.mColors) mColors[kv.Key] = kv.Value;
			foreach (var kv in source.mOffsets) mOffsets[kv.Key] = kv.Value;
		}

		public Shader shader { get; set; }

		// -1 (unset) reads as the shader's queue
		public int renderQueue
		{
			get { return mRenderQueue >= 0 ? mRenderQueue : shader != null ? shader.renderQueue : 2000; }
			set { mRenderQueue = value; }
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public void SetTexture(string propertyName, Texture texture) { mTextures[propertyName] = texture; }
		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return mTextures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetColor(string propertyName, Color c) { mColors[propertyName] = c; }

		public void SetTextureOffset(string propertyName, Vector2 offset) { mOffsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return mOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
	}
}
