/*
 * Encrypts text with DES into an uppercase hex string, decrypts such hex back to text, and
 * computes a file's MD5 digest as lowercase hex. Each encrypt or decrypt call builds a new
 * provider from the ASCII bytes of the key and IV, so both sides must pass the same pair. On any
 * exception, both return their input unchanged.
 */
using System;
using System.Security.Cryptography;

namespace PluginCore.Utilities
{
	/// <summary>
	/// DataEncryptor 加解密工具
	/// </summary>
	public class DataEncryptor
	{
		/// <summary>
		/// 加密
		/// </summary>
		/// <param name="original">要加密的字符串</param>
		/// <param name="key">密钥</param>
		/// <param name="iv">IV向量</param>
		public static string EncryptDES(string original, string key, string iv)
		{
			try
			{
				DESCryptoServiceProvider dsp = new DESCryptoServiceProvider();
				// DES needs an 8-byte key and IV, so each string must encode to exactly 8 ASCII
				// bytes; otherwise the setter throws and the catch returns the original text.
				dsp.Key = System.Text.Encoding.ASCII.GetBytes(key);
				dsp.IV = System.Text.Encoding.ASCII.GetBytes(iv);
				byte[] sr = System.Text.Encoding.UTF8.GetBytes(original);
				ICryptoTransform ict = dsp.CreateEncryptor();
				
				// BitConverter gives "0A-FF"; removing the dashes leaves "0AFF", two hex digits
				// per byte, which is the form DecryptDES parses.
				return BitConverter.ToString(ict.TransformFinalBlock(sr, 0, sr.Length)).Replace("-", string.Empty);
			}
			catch
			{
				return original;
			}
		}

		/// <summary>
		/// 解密
		/// </summary>
		/// <param name="hexString">已加密的串</param>
		/// <param name="key">密钥</param>
		/// <param name="iv">IV向量</param>
		public static string DecryptDES(string hexString, string key, string iv)
		{
			try
			{
				DESCryptoServiceProvider dsp = new DESCryptoServiceProvider();
				dsp.Key = System.Text.Encoding.ASCII.GetBytes(key);
				dsp.IV = System.Text.Encoding.ASCII.GetBytes(iv);
				// Each pair of hex digits becomes one byte, so "0AFF" gives {0x0A, 0xFF}; an odd
				// trailing digit is dropped by the integer division.
				byte[] bytearray = new byte[hexString.Length / 2];
				int j = 0;
				for (int i = 0; i < hexString.Length / 2; i++)
				{
					bytearray[i] = byte.Parse(hexString[j].ToString() + hexString[j + 1].ToString(), System.Globalization.NumberStyles.HexNumber);
					j = j + 2;
				}
				ICryptoTransform ict = dsp.CreateDecryptor();
				
				return System.Text.Encoding.UTF8.GetString(ict.TransformFinalBlock(bytearray, 0, bytearray.Length));
			}
			catch
			{
				return hexString;
			}
		}

		public static string GetMD5HashFromFile(string fileName)
		{
			System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] retVal = md5.ComputeHash(file);
			file.Close();

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < retVal.Length; i++)
			{
				// "x2" writes two lowercase digits per byte, so the 16-byte MD5 becomes 32
				// characters.
				sb.Append(retVal[i].ToString("x2"));
			}

			return sb.ToString();
		}
	}
}
