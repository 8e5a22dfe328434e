// Stand-in for ACTk's ObscuredDouble: a plain double wrapper (no obfuscation); double operators apply through the implicit conversion.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredDouble : IEquatable<ObscuredDouble>, IComparable<ObscuredDouble>, IComparable, IFormattable
	{
		double v;
		ObscuredDouble(double v) { this.v = v; }
		public static implicit operator ObscuredDouble(double v) { return new ObscuredDouble(v); }
		public static implicit operator double(ObscuredDouble o) { return o.v; }
		public static ObscuredDouble operator ++(ObscuredDouble o) { return o.v + 1; }
		public static ObscuredDouble operator --(ObscuredDouble o) { return o.v - 1; }
		public bool Equals(ObscuredDouble o) { return v == o.v; }
		public override bool Equals(object o) { return o is ObscuredDouble x && x.v == v; }
		public override int GetHashCode() { return v.GetHashCode(); }
		public int CompareTo(ObscuredDouble o) { return v.CompareTo(o.v); }
		public int CompareTo(object o) { return o is ObscuredDouble x ? v.CompareTo(x.v) : v.CompareTo(o); }
		public override string ToString() { return v.ToString(); }
		public string ToString(string format) { return v.ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return v.ToString(format, provider); }
	}
}
