// Stands in for CodeStage Anti-Cheat's obscured types: they just hold the value.
namespace CodeStage.AntiCheat.ObscuredTypes {
	public class ObscuredString {
		/// <summary>
		/// The value is held unencrypted, unlike Anti-Cheat, which keeps only an encrypted copy in
		/// memory.
		/// </summary>
		readonly string value;

		public ObscuredString(string v) {
			value = v;
		}

		public static implicit operator ObscuredString(string v) {
			return v == null ? null : new ObscuredString(v);
		}

		public static implicit operator string(ObscuredString o) {
			return o == null ? null : o.value;
		}

		public override string ToString() {
			return value;
		}
	}

	public struct ObscuredInt {
		readonly int value;

		public ObscuredInt(int v) {
			value = v;
		}

		public static implicit operator ObscuredInt(int v) {
			return new ObscuredInt(v);
		}

		public static implicit operator int(ObscuredInt o) {
			return o.value;
		}

		public override string ToString() {
			return value.ToString();
		}

		public string ToString(string format) {
			return value.ToString(format);
		}
	}

	public struct ObscuredDouble {
		readonly double value;

		public ObscuredDouble(double v) {
			value = v;
		}

		public static implicit operator ObscuredDouble(double v) {
			return new ObscuredDouble(v);
		}

		public static implicit operator double(ObscuredDouble o) {
			return o.value;
		}

		public override string ToString() {
			return value.ToString();
		}
	}
}
