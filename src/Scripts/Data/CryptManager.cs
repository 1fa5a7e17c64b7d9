/*
 * Encrypts and decrypts text with AES-CBC under one fixed 256-bit key, and packs the random IV
 * ahead of the ciphertext in a single Base64 string. It also adds Extract, an alias for Where on
 * sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CustomAttribute
{
    /// <summary>
    /// 세이브 파일과 시트 파일을 AES로 암호화합니다.
    /// </summary>
    public static class CryptManager
    {
        private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("Lordetra-Tallarex"));

        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                // Aes.Create gives a fresh random IV, and EncryptCbc pads with PKCS7, so "abc"
                // becomes 16 IV bytes plus 16 cipher bytes, a 44-character Base64 string.
                byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                return Convert.ToBase64String(aes.IV.Concat(data).ToArray());
            }
        }

        public static string Decrypt(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                // Splits off the leading 16-byte IV that Encrypt wrote; invalid Base64 or data
                // shorter than 16 bytes throws.
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
            }
        }
    }

    public static class LinqExtension
    {
        /// <summary>
        /// 조건에 맞는 값만 골라냅니다.
        /// </summary>
        public static IEnumerable<T> Extract<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return source.Where(predicate);
        }
    }
}
