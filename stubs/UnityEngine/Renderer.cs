// Stand-in for UnityEngine.Renderer, lets the project's code run here (holds values, draws nothing).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mShared;
		bool mInstanced;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";

		public Material sharedMaterial
		{
			get { return mShared; }
			set { mShared = value; mInstanced = false; }
		}

		// as in Unity: the first read gives this renderer its own copy of the shared material
		public Material material
		{
			get
			{
				if (!mInstanced && mShared != null)
				{
					mShared = new Material(mShared);
					mInstanced = true;
				}
				return mShared;
			}
			set { mShared = value; mInstanced = true; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
