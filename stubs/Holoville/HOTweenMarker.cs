// Stand-in for HOTween: the Holoville.HOTween namespace (imported by the game, nothing used from it).
namespace Holoville.HOTween
{
	internal static class HOTweenMarker
	{
	}
}
