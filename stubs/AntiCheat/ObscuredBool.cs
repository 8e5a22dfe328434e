// Stand-in for ACTk's ObscuredBool: a plain bool wrapper (no obfuscation); bool operators apply through the implicit conversion.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		bool v;
		ObscuredBool(bool v) { this.v = v; }
		public static implicit operator ObscuredBool(bool v) { return new ObscuredBool(v); }
		public static implicit operator bool(ObscuredBool o) { return o.v; }
		public bool Equals(ObscuredBool o) { return v == o.v; }
		public override bool Equals(object o) { return o is ObscuredBool x && x.v == v; }
		public override int GetHashCode() { return v.GetHashCode(); }
		public override string ToString() { return v.ToString(); }
	}
}
