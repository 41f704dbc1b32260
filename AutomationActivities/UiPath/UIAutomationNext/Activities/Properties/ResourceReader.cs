/*
 * Parses a comma-separated list of decimal byte values, RSA-decrypts them with OAEP padding using
 * the XML key in FunctionalResources.ppk, and decodes the result as UTF-16 text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace UiPath.UIAutomationNext.Activities.Properties
{
	internal static class ResourceReader
	{
		internal static string ReadString(string data)
		{
			using (var rsa = new RSACryptoServiceProvider())
			{
				var compressedBytes = data.Split(',');
				var temp = new byte[compressedBytes.Length];
				for (int i = 0; i < compressedBytes.Length; i++)
				{
					// Convert.ToByte throws on non-numeric entries or values outside 0–255.
					temp[i] = Convert.ToByte(compressedBytes[i]);
				}
				rsa.FromXmlString(FunctionalResources.ppk);

				var decryptedBytes = rsa.Decrypt(temp, true);
				return Encoding.Unicode.GetString(decryptedBytes);
			}
		}
	}
}
