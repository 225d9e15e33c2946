// Stand-in for HOTween: the Holoville.HOTween.Core namespace (imported by the game, nothing used from it).
namespace Holoville.HOTween.Core
{
	internal static class HOTweenCoreMarker
	{
	}
}
