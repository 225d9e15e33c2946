// Stand-in for kube.rf: WaitForSpeed (a yield instruction that waits the given simulated seconds).
using UnityEngine;

namespace kube.rf
{
	public class WaitForSpeed : CustomYieldInstruction
	{
		readonly float end;

		public WaitForSpeed(float seconds)
		{
			end = Time.time + seconds;
		}

		public override bool keepWaiting { get { return Time.time < end; } }
	}
}
