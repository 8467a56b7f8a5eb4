// Stand-in for UnityEngine.Shader, lets the project's code run here.
// There are no shaders: Find gives one placeholder per name.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

		Shader() { }

		public int renderQueue { get; set; } = 2000;

		/// <summary>
		/// Unity gives null for an unknown name; this never does.
		/// </summary>
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			lock (sShaders)
			{
				Shader s;
				if (!sShaders.TryGetValue(name, out s) || s == null)
				{
					s = new Shader();
					s.name = name;
					// shaders named transparent draw in Unity's transparent queue
					if (name.IndexOf("Transparent", System.StringComparison.OrdinalIgnoreCase) >= 0) s.renderQueue = 3000;
					sShaders[name] = s;
				}
				return s;
			}
		}
	}
}
