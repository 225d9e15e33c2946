/*
 * Enum with two values: home and game.
 */
namespace RenteNix
{
	public enum SceneMode
	{
		home,
		game,
	}
}
