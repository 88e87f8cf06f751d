// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredInt, ObscuredBool and
// ObscuredString keep their value XOR-encrypted with a random key in memory; ObscuredPrefs keeps its
// values encrypted with CryptoKey (key names too) in UnityEngine.PlayerPrefs.
using System;
using System.Security.Cryptography;
using System.Text;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	static class ObscuredKeys
	{
		public static int NextInt() { return RandomNumberGenerator.GetInt32(int.MinValue, int.MaxValue); }
	}

	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		int currentCryptoKey;
		int hiddenValue;

		ObscuredInt(int value)
		{
			currentCryptoKey = ObscuredKeys.NextInt();
			hiddenValue = value ^ currentCryptoKey;
		}

		int Decrypt() { return hiddenValue ^ currentCryptoKey; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.Decrypt(); }
		public static ObscuredInt operator ++(ObscuredInt value) { return new ObscuredInt(value.Decrypt() + 1); }
		public static ObscuredInt operator --(ObscuredInt value) { return new ObscuredInt(value.Decrypt() - 1); }

		public bool Equals(ObscuredInt other) { return Decrypt() == other.Decrypt(); }
		public override bool Equals(object obj) { return obj is ObscuredInt o ? Equals(o) : obj is int i && Decrypt() == i; }
		public override int GetHashCode() { return Decrypt().GetHashCode(); }
		public override string ToString() { return Decrypt().ToString(); }
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		int currentCryptoKey;
		int hiddenValue;

		ObscuredBool(bool value)
		{
			currentCryptoKey = ObscuredKeys.NextInt() | 1;
			hiddenValue = (value ? 1 : 0) ^ currentCryptoKey;
		}

		bool Decrypt() { return (hiddenValue ^ currentCryptoKey) != 0; }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.Decrypt(); }

		public bool Equals(ObscuredBool other) { return Decrypt() == other.Decrypt(); }
		public override bool Equals(object obj) { return obj is ObscuredBool o ? Equals(o) : obj is bool b && Decrypt() == b; }
		public override int GetHashCode() { return Decrypt().GetHashCode(); }
		public override string ToString() { return Decrypt().ToString(); }
	}

	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		readonly char[] cryptoKey;
		readonly char[] hiddenValue;

		ObscuredString(string value)
		{
			cryptoKey = new char[Math.Max(4, Math.Min(16, value.Length))];
			for (int i = 0; i < cryptoKey.Length; i++) cryptoKey[i] = (char)RandomNumberGenerator.GetInt32(1, char.MaxValue);
			hiddenValue = Xor(value.ToCharArray(), cryptoKey);
		}

		static char[] Xor(char[] chars, char[] key)
		{
			var result = new char[chars.Length];
			for (int i = 0; i < chars.Length; i++) result[i] = (char)(chars[i] ^ key[i % key.Length]);
			return result;
		}

		string Decrypt() { return new string(Xor(hiddenValue, cryptoKey)); }

		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return value?.Decrypt(); }

		// One pair compares by value against a string, another ObscuredString or null without ambiguity.
		public static bool operator ==(ObscuredString a, string b) { return (string)a == b; }
		public static bool operator !=(ObscuredString a, string b) { return (string)a != b; }

		public bool Equals(ObscuredString other) { return (object)other != null && Decrypt() == other.Decrypt(); }
		public override bool Equals(object obj) { return obj is ObscuredString o ? Equals(o) : obj is string s && Decrypt() == s; }
		public override int GetHashCode() { return Decrypt().GetHashCode(); }
		public override string ToString() { return Decrypt(); }
	}

	// Each value is stored under an encrypted key name, as Base64 of [type byte + payload] XORed with a
	// key stream drawn from SHA-256 of CryptoKey and the key name, followed by a 4-byte check.
	public static class ObscuredPrefs
	{
		public static string CryptoKey = "e806f6";

		const byte TypeInt = 1, TypeFloat = 2, TypeString = 3, TypeBool = 4, TypeBytes = 5;

		static byte[] KeyStream(string salt, int length)
		{
			var stream = new byte[length];
			byte[] seed = Encoding.UTF8.GetBytes(CryptoKey + "\u0001" + salt);
			for (int block = 0, pos = 0; pos < length; block++)
			{
				byte[] hash = SHA256.HashData(Combine(seed, BitConverter.GetBytes(block)));
				for (int i = 0; i < hash.Length && pos < length; i++) stream[pos++] = hash[i];
			}
			return stream;
		}

		static byte[] Combine(byte[] a, byte[] b)
		{
			var r = new byte[a.Length + b.Length];
			Buffer.BlockCopy(a, 0, r, 0, a.Length);
			Buffer.BlockCopy(b, 0, r, a.Length, b.Length);
			return r;
		}

		static byte[] XorWith(byte[] data, byte[] stream)
		{
			var r = new byte[data.Length];
			for (int i = 0; i < data.Length; i++) r[i] = (byte)(data[i] ^ stream[i]);
			return r;
		}

		static string EncryptKey(string key)
		{
			byte[] plain = Encoding.UTF8.GetBytes(key);
			return Convert.ToBase64String(XorWith(plain, KeyStream("key", plain.Length)));
		}

		static void Store(string key, byte type, byte[] payload)
		{
			string name = EncryptKey(key);
			byte[] data = Combine(new[] { type }, payload);
			byte[] check = SHA256.HashData(Combine(Encoding.UTF8.GetBytes(CryptoKey + name), data));
			byte[] sealedData = Combine(XorWith(data, KeyStream(name, data.Length)), new[] { check[0], check[1], check[2], check[3] });
			UnityEngine.PlayerPrefs.SetString(name, Convert.ToBase64String(sealedData));
		}

		// The payload stored under key with that type, or null when there is none or it does not decrypt.
		static byte[] Load(string key, byte type)
		{
			string name = EncryptKey(key);
			if (!UnityEngine.PlayerPrefs.HasKey(name)) return null;
			byte[] sealedData;
			try { sealedData = Convert.FromBase64String(UnityEngine.PlayerPrefs.GetString(name)); }
			catch (FormatException) { return null; }
			if (sealedData.Length < 5) return null;
			int n = sealedData.Length - 4;
			byte[] data = XorWith(sealedData.AsSpan(0, n).ToArray(), KeyStream(name, n));
			byte[] check = SHA256.HashData(Combine(Encoding.UTF8.GetBytes(CryptoKey + name), data));
			for (int i = 0; i < 4; i++) if (check[i] != sealedData[n + i]) { UnityEngine.Debug.LogWarning("ObscuredPrefs: value of '" + key + "' does not decrypt"); return null; }
			return data[0] == type ? data.AsSpan(1).ToArray() : null;
		}

		public static void SetInt(string key, int value) { Store(key, TypeInt, BitConverter.GetBytes(value)); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			byte[] p = Load(key, TypeInt);
			return p != null && p.Length == 4 ? BitConverter.ToInt32(p, 0) : defaultValue;
		}

		public static void SetFloat(string key, float value) { Store(key, TypeFloat, BitConverter.GetBytes(value)); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			byte[] p = Load(key, TypeFloat);
			return p != null && p.Length == 4 ? BitConverter.ToSingle(p, 0) : defaultValue;
		}

		public static void SetString(string key, string value) { Store(key, TypeString, Encoding.UTF8.GetBytes(value ?? "")); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			byte[] p = Load(key, TypeString);
			return p != null ? Encoding.UTF8.GetString(p) : defaultValue;
		}

		public static void SetBool(string key, bool value) { Store(key, TypeBool, new[] { (byte)(value ? 1 : 0) }); }
		public static bool GetBool(string key, bool defaultValue)
		{
			byte[] p = Load(key, TypeBool);
			return p != null && p.Length == 1 ? p[0] != 0 : defaultValue;
		}

		public static void SetByteArray(string key, byte[] value) { Store(key, TypeBytes, value ?? new byte[0]); }
		public static byte[] GetByteArray(string key, byte defaultValue = 0, int defaultLength = 0)
		{
			byte[] p = Load(key, TypeBytes);
			if (p != null) return p;
			var d = new byte[defaultLength];
			for (int i = 0; i < d.Length; i++) d[i] = defaultValue;
			return d;
		}

		public static bool HasKey(string key) { return UnityEngine.PlayerPrefs.HasKey(EncryptKey(key)); }
		public static void DeleteKey(string key) { UnityEngine.PlayerPrefs.DeleteKey(EncryptKey(key)); }
		public static void DeleteAll() { UnityEngine.PlayerPrefs.DeleteAll(); }
		public static void Save() { UnityEngine.PlayerPrefs.Save(); }
	}
}
