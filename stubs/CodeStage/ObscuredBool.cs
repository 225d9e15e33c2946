// Stand-in for Anti-Cheat Toolkit: ObscuredBool (a bool kept XOR-masked with a per-instance random key).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		int key;
		int hidden;

		ObscuredBool(bool value)
		{
			key = ObscuredKey.NextInt();
			hidden = (value ? 1 : 0) ^ key;
		}

		/// <summary>
		/// Reads without any cheat check, unlike Anti-Cheat Toolkit, which alerts
		/// ObscuredCheatingDetector on tampered values.
		/// </summary>
		bool Value { get { return (hidden ^ key) != 0; } }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.Value; }

		public bool Equals(ObscuredBool other) { return Value == other.Value; }
		public override bool Equals(object obj) { return obj is ObscuredBool ? Equals((ObscuredBool)obj) : obj is bool && (bool)obj == Value; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}
}
