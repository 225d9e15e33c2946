// Stand-in for the Supersonic SDK: Supersonic (the agent; records calls; rewarded videos available while StandInVideoAvailable).
using System.Collections.Generic;
using UnityEngine;

public class Supersonic : MonoBehaviour
{
	static readonly SupersonicIAgent agent = new SupersonicStandInAgent();
	public static readonly List<string> Calls = new List<string>();
	public static bool StandInVideoAvailable = true;

	public static SupersonicIAgent Agent { get { return agent; } }
}
