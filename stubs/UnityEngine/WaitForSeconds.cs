// Stand-in for the Unity engine (UnityEngine): WaitForSeconds, waits on the scaled simulated clock.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
