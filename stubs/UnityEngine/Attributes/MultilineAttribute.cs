// Stand-in for the Unity engine (UnityEngine): the MultilineAttribute attribute.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class MultilineAttribute : PropertyAttribute
	{
		public readonly int lines;

		public MultilineAttribute() : this(3)
		{
		}

		public MultilineAttribute(int lines)
		{
			this.lines = lines;
		}
	}
}
