// Stand-in for Anti-Cheat Toolkit: ObscuredLong (a long kept XOR-masked with a per-instance random key).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredLong : IEquatable<ObscuredLong>
	{
		long key;
		long hidden;

		ObscuredLong(long value)
		{
			key = ObscuredKey.NextLong();
			hidden = value ^ key;
		}

		/// <summary>
		/// Reads without any cheat check, unlike Anti-Cheat Toolkit, which alerts
		/// ObscuredCheatingDetector on tampered values.
		/// </summary>
		long Value { get { return hidden ^ key; } }

		public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
		public static implicit operator long(ObscuredLong value) { return value.Value; }
		public static ObscuredLong operator ++(ObscuredLong value) { return new ObscuredLong(value.Value + 1); }
		public static ObscuredLong operator --(ObscuredLong value) { return new ObscuredLong(value.Value - 1); }

		public bool Equals(ObscuredLong other) { return Value == other.Value; }
		public override bool Equals(object obj) { return obj is ObscuredLong ? Equals((ObscuredLong)obj) : obj is long && (long)obj == Value; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
		public string ToString(string format) { return Value.ToString(format); }
	}
}
