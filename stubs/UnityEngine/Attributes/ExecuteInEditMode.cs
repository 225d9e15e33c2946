// Stand-in for the Unity engine (UnityEngine): the ExecuteInEditMode attribute.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
