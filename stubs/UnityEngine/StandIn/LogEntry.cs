// Stand-in for the Unity engine (UnityEngine.StandIn): one entry of Player.Log (what Debug.Log* wrote).
namespace UnityEngine.StandIn
{
	public sealed class LogEntry
	{
		public readonly LogType type;
		public readonly string message;
		public readonly string stack;

		public LogEntry(LogType type, string message, string stack)
		{
			this.type = type;
			this.message = message;
			this.stack = stack;
		}

		public override string ToString()
		{
			return type + ": " + message + (stack == null ? "" : "\n" + stack);
		}
	}
}
