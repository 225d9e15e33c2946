/*
 * The effects that Highlight.StartEffect plays; pulse uses its default scaling branch.
 */
namespace RenteNix
{
	public enum HighlightMode
	{
		rotate,
		pulse,
		lightUp,
		lightUpOriginColor,
		upDown,
		leftRight,
		highlight,
		shakeRotate
	}
}
