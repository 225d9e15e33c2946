// Stand-in for the Unity engine (UnityEngine): Sprite, a blank placeholder.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		internal Sprite()
		{
		}
	}
}
