// Stand-in for Anti-Cheat Toolkit: ObscuredString (a string kept as characters XOR-masked with a per-instance random key).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		readonly int key;
		readonly char[] hidden;

		ObscuredString(string value)
		{
			key = ObscuredKey.NextInt();
			hidden = new char[value.Length];
			for (int i = 0; i < value.Length; i++)
			{
				hidden[i] = (char)(value[i] ^ Mask(i));
			}
		}

		char Mask(int i)
		{
			return (char)(((key + i * 7919) & 0xFFFF) | 1);
		}

		string Value
		{
			get
			{
				char[] c = new char[hidden.Length];
				for (int i = 0; i < c.Length; i++)
				{
					c[i] = (char)(hidden[i] ^ Mask(i));
				}
				return new string(c);
			}
		}

		public int Length { get { return hidden.Length; } }

		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return ReferenceEquals(value, null) ? null : value.Value; }

		/// <summary>
		/// No == operator here, so == compares references, unlike the toolkit's type.
		/// </summary>
		public bool Equals(ObscuredString other) { return !ReferenceEquals(other, null) && Value == other.Value; }
		public override bool Equals(object obj) { return obj is ObscuredString ? Equals((ObscuredString)obj) : obj is string && (string)obj == Value; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value; }
	}
}
