// Stand-in for 2D Toolkit's tk2dRuntime.TileMap namespace, lets the project's code run here.
// Two scripts name the namespace in a using directive and use nothing from it; a namespace
// exists for a referencing assembly only through a type in it.
namespace tk2dRuntime.TileMap
{
	internal static class TileMapNamespace
	{
	}
}
