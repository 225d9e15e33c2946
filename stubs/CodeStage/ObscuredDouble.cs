// Stand-in for Anti-Cheat Toolkit: ObscuredDouble (a double kept as its bit pattern XOR-masked with a per-instance random key).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredDouble : IEquatable<ObscuredDouble>
	{
		long key;
		long hidden;

		ObscuredDouble(double value)
		{
			key = ObscuredKey.NextLong();
			hidden = BitConverter.DoubleToInt64Bits(value) ^ key;
		}

		/// <summary>
		/// Reads without any cheat check, unlike Anti-Cheat Toolkit, which alerts
		/// ObscuredCheatingDetector on tampered values.
		/// </summary>
		double Value { get { return BitConverter.Int64BitsToDouble(hidden ^ key); } }

		public static implicit operator ObscuredDouble(double value) { return new ObscuredDouble(value); }
		public static implicit operator double(ObscuredDouble value) { return value.Value; }

		public bool Equals(ObscuredDouble other) { return Value.Equals(other.Value); }
		public override bool Equals(object obj) { return obj is ObscuredDouble ? Equals((ObscuredDouble)obj) : obj is double && ((double)obj).Equals(Value); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
		public string ToString(string format) { return Value.ToString(format); }
	}
}
