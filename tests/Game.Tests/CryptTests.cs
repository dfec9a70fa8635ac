using System.Text;
using Xunit;

public class CryptTests
{
	[Fact]
	public void EncryptDecryptRoundTripAndInMemoryEncode()
	{
		Assert.True(CryptMgr.Init(Encoding.UTF8.GetBytes("0123456789abcdef")));
		string secret = CryptMgr.Encrypt("carrot");
		Assert.NotEqual("carrot", secret);
		Assert.Equal("carrot", CryptMgr.Decrypt(secret));
		Assert.Equal(1234, CryptMgr.Decode(CryptMgr.Encode(1234)));
		Assert.Equal(CryptMgr.MakeHash("a"), CryptMgr.MakeHash("a"));
		Assert.NotEqual(CryptMgr.MakeHash("a"), CryptMgr.MakeHash("b"));
	}
}
