// Stand-in for ACTk's ObscuredFloat: a plain float wrapper (no obfuscation); float operators apply through the implicit conversion.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IComparable, IFormattable
	{
		float v;
		ObscuredFloat(float v) { this.v = v; }
		public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
		public static implicit operator float(ObscuredFloat o) { return o.v; }
		public static ObscuredFloat operator ++(ObscuredFloat o) { return o.v + 1; }
		public static ObscuredFloat operator --(ObscuredFloat o) { return o.v - 1; }
		public bool Equals(ObscuredFloat o) { return v == o.v; }
		public override bool Equals(object o) { return o is ObscuredFloat x && x.v == v; }
		public override int GetHashCode() { return v.GetHashCode(); }
		public int CompareTo(ObscuredFloat o) { return v.CompareTo(o.v); }
		public int CompareTo(object o) { return o is ObscuredFloat x ? v.CompareTo(x.v) : v.CompareTo(o); }
		public override string ToString() { return v.ToString(); }
		public string ToString(string format) { return v.ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return v.ToString(format, provider); }
	}
}
