// Stand-in of the anti-cheat toolkit (CodeStage.AntiCheat): obscured value types that keep their
// value encrypted in memory under a random per-instance key, ObscuredPrefs (encrypted prefs file)
// and the speed-hack detector. Not the real library.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	internal static class Keys
	{
		static readonly System.Random rng = new System.Random();
		public static int NewInt() { lock (rng) return rng.Next(1, int.MaxValue); }
		public static long NewLong() { lock (rng) return ((long)rng.Next(1, int.MaxValue) << 32) | (uint)rng.Next(); }
	}

	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IFormattable
	{
		/// <summary>
		/// The toolkit's ObscuredInt also keeps a plain decoy value that its cheating detector
		/// watches for changes. This stub stores only the key and the masked value, so it can never
		/// report a changed decoy.
		/// </summary>
		readonly int key, hidden;
		ObscuredInt(int value) { key = Keys.NewInt(); hidden = value ^ key; }
		int Value { get { return hidden ^ key; } }
		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt o) { return o.Value; }
		public static ObscuredInt operator ++(ObscuredInt o) { return new ObscuredInt(o.Value + 1); }
		public static ObscuredInt operator --(ObscuredInt o) { return new ObscuredInt(o.Value - 1); }
		public bool Equals(ObscuredInt other) { return Value == other.Value; }
		public override bool Equals(object obj) { return obj is ObscuredInt ? Equals((ObscuredInt)obj) : obj is int && Value == (int)obj; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public int CompareTo(ObscuredInt other) { return Value.CompareTo(other.Value); }
		public override string ToString() { return Value.ToString(); }
		public string ToString(string format) { return Value.ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return Value.ToString(format, provider); }
	}

	[Serializable]
	public struct ObscuredLong : IEquatable<ObscuredLong>, IComparable<ObscuredLong>, IFormattable
	{
		readonly long key, hidden;
		ObscuredLong(long value) { key = Keys.NewLong(); hidden = value ^ key; }
		long Value { get { return hidden ^ key; } }
		public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
		public static implicit operator long(ObscuredLong o) { return o.Value; }
		public static ObscuredLong operator ++(ObscuredLong o) { return new ObscuredLong(o.Value + 1); }
		public static ObscuredLong operator --(ObscuredLong o) { return new ObscuredLong(o.Value - 1); }
		public bool Equals(ObscuredLong other) { return Value == other.Value; }
		public override bool Equals(object obj) { return obj is ObscuredLong ? Equals((ObscuredLong)obj) : obj is long && Value == (long)obj; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public int CompareTo(ObscuredLong other) { return Value.CompareTo(other.Value); }
		public override string ToString() { return Value.ToString(); }
		public string ToString(string format) { return Value.ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return Value.ToString(format, provider); }
	}

	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IFormattable
	{
		readonly int key, hidden;
		ObscuredFloat(float value) { key = Keys.NewInt(); hidden = BitConverter.SingleToInt32Bits(value) ^ key; }
		float Value { get { return BitConverter.Int32BitsToSingle(hidden ^ key); } }
		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat o) { return o.Value; }
		public static ObscuredFloat operator ++(ObscuredFloat o) { return new ObscuredFloat(o.Value + 1); }
		public static ObscuredFloat operator --(ObscuredFloat o) { return new ObscuredFloat(o.Value - 1); }
		public bool Equals(ObscuredFloat other) { return Value.Equals(other.Value); }
		public override bool Equals(object obj) { return obj is ObscuredFloat ? Equals((ObscuredFloat)obj) : obj is float && Value == (float)obj; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public int CompareTo(ObscuredFloat other) { return Value.CompareTo(other.Value); }
		public override string ToString() { return Value.ToString(); }
		public string ToString(string format) { return Value.ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return Value.ToString(format, provider); }
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		readonly int key, hidden;
		ObscuredBool(bool value) { key = Keys.NewInt(); hidden = (value ? 1 : 0) ^ key; }
		bool Value { get { return (hidden ^ key) != 0; } }
		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool o) { return o.Value; }
		public bool Equals(ObscuredBool other) { return Value == other.Value; }
		public override bool Equals(object obj) { return obj is ObscuredBool ? Equals((ObscuredBool)obj) : obj is bool && Value == (bool)obj; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	[Serializable]
	public struct ObscuredVector3 : IEquatable<ObscuredVector3>
	{
		readonly int key, hx, hy, hz;
		ObscuredVector3(Vector3 v)
		{
			key = Keys.NewInt();
			hx = BitConverter.SingleToInt32Bits(v.x) ^ key;
			hy = BitConverter.SingleToInt32Bits(v.y) ^ key;
			hz = BitConverter.SingleToInt32Bits(v.z) ^ key;
		}
		Vector3 Value { get { return new Vector3(BitConverter.Int32BitsToSingle(hx ^ key), BitConverter.Int32BitsToSingle(hy ^ key), BitConverter.Int32BitsToSingle(hz ^ key)); } }
		public float x { get { return Value.x; } }
		public float y { get { return Value.y; } }
		public float z { get { return Value.z; } }
		public static implicit operator ObscuredVector3(Vector3 value) { return new ObscuredVector3(value); }
		public static implicit operator Vector3(ObscuredVector3 o) { return o.Value; }
		public bool Equals(ObscuredVector3 other) { return Value == other.Value; }
		public override bool Equals(object obj) { return obj is ObscuredVector3 ? Equals((ObscuredVector3)obj) : obj is Vector3 && Value == (Vector3)obj; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	// A class, so that scripts can compare it with null; compares by value.
	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		readonly char[] key;
		readonly char[] hidden;

		ObscuredString(string value)
		{
			key = new char[8];
			int k = Keys.NewInt();
			for (int i = 0; i < key.Length; i++) key[i] = (char)(((k >> (i * 4)) & 0x7fff) + 1);
			hidden = new char[value.Length];
			for (int i = 0; i < value.Length; i++) hidden[i] = (char)(value[i] ^ key[i % key.Length]);
		}
		string Value
		{
			get
			{
				char[] c = new char[hidden.Length];
				for (int i = 0; i < c.Length; i++) c[i] = (char)(hidden[i] ^ key[i % key.Length]);
				return new string(c);
			}
		}

		static string Plain(ObscuredString o) { return ReferenceEquals(o, null) ? null : o.Value; }
		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString o) { return Plain(o); }
		public static bool operator ==(ObscuredString a, ObscuredString b) { return string.Equals(Plain(a), Plain(b)); }
		public static bool operator !=(ObscuredString a, ObscuredString b) { return !string.Equals(Plain(a), Plain(b)); }
		public bool Equals(ObscuredString other) { return this == other; }
		public override bool Equals(object obj) { return obj is ObscuredString ? this == (ObscuredString)obj : obj is string && Value == (string)obj; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value; }
	}

	// Like PlayerPrefs, in its own file, each value stored encrypted.
	public static class ObscuredPrefs
	{
		const string Secret = "flying-standin";
		static readonly PrefsFile file = new PrefsFile("obscuredprefs.txt", new Func<string, string, string>[] { Encrypt, Decrypt });

		static string Encrypt(string key, string value)
		{
			byte[] data = Encoding.UTF8.GetBytes(value);
			byte[] k = Encoding.UTF8.GetBytes(Secret + key);
			for (int i = 0; i < data.Length; i++) data[i] ^= k[i % k.Length];
			return Convert.ToBase64String(data);
		}
		static string Decrypt(string key, string stored)
		{
			try
			{
				byte[] data = Convert.FromBase64String(stored);
				byte[] k = Encoding.UTF8.GetBytes(Secret + key);
				for (int i = 0; i < data.Length; i++) data[i] ^= k[i % k.Length];
				return Encoding.UTF8.GetString(data);
			}
			catch (FormatException) { return null; }
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v = file.Get(key); int i;
			return v != null && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}
		public static void SetInt(string key, int value) { file.Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static bool HasKey(string key) { return file.Get(key) != null; }
		public static void DeleteKey(string key) { file.Delete(key); }
		public static void DeleteAll() { file.DeleteAll(); }
		public static void Save() { file.Write(); }
	}
}

namespace CodeStage.AntiCheat.Detectors
{
	// Compares two independent clocks (a monotonic counter and the system clock) every second of
	// real time, as the toolkit does; a process-wide speed hack makes them drift apart. (The game
	// time itself is stepped by the host as fast as it likes, so it is not compared.)
	public static class SpeedHackDetector
	{
		const double CheckEveryMs = 1000, ToleranceMs = 1000;
		static Action onDetected;
		static Stopwatch watch;
		static DateTime lastWall;
		static double lastTick;

		public static void StartDetection(Action callback)
		{
			onDetected = callback;
			watch = Stopwatch.StartNew();
			lastTick = 0;
			lastWall = DateTime.UtcNow;
			StandIn.Engine.afterFrame -= Check;
			StandIn.Engine.afterFrame += Check;
		}

		public static void StopDetection()
		{
			StandIn.Engine.afterFrame -= Check;
			onDetected = null;
		}

		static void Check()
		{
			double tick = watch.Elapsed.TotalMilliseconds;
			if (tick - lastTick < CheckEveryMs) return;
			DateTime wall = DateTime.UtcNow;
			double drift = Math.Abs((tick - lastTick) - (wall - lastWall).TotalMilliseconds);
			lastTick = tick; lastWall = wall;
			// Calls back on the first check whose drift exceeds the tolerance. The toolkit's
			// detector first counts such checks against its maxFalsePositives setting before
			// calling back.
			if (drift > ToleranceMs)
			{
				Action a = onDetected;
				StopDetection();
				if (a != null) a();
			}
		}
	}
}
