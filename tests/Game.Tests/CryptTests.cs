using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class CryptTests
{
	[Fact]
	public void EncryptDecryptRoundTripTamperAndInMemoryEncode()
	{
		Assert.True(CryptMgr.Init(Encoding.UTF8.GetBytes("0123456789abcdef")));
		string secret = CryptMgr.Encrypt("carrot 당근 胡萝卜");
		Assert.NotEqual("carrot 당근 胡萝卜", secret);
		Assert.Equal("carrot 당근 胡萝卜", CryptMgr.Decrypt(secret));
		byte[] bytes = { 0, 1, 2, 250, 255 };
		Assert.Equal(bytes, CryptMgr.Decrypt(CryptMgr.Encrypt(bytes)));

		// A flipped bit in the first block spoils the padding of the last one: decryption fails.
		byte[] cipher = Convert.FromBase64String(CryptMgr.Encrypt("twenty bytes of text"));
		cipher[15] ^= 1;
		Assert.ThrowsAny<CryptographicException>(() => CryptMgr.Decrypt(cipher));

		// In-memory protection is symmetric and hides the plain value.
		Assert.NotEqual(1234, CryptMgr.Encode(1234));
		Assert.Equal(1234, CryptMgr.Decode(CryptMgr.Encode(1234)));
		Assert.Equal(12345678901L, CryptMgr.Decode(CryptMgr.Encode(12345678901L)));
		Assert.Equal(1.5f, CryptMgr.Decode(CryptMgr.Encode(1.5f)));
		Assert.Equal("nest", CryptMgr.Decode(CryptMgr.Encode("nest")));
		Assert.Equal("link", CryptMgr.DecodeBlockChain(CryptMgr.EncodeBlockChain("link", 7), 7));

		// Pref key names are salted hashes, unlike the plain hash.
		Assert.NotEqual(CryptMgr.MakeHash("Uuid"), CryptMgr.MakeKeyHash("Uuid"));
		Assert.Equal(CryptMgr.MakeKeyHash("Uuid"), CryptMgr.MakeKeyHash("Uuid"));
		Assert.Equal(64, CryptMgr.MakeHash("a").Length);
	}
}
