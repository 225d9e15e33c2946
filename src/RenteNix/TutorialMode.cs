/*
 * Names the screen a tutorial step belongs to; TutorialManager matches steps against it.
 */
namespace RenteNix
{
	public enum TutorialMode
	{
		game,
		home,
	}
}
