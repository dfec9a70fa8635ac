/*
 * Derives process-wide key material from a 16-byte seed key and provides AES-256 encryption,
 * salted SHA-256 hashing and reversible XOR masking of numbers, strings and bytes. Init must
 * succeed first. It splits the seed and uses PBKDF2 to derive the AES key, the IV and a hash salt,
 * masks all three in memory with a random 32-byte pad, and builds a 16-bit masking seed. Encrypt,
 * Decrypt and MakeKeyHash unmask a fresh copy of the key material on each call, and each Encode
 * overload has a Decode overload that reverses it over the shared seed and salt. Exit zeroes all
 * of it, while the BlockChain methods do not use Init state and change arrays in place.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public static class CryptMgr
{
	/// <summary>
	/// Becomes true only when every step of Init completes, and Exit sets it back to false.
	/// </summary>
	public static bool Inited = false;

	public const int SeedKeyLen = 16;
	/// <summary>
	/// Length in characters of a MakeHash result: 32 SHA-256 bytes at two hex digits each.
	/// </summary>
	public const int HashLen = 64;

	const int KeySize = 256;
	const int BlockSize = 128;

	static byte[] _saltForKey;

	/// <summary>
	/// After Init, _key, _iv and _saltForKey hold their bytes XORed with _keySalt, and DecodeKey
	/// returns the real values.
	/// </summary>
	static byte[] _key;
	static byte[] _iv;

	static byte[] _keySalt;
	/// <summary>
	/// After Init this holds the 16-bit seed XORed with _encodeSalt; the masking methods XOR
	/// _encodeSalt back in to recover the seed.
	/// </summary>
	static int _encodeSeed = 0;
	static int _encodeSalt = 0;

	public static bool Init(byte[] seedKey)
	{
		if (seedKey == null || seedKey.Length != SeedKeyLen)
		{
			return false;
		}

		try
		{
			// The back half of the seed key, 8 bytes, is the PBKDF2 salt for both derivations.
			byte[] bSalt = new byte[seedKey.Length >> 1];
			Buffer.BlockCopy(seedKey, seedKey.Length >> 1, bSalt, 0, bSalt.Length);
			string sKey = System.Text.Encoding.UTF8.GetString(seedKey);
			string sHashKey = MakeHash(sKey);
			// Starting from zero, this yields ((k0^k1)<<8) + (k1^k2); for k0=1, k1=2, k2=4 that is
			// (3<<8)+6 = 774.
			for (int i = 0; i < 2; ++i)
			{
				if (i + 1 < seedKey.Length)
				{
					_encodeSeed <<= 8;
					_encodeSeed += seedKey[i] ^ seedKey[i + 1];
				}
			}

			var d1 = new Rfc2898DeriveBytes(sKey, bSalt, 1000);
			_saltForKey = d1.GetBytes(SeedKeyLen);

			// The AES material comes from the 64-char hex hash of the seed text, not from the seed
			// itself; the IV takes the 16 bytes that follow the 32 key bytes in the same PBKDF2
			// stream.
			var d = new Rfc2898DeriveBytes(sHashKey, bSalt, 1000);
			_key = d.GetBytes(32);
			_iv = d.GetBytes(SeedKeyLen);

			// The pad and salt must exist before masking, because EncodeKey reads _keySalt by
			// index.
			MakeKeySalt();
			EncodeAllKeyAndSeed();

			Inited = true;
		}
		catch (Exception)
		{
			// Clear zeroes whatever was derived before the failure.
			Clear();
		}

		return Inited;
	}

	/// <summary>
	/// Does nothing unless Init succeeded.
	/// </summary>
	public static void Exit()
	{
		if (Inited)
		{
			Clear();
			Inited = false;
		}
	}

	static void Clear()
	{
		// Every byte is zeroed; an array that Init did not reach is still null.
		if (_saltForKey != null) Array.Clear(_saltForKey, 0, _saltForKey.Length);
		if (_key != null) Array.Clear(_key, 0, _key.Length);
		if (_iv != null) Array.Clear(_iv, 0, _iv.Length);
		if (_keySalt != null) Array.Clear(_keySalt, 0, _keySalt.Length);
		_encodeSeed = 0;
		_encodeSalt = 0;
	}

	static void MakeKeySalt()
	{
		using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
		{
			// key salt
			_keySalt = new byte[32];
			// 32 bytes covers the longest masked array, the 32-byte key, since EncodeKey and
			// DecodeKey index this pad by position.
			rng.GetBytes(_keySalt);
			// seed salt
			byte[] seedBytes = new byte[2];
			rng.GetBytes(seedBytes);
			// Any value from 0 to 65535.
			_encodeSalt = BitConverter.ToUInt16(seedBytes, 0);
		}
	}

	static void EncodeAllKeyAndSeed()
	{
		EncodeKey(_key);
		EncodeKey(_iv);
		EncodeKey(_saltForKey);
		// Stores the seed XORed with the salt, so the plain seed is not kept in the field.
		_encodeSeed ^= _encodeSalt;
	}

	static void EncodeKey(byte[] key)
	{
		if (key == null || key.Length == 0)
		{
			return;
		}
		for (int i = 0; i < key.Length; ++i)
		{
			key[i] ^= _keySalt[i];
		}
	}

	/// <summary>
	/// Returns a new unmasked copy and leaves the stored masked array as it is; null or empty input
	/// gives null.
	/// </summary>
	static byte[] DecodeKey(byte[] key)
	{
		if (key == null || key.Length == 0)
		{
			return null;
		}

		byte[] decoded = new byte[key.Length];
		Buffer.BlockCopy(key, 0, decoded, 0, key.Length);
		for (int i = 0; i < decoded.Length; ++i)
		{
			decoded[i] ^= _keySalt[i];
		}

		return decoded;
	}


	static string GetSaltKey(byte[] saltKey)
	{
		return Convert.ToBase64String(DecodeKey(saltKey));
	}


	/// <summary>
	/// Returns the lowercase hex of the SHA-256 of the UTF-8 bytes, so the result is always 64
	/// chars.
	/// </summary>
	public static string MakeHash(string original)
	{
		using (SHA256Managed crypto = new SHA256Managed())
		{
			byte[] originalBytes = Encoding.UTF8.GetBytes(original);
			byte[] hash = crypto.ComputeHash(originalBytes);
			StringBuilder result = new StringBuilder(hash.Length);
			for (int i = 0; i < hash.Length; i++)
			{
				result.AppendFormat("{0:x2}", hash[i]);
			}

			return result.ToString();
		}
	}

	/// <summary>
	/// Appends the base64 of the unmasked salt-for-key to the input before hashing; Init must run
	/// first, because before it _saltForKey is null and the base64 conversion throws.
	/// </summary>
	public static string MakeKeyHash(string original)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(original);
		builder.Append(GetSaltKey(_saltForKey));

		return MakeHash(builder.ToString());
	}

	/// <summary>
	/// Uses AES-256 in CBC mode with PKCS7 padding, and the output is the input rounded up to the
	/// next 16-byte multiple, so 5 bytes give 16 and 16 give 32.
	/// </summary>
	public static byte[] Encrypt(byte[] value)
	{
		using (RijndaelManaged aes = new RijndaelManaged())
		{
			aes.BlockSize = BlockSize;
			aes.KeySize = KeySize;
			aes.Key = DecodeKey(_key);
			aes.IV = DecodeKey(_iv);
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;

			using (ICryptoTransform transform = aes.CreateEncryptor())
			{
				return transform.TransformFinalBlock(value, 0, value.Length);
			}
		}
	}

	/// <summary>
	/// Must match Encrypt's key, IV, mode and padding; invalid padding throws a
	/// CryptographicException.
	/// </summary>
	public static byte[] Decrypt(byte[] value)
	{
		using (RijndaelManaged aes = new RijndaelManaged())
		{
			aes.BlockSize = BlockSize;
			aes.KeySize = KeySize;
			aes.Key = DecodeKey(_key);
			aes.IV = DecodeKey(_iv);
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;

			using (ICryptoTransform transform = aes.CreateDecryptor())
			{
				return transform.TransformFinalBlock(value, 0, value.Length);
			}
		}
	}

	public static string Encrypt(string value)
	{
		byte[] bytes = Encrypt(System.Text.Encoding.UTF8.GetBytes(value));
		return Convert.ToBase64String(bytes);
	}

	public static string Decrypt(string value)
	{
		byte[] bytes = Decrypt(Convert.FromBase64String(value));
		return System.Text.Encoding.UTF8.GetString(bytes);
	}

	/// <summary>
	/// Returns its argument unchanged; a call whose static type matches one of the specific
	/// overloads below binds to that overload instead.
	/// </summary>
	public static T Encode<T>(T value)
	{
		return value;
	}

	public static T Decode<T>(T value)
	{
		return value;
	}


	public static bool UseRawData = false;

	/// <summary>
	/// Since (s^a)^a equals s, Encode and Decode both XOR the value with the recovered seed: with
	/// 774 as the seed, 5 becomes 5^774 = 771, and a second XOR gives back 5.
	/// </summary>
	public static int Encode(int value)
	{
		return value ^ (_encodeSeed ^ _encodeSalt) ^ _encodeSalt;
	}
	public static int[] Encode(int[] array)
	{
		if (array == null) return null;

		int[] data = new int[array.Length];
		for (int i = 0; i < array.Length; ++i)
		{
			data[i] = Encode(array[i]);
		}

		return data;
	}

	public static int Decode(int value)
	{
		return value ^ _encodeSalt ^ (_encodeSeed ^ _encodeSalt);
	}
	public static int[] Decode(int[] array)
	{
		if (array == null) return null;

		int[] data = new int[array.Length];
		for (int i = 0; i < array.Length; ++i)
		{
			data[i] = Decode(array[i]);
		}

		return data;
	}


	public static long Encode(long value)
	{
		return value ^ (_encodeSeed ^ _encodeSalt) ^ _encodeSalt;
	}
	public static long[] Encode(long[] array)
	{
		if (array == null) return null;

		long[] data = new long[array.Length];
		for (int i = 0; i < array.Length; ++i)
		{
			data[i] = Encode(array[i]);
		}

		return data;
	}

	public static long Decode(long value)
	{
		return value ^ _encodeSalt ^ (_encodeSeed ^ _encodeSalt);
	}
	public static long[] Decode(long[] array)
	{
		if (array == null) return null;

		long[] data = new long[array.Length];
		for (int i = 0; i < array.Length; ++i)
		{
			data[i] = Decode(array[i]);
		}

		return data;
	}


	public static float Encode(float value)
	{
		// Reinterprets the float's bits as an int, XORs in the seed and the salt shifted left by
		// 8, and reinterprets the result as a float; Decode applies the same XORs, which cancel.
		int temp = BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
		return BitConverter.ToSingle(BitConverter.GetBytes(temp ^ (_encodeSeed ^ _encodeSalt) ^ (_encodeSalt << 8)), 0);
	}
	public static float[] Encode(float[] array)
	{
		if (array == null) return null;

		float[] data = new float[array.Length];
		for (int i = 0; i < array.Length; ++i)
		{
			data[i] = Encode(array[i]);
		}

		return data;
	}

	public static float Decode(float value)
	{
		int temp = BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
		return BitConverter.ToSingle(BitConverter.GetBytes(temp ^ (_encodeSalt << 8) ^ (_encodeSeed ^ _encodeSalt)), 0);
	}
	public static float[] Decode(float[] array)
	{
		if (array == null) return null;

		float[] data = new float[array.Length];
		for (int i = 0; i < array.Length; ++i)
		{
			data[i] = Decode(array[i]);
		}

		return data;
	}




	public static byte[] Encode(byte[] value)
	{
		if (value == null) return null;

		byte[] data = new byte[value.Length];
		for (int i = 0; i < value.Length; ++i)
		{
			// Only the low byte of the recovered seed takes part, because each operand is cast to
			// byte.
			data[i] = (byte)(value[i] ^ (byte)(_encodeSeed ^ _encodeSalt) ^ (byte)_encodeSalt);
		}
		return data;
	}

	public static byte[] Decode(byte[] value)
	{
		if (value == null) return null;

		byte[] data = new byte[value.Length];
		for (int i = 0; i < value.Length; ++i)
		{
			data[i] = (byte)(value[i] ^ (byte)_encodeSalt ^ (byte)(_encodeSeed ^ _encodeSalt));
		}
		return data;
	}



	const int MaxBuffer = 2048;
	/// <summary>
	/// One shared builder capped at 2048 chars serves both string methods, so a longer string makes
	/// Insert throw.
	/// </summary>
	static StringBuilder _buffer = new StringBuilder(MaxBuffer, MaxBuffer);
	public static string Encode(string value)
	{
		// Null and empty both return an empty string, so null comes back as empty.
		if (string.IsNullOrEmpty(value)) return string.Empty;

		_buffer.Length = 0;
		_buffer.Insert(0, value);
		_buffer.Length = value.Length;

		for (int i = 0; i < value.Length; ++i)
		{
			// Each UTF-16 unit is XORed with the low 16 bits of the recovered seed.
			_buffer[i] = (char)(value[i] ^ (ushort)(_encodeSeed ^ _encodeSalt) ^ (ushort)_encodeSalt);
		}

		return _buffer.ToString();
	}
	public static string[] Encode(string[] array)
	{
		if (array == null) return null;

		string[] data = new string[array.Length];
		for (int i = 0; i < array.Length; ++i)
		{
			data[i] = Encode(array[i]);
		}

		return data;
	}

	public static string Decode(string value)
	{
		if (string.IsNullOrEmpty(value)) return string.Empty;

		_buffer.Length = 0;
		_buffer.Insert(0, value);
		_buffer.Length = value.Length;

		for (int i = 0; i < value.Length; ++i)
		{
			_buffer[i] = (char)(value[i] ^ (ushort)_encodeSalt ^ (ushort)(_encodeSeed ^ _encodeSalt));
		}

		return _buffer.ToString();
	}
	public static string[] Decode(string[] array)
	{
		if (array == null) return null;

		string[] data = new string[array.Length];
		for (int i = 0; i < array.Length; ++i)
		{
			data[i] = Decode(array[i]);
		}

		return data;
	}

	/// <summary>
	/// The seed's low byte is XORed into every byte first; the byte overloads change the given
	/// array in place and return it.
	/// </summary>
	public static string EncodeBlockChain(string value, int seed = 0)
	{
		if (value == null) return null;
		return Convert.ToBase64String(EncodeBlockChain(Encoding.UTF8.GetBytes(value), seed));
	}
	public static byte[] EncodeBlockChain(byte[] value, int seed = 0)
	{
		if (value == null) return null;

		if (seed != 0)
		{
			for (int i = 0; i < value.Length; ++i)
			{
				value[i] = (byte)(value[i] ^ seed);
			}
		}

		// Each byte is XORed with its original right neighbour and the last with the already
		// changed first byte, so [1,2,3] becomes [3,1,0].
		for (int i = 0; i < value.Length; ++i)
		{
			if (i + 1 < value.Length)
			{
				value[i] = (byte)(value[i] ^ value[i + 1]);
			}
			else
			{
				value[i] = (byte)(value[i] ^ value[0]);
			}
		}

		return value;
	}

	public static string DecodeBlockChain(string base64, int seed = 0)
	{
		if (base64 == null) return null;

		// Maps space and '-' to '+' and '_' to '/', so URL-safe base64, and base64 whose plus
		// signs were turned into spaces, still decode.
		string fixed2 = base64.Replace(' ', '+');
		string fixed3 = fixed2.Replace('_', '/');
		string fixed4 = fixed3.Replace('-', '+');
		return Encoding.UTF8.GetString(DecodeBlockChain(Convert.FromBase64String(fixed4), seed));
	}
	public static byte[] DecodeBlockChain(byte[] value, int seed = 0)
	{
		if (value == null) return null;

		// Works right to left: the last byte is undone first against the still-encoded first byte,
		// then each byte against its already decoded right neighbour, so [3,1,0] gives back
		// [1,2,3].
		for (int i = value.Length - 1; i >= 0; --i)
		{
			if (i + 1 < value.Length)
			{
				value[i] = (byte)(value[i + 1] ^ value[i]);
			}
			else
			{
				value[i] = (byte)(value[0] ^ value[i]);
			}
		}

		// The seed XOR comes last here, reversing its order in EncodeBlockChain.
		if (seed != 0)
		{
			for (int i = 0; i < value.Length; ++i)
			{
				value[i] = (byte)(value[i] ^ seed);
			}
		}

		return value;
	}
}
