using System;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Desc: reprezinta o clasa o clasa de metode Auliliare pentru algoritamul DES
/// </summary>
public class DesHelper
{
	/// <summary>
	/// A fixed IV makes the same input and key always give the same output, which a MAC relies on.
	/// </summary>
	private static byte[] zeroIv = HexHelper.HexStringToByteArray("0000000000000000");
	
	/// <summary>
	/// Calculates the mac.
	/// </summary>
	/// <returns>The mac.</returns>
	/// <param name="input">Input.</param>
	/// <param name="masterKey">Master key.</param>
	/// <param name="terminalId">Terminal identifier.</param>
	public static byte[] CalculateMac(byte[] input, byte[] masterKey, string terminalId)
	{
		// The MAC encrypts the message under a key derived from the terminal id and keeps 4 bytes
		// of the final block.
		var workingKey = GetWorkingKey(masterKey, terminalId);
		var encrypted = Encrypt(input, workingKey);
		var mac = new byte[4];
		// Takes the first 4 bytes of the last 8-byte block, e.g. 100 input bytes pad to 104 and
		// give bytes 96 to 99. Output shorter than 8 bytes makes this index negative and throws.
		Array.Copy(encrypted, encrypted.Length - 8, mac, 0, 4);
		return mac;
	}
	
	/// <summary>
	/// Gets the working key.
	/// </summary>
	/// <returns>The working key.</returns>
	/// <param name="masterKey"> Master key.</param>
	/// <param name="terminalId">Terminal identifier.</param>
	public static byte[] GetWorkingKey(byte[] masterKey, string terminalId)
	{
		var terminalBytes = System.Text.Encoding.ASCII.GetBytes(terminalId);
		// Checks the character count; ASCII encoding gives one byte per character, so the derived
		// key is one 8-byte DES block.
		if (terminalId.Length != 8)
		{	
			throw new ArgumentException("terminalId must be 8 digits");
		}
		return Encrypt(terminalBytes, masterKey);
	}
	
	/// <summary>
	/// Encrypts the byte array using des given key and returns the encrypted result
	/// </summary>
	/// <returns>The encrypt.</returns>
	/// <param name="plainData">Byte array to be encrypted</param>
	/// <param name="key">Key.</param>
	public static byte[] Encrypt(byte[] plainData, byte[] key)
	{
		var des = new DESCryptoServiceProvider();
		// Output length is the input length rounded up to a multiple of 8.
		des.Padding = PaddingMode.Zeros;
		var stream = new MemoryStream();
		
		using(var cryptoStream = 	new CryptoStream(stream, des.CreateEncryptor(key, zeroIv), CryptoStreamMode.Write))
		{
			cryptoStream.Write(plainData, 0, plainData.Length);
		}
		return stream.ToArray();
	}
	
	/// <summary>
	/// Des test mac function
	/// </summary>
	/// <exception cref="System.ApplicationException">Generated when a validation fails</exception>
	public static void TestMac()
	{ 
		string terminalId = "00000001";
		var masterKey = HexHelper.HexStringToByteArray("0123456789ABCDEF");
		
		var msg = HexHelper.HexStringToByteArray("32303830313933303033313231313801010400850B0335560005037265636861726765001D0332303037303130323132303630300006033030303030303031000F0331323334001003303033001103313233001203333831363431323433313435001303313030302E303000140332000131323334");	
		
		var mac = CalculateMac(msg, masterKey, terminalId);
		
		var res = HexHelper.ToHexString(mac);
		// Throws on any mismatch with the known vector.
		if (res != "BB2F9D99")
		{
			throw new ApplicationException("MAC test failed");
		}
	}
	
	/// <summary>
	/// Encrypt the specified hexInput and hexKey.
	/// </summary>
	/// <returns>The encrypt.</returns>
	/// <param name="hexInput">Hex input.</param>
	/// <param name="hexKey">Hex key.</param>
	public static string TestEncrypt(string hexInput, string hexKey)
	{
		var input = HexHelper.HexStringToByteArray(hexInput);
		var key = HexHelper.HexStringToByteArray(hexKey);
		var encrypted = Encrypt(input, key);
		return HexHelper.ToHexString(encrypted);
	}
}	
