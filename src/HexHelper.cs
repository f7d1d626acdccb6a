/*
 * Converts between hex text and byte arrays, two characters per byte with the high nibble first;
 * ToHexString always writes uppercase letters.
 */
using System;

public class HexHelper
{
	
	public static byte[] HexStringToByteArray(string hex) {
		if (hex.Length % 2 != 0)
		{
			throw new System.ArgumentException("hex string must contain an even number of digits");
		}
		else
		{
			byte[] arr = new byte[hex.Length >> 1];	
			for (int i = 0; i < hex.Length >> 1; ++i)
			{
				arr[i] = (byte)((GetHexValue(hex[i << 1]) << 4) + (GetHexValue(hex[(i << 1) + 1])));
			}	
			return arr;
		}
	}

	static int GetHexValue(char hex) {
		int val = hex;
		// Maps each character by its code: digits subtract 48, uppercase letters 55 and lowercase
		// letters 87, so 'F' (70) and 'f' (102) both give 15.
		return val - (val < 58 ? 48 : (val < 97 ? 55 : 87));
	}

	public static string ToHexString(byte[] bytes)
	{
		char[] c = new char[bytes.Length * 2];
		byte b;
		for (int i = 0; i < bytes.Length; i++)
		{
			b = ((byte)(bytes[i] >> 4));
			// 0x37 is 55, so nibble 10 becomes code 65, 'A'.
			c[i * 2] = (char)(b > 9 ? b + 0x37 : b + 48);
			b = ((byte)(bytes[i] & 15));
			c[i * 2 + 1] = (char)(b > 9 ? b + 0x37 : b + 48);
		}
		return new string(c);
	}
}
