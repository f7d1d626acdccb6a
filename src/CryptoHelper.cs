using System;
using System.IO;
using System.Security.Cryptography;
using System.Linq;
using System.Text;

/// <summary>
/// Crypto helper.
/// </summary>
public  class CryptoHelper
{
	/// <summary>
	/// The IV length (32 bytes) fixes the cipher block size and drives the format test in Decrypt.
	/// </summary>
	private static byte[] IV = HexHelper.HexStringToByteArray("85cd48da787d29846796982c5fea7d7d79b5efbaf19fdb56951f81ed621d3f02");
	
	/// <summary>
	/// Gets the random bytes.
	/// </summary>
	/// <returns>The random bytes.</returns>
	/// <param name="size">Size.</param>
	public static byte[] GetRandomBytes(int size)
	{
		// Taken from a cryptographic random source, so each message gets a fresh IV.
		var r = RandomNumberGenerator.Create();
		var data = new byte[size];
		r.GetBytes(data);
	 
		return data;
	}
    	
	/// <summary>
	/// Encrypt the specified plainData and key.
	/// </summary>
	/// <returns>Encrypted data.</returns>
	/// <param name="plainData"> data to be encrypted.</param>
	/// <param name="key">key in bytes</param>
	public static byte[] Encrypt(byte[] plainData, byte[] key)
	{
		// Output layout is [1][32-byte IV][ciphertext]. For example, 43 bytes of text pad to 64,
		// giving 97 bytes in total.
		using (var cipher = GetCipherAlgorithm())
		{ 
			var stream = new MemoryStream();
			// A fresh IV for each message goes before the data, after a 1 that marks this form: the
			// length is then one past whole blocks, where data under the fixed IV is whole blocks.
			var iv = GetRandomBytes(IV.Length);
			stream.WriteByte(1);
			stream.Write(iv, 0, iv.Length);
			using(var cryptoStream = new CryptoStream(stream, cipher.CreateEncryptor(key, iv), CryptoStreamMode.Write))
			{
				cryptoStream.Write(plainData, 0, plainData.Length);
			}
			
			var encrypted = stream.ToArray();
        	return encrypted;

		}
	}
    	
	/// <summary>
	/// Encrypt the specified plainData and hexKey.
	/// </summary>
	/// <returns>Encrypted data.</returns>
	/// <param name="plainData">data to be encrypted.</param>
	/// <param name="hexKey">Hex key.</param>
	public static byte[] Encrypt(byte[] plainData, string hexKey)
	{
		var key = HexHelper.HexStringToByteArray(hexKey);
		return Encrypt(plainData, key);
	}

	/// <summary>
	/// Encrypt the data specified as UTF8 string.
	/// </summary>
	/// <returns>Encrypted data.</returns>
	/// <param name="plainText">Plain text.</param>
	/// <param name="hexKey">Hex key.</param>
	public static byte[] EncryptUTF8(string plainText, string hexKey)
	{
		var plainData = Encoding.UTF8.GetBytes(plainText);
		var key = HexHelper.HexStringToByteArray(hexKey);
		return Encrypt(plainData, key);
	}
	
	/// <summary>
	/// Encrypt the data represented by UTF8 string using the specified plainText and key.
	/// </summary>
	/// <returns>Encrypted data.</returns>
	/// <param name="plainText">Plain text.</param>
	/// <param name="key">Key.</param>
	public static byte[] EncryptUTF8(string plainText, byte[] key)
	{
		var plainData = Encoding.UTF8.GetBytes(plainText);
		return Encrypt(plainData, key);
	}
	
	/// <summary>
	/// Decrypt the specified encryptedData and key given in bytes.
	/// </summary>
	/// <returns>Decripted data.</returns>
	/// <param name="encryptedData">Encrypted data.</param>
	/// <param name="key">data key.</param>
	public static byte[] Decrypt(byte[] encryptedData, byte[] key)
	{
		using (var cipher = GetCipherAlgorithm())
		{  
			// Data written before the IV was stored (whole blocks) was encrypted under the fixed IV.
			var iv = encryptedData.Length % IV.Length == 1 ? encryptedData.Skip(1).Take(IV.Length).ToArray() : IV;
			var offset = iv == IV ? 0 : 1 + IV.Length;
			var input = new MemoryStream(encryptedData, offset, encryptedData.Length - offset);
			// The buffer has the ciphertext length, so zero padding comes back as trailing zero
			// bytes that callers must strip.
			var plainData = new byte[encryptedData.Length - offset];
			using(var cryptoStream = new CryptoStream(input, cipher.CreateDecryptor(key, iv), CryptoStreamMode.Read))
			{
				cryptoStream.Read(plainData, 0, plainData.Length);
			}
			return plainData;
		}
	}
 	
	/// <summary>
	/// Decrypts encrypted data as UTF8 using the specified encryptedData and hexKey.
	/// </summary>
	/// <returns>The decrypted text.</returns>
	/// <param name="encryptedData">Encrypted data.</param>
	/// <param name="hexKey">Hex key.</param>
	public static string DecryptUTF8(byte[] encryptedData, string hexKey)
	{
		var key = HexHelper.HexStringToByteArray(hexKey);
		var result = Decrypt(encryptedData, key);
		// Strips the zero padding; text that genuinely ends in '\0' loses those characters as
		// well.
		return Encoding.UTF8.GetString(result).TrimEnd(Convert.ToChar(0));
	}

	/// <summary>
	/// Decrypts encrypted data as UTF8 using the specified encryptedData and key.
	/// </summary>
	/// <returns>The decrypted text.</returns>
	/// <param name="encryptedData">Encrypted data.</param>
	/// <param name="key">Key.</param>
	public static string DecryptUTF8(byte[] encryptedData, byte[] key)
	{
		var result = Decrypt(encryptedData, key);
		return Encoding.UTF8.GetString(result).TrimEnd(Convert.ToChar(0));
	}

	/// <summary>
	/// Gets the cipher algorithm.
	/// </summary>
	/// <returns>The cipher algritm.</returns>
	private static SymmetricAlgorithm GetCipherAlgorithm()
	{
		var cipher = new RijndaelManaged();
		// A 256-bit block is Rijndael-only, not AES, and must match the 32-byte IV.
		cipher.BlockSize = 256;
		cipher.KeySize = 256;
		cipher.Mode = CipherMode.CBC;
		// Zero padding rounds the ciphertext up to a multiple of 32 bytes and leaves no length
		// marker to strip.
		cipher.Padding = PaddingMode.Zeros;
		return cipher;
	}
	
	/// <summary>
	/// Test encrypt provided data using the specified hexInput and hexKey.
	/// </summary>
	/// <returns>Encrypted data as hex.</returns>
	/// <param name="hexInput">Hex input.</param>
	/// <param name="hexKey">Hex key.</param>
	public static string TestEncrypt(string hexInput, string hexKey)
	{
		var input = HexHelper.HexStringToByteArray(hexInput);
		var key = HexHelper.HexStringToByteArray(hexKey);
		var result = Encrypt(input, key);
		return HexHelper.ToHexString(result);
	}
	
	/// <summary>
	/// Tests the encrypt decrypt pair.
	/// </summary>
	public static void TestEncryptDecrypt()
	{
		var data = "The quick brown fox jumps over the lazy dog";
		var key = "05f32654445171081083ba7f21b2ca36d939001244f81dfbe82b2a89fa8fbfa1";
		var keyBytes = HexHelper.HexStringToByteArray(key);
		var encriptedData = EncryptUTF8(data, keyBytes);
		var decryptedData = DecryptUTF8(encriptedData, keyBytes);
	}
}
