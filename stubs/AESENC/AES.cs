// Stand-in for the AESENC library: AES-256 (CBC, PKCS7) from .NET's own cryptography; the IV is
// the first 16 bytes of the key.
using System;
using System.Security.Cryptography;
using System.Text;

namespace AESENC
{
    public static class AES
    {
        static Aes Create(string key)
        {
            Aes aes = Aes.Create();
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            aes.Key = keyBytes;
            aes.IV = new ArraySegment<byte>(keyBytes, 0, 16).ToArray();
            return aes;
        }

        public static byte[] AESEncrypt256(byte[] encryptBytes, string key)
        {
            using (Aes aes = Create(key))
            {
                return aes.EncryptCbc(encryptBytes, aes.IV);
            }
        }

        public static string AESDecrypt256(string decryptText, string key)
        {
            using (Aes aes = Create(key))
            {
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(decryptText), aes.IV));
            }
        }
    }
}
