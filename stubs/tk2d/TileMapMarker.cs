// Stand-in for 2D Toolkit: the tk2dRuntime.TileMap namespace (imported by the game, nothing used from it).
namespace tk2dRuntime.TileMap
{
	internal static class TileMapMarker
	{
	}
}
