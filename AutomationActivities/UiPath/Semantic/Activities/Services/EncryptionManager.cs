/*
 * Encrypts and decrypts strings with AES and a base64-encoded key. Encrypt returns base64 of the
 * IV bytes followed by the ciphertext, and Decrypt reads the first 16 bytes back as the IV. Null
 * or empty input is returned unchanged. The key must decode to a valid AES key length, or creating
 * the transform throws.
 */
using System;
using System.Security.Cryptography;
using System.IO; 

namespace UiPath.Semantic.Activities.Services
{
    internal static class EncryptionManager
    {
        public static string Encrypt(string toEncrypt, string encryptionKey)
        {
            if (String.IsNullOrEmpty(toEncrypt))
                return toEncrypt;

            byte[] keyArray = Convert.FromBase64String(encryptionKey);
            // Aes.Create supplies a fresh IV here, which is stored in front of the output.
            using (var aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(keyArray, aes.IV))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the writer also disposes the CryptoStream, which writes the
                        // final padded block; that must happen before ms.ToArray runs.
                        using (StreamWriter sw = new StreamWriter(cs))
                            sw.Write(toEncrypt);
                    }

                    byte[] iv = aes.IV;
                    byte[] encryptedContent = ms.ToArray();

                    // For "hello", the 5 UTF-8 bytes pad to a 16-byte ciphertext, which with the
                    // 16-byte IV gives 32 bytes.
                    byte[] result = new byte[iv.Length + encryptedContent.Length];

                    Buffer.BlockCopy(iv, 0, result, 0, iv.Length);
                    Buffer.BlockCopy(encryptedContent, 0, result, iv.Length, encryptedContent.Length);

                    return Convert.ToBase64String(result);
                }
            }
        }
        public static string Decrypt(string toDecrypt, string encryptionKey)
        {
            if (String.IsNullOrEmpty(toDecrypt))
                return toDecrypt;

            byte[] encryptedContent = Convert.FromBase64String(toDecrypt);

            // The 16 bytes match the AES block and IV size that Encrypt writes. Input that decodes
            // to fewer than 16 bytes gives a negative array size here and throws.
            byte[] iv = new byte[16];
            byte[] encryptedData = new byte[encryptedContent.Length - iv.Length];

            Buffer.BlockCopy(encryptedContent, 0, iv, 0, iv.Length);
            Buffer.BlockCopy(encryptedContent, iv.Length, encryptedData, 0, encryptedContent.Length - iv.Length);

            byte[] keyArray = Convert.FromBase64String(encryptionKey);

            using (var aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(keyArray, iv))
            {
                using (MemoryStream ms = new MemoryStream(encryptedData))
                {
                    using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                    using (StreamReader sw = new StreamReader(cs))
                        return sw.ReadToEnd();
                }
            }
        }
    }
}
