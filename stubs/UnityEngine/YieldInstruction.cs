// Stand-in for the Unity engine (UnityEngine): YieldInstruction, the base of the Wait* classes.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
