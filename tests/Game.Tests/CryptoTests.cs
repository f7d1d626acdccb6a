using System;
using Xunit;

// The crypto helpers' public calls: the save file's cipher, hex conversion and the DES MAC.
public class CryptoTests
{
	const string Key = "05f32654445171081083ba7f21b2ca36d939001244f81dfbe82b2a89fa8fbfa1";

	[Fact]
	public void EncryptedTextDecryptsBackWithTheSameKeyOnly()
	{
		byte[] data = CryptoHelper.EncryptUTF8("<account>Привет, fox</account>", Key);
		Assert.Equal("<account>Привет, fox</account>", CryptoHelper.DecryptUTF8(data, Key));
		Assert.NotEqual("<account>Привет, fox</account>", CryptoHelper.DecryptUTF8(data, Key.Replace('0', '1')));
		// The same text encrypts differently each time, and data written under the old fixed IV still reads.
		Assert.NotEqual(data, CryptoHelper.EncryptUTF8("<account>Привет, fox</account>", Key));
		byte[] old = HexHelper.HexStringToByteArray("15194E396BD87C1225B5DE2BD1774928827CF9F011C4EB19CE85EA767F133403");
		Assert.Equal("<account>old save</account>", CryptoHelper.DecryptUTF8(old, Key));
	}

	[Fact]
	public void HexConvertsBothWaysInEitherCaseAndRejectsOddLengths()
	{
		Assert.Equal(new byte[] { 0x0A, 0x1B, 0xFF, 0x70 }, HexHelper.HexStringToByteArray("0A1bfF70"));
		Assert.Equal("0A1BFF70", HexHelper.ToHexString(new byte[] { 0x0A, 0x1B, 0xFF, 0x70 }));
		Assert.Throws<ArgumentException>(() => HexHelper.HexStringToByteArray("ABC"));
	}

	[Fact]
	public void DesMacMatchesTheKnownValue()
	{
		DesHelper.TestMac();
		Assert.Throws<ArgumentException>(() => DesHelper.GetWorkingKey(HexHelper.HexStringToByteArray("0123456789ABCDEF"), "123"));
	}
}
