// Stand-in for ACTk's ObscuredInt: a plain int wrapper (no obfuscation); int operators apply through the implicit conversion.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IComparable, IFormattable
	{
		int v;
		ObscuredInt(int v) { this.v = v; }
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
		public static implicit operator int(ObscuredInt o) { return o.v; }
		public static ObscuredInt operator ++(ObscuredInt o) { return o.v + 1; }
		public static ObscuredInt operator --(ObscuredInt o) { return o.v - 1; }
		public bool Equals(ObscuredInt o) { return v == o.v; }
		public override bool Equals(object o) { return o is ObscuredInt x && x.v == v; }
		public override int GetHashCode() { return v.GetHashCode(); }
		public int CompareTo(ObscuredInt o) { return v.CompareTo(o.v); }
		public int CompareTo(object o) { return o is ObscuredInt x ? v.CompareTo(x.v) : v.CompareTo(o); }
		public override string ToString() { return v.ToString(); }
		public string ToString(string format) { return v.ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return v.ToString(format, provider); }
	}
}
