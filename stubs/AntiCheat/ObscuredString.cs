// Stand-in for ACTk's ObscuredString: a plain string holder (no obfuscation); string operations apply through the implicit conversion.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString>, IComparable<ObscuredString>, IComparable
	{
		readonly string v;
		ObscuredString(string v) { this.v = v; }
		public static implicit operator ObscuredString(string v) { return v == null ? null : new ObscuredString(v); }
		public static implicit operator string(ObscuredString o) { return o is null ? null : o.v; }
		public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
		public static bool operator !=(ObscuredString a, ObscuredString b) { return (string)a != (string)b; }
		public int Length { get { return v.Length; } }
		public bool Equals(ObscuredString o) { return this == o; }
		public override bool Equals(object o) { return o is ObscuredString x && x.v == v; }
		public override int GetHashCode() { return v.GetHashCode(); }
		public int CompareTo(ObscuredString o) { return string.CompareOrdinal(v, o); }
		public int CompareTo(object o) { return string.CompareOrdinal(v, o as ObscuredString); }
		public override string ToString() { return v; }
	}
}
