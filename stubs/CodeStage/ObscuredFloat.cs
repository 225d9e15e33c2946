// Stand-in for Anti-Cheat Toolkit: ObscuredFloat (a float kept as its bit pattern XOR-masked with a per-instance random key).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>
	{
		int key;
		int hidden;

		ObscuredFloat(float value)
		{
			key = ObscuredKey.NextInt();
			hidden = BitConverter.SingleToInt32Bits(value) ^ key;
		}

		/// <summary>
		/// Reads without any cheat check, unlike Anti-Cheat Toolkit, which alerts
		/// ObscuredCheatingDetector on tampered values.
		/// </summary>
		float Value { get { return BitConverter.Int32BitsToSingle(hidden ^ key); } }

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.Value; }

		public bool Equals(ObscuredFloat other) { return Value.Equals(other.Value); }
		public override bool Equals(object obj) { return obj is ObscuredFloat ? Equals((ObscuredFloat)obj) : obj is float && ((float)obj).Equals(Value); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
		public string ToString(string format) { return Value.ToString(format); }
	}
}
