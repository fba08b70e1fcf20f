// Stand-in for the Utilities.Crypto library's SymmetricCryptography<T>: encrypts and decrypts
// text with a .NET symmetric algorithm and a fixed key and IV (UTF-8 plaintext, Base64 ciphertext).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Utilities.Crypto
{
    public class SymmetricCryptography<T> where T : SymmetricAlgorithm, new()
    {
        private readonly byte[] key;
        private readonly byte[] iv;

        public SymmetricCryptography(byte[] key, byte[] iv)
        {
            this.key = key;
            this.iv = iv;
        }

        public string Encrypt(string plainText)
        {
            byte[] data = Encoding.UTF8.GetBytes(plainText);
            using (T algorithm = new T())
            using (ICryptoTransform encryptor = algorithm.CreateEncryptor(key, iv))
            {
                return Convert.ToBase64String(Transform(encryptor, data));
            }
        }

        public string Decrypt(string cipherText)
        {
            // An action clip saved without credentials holds an empty attribute.
            if (cipherText.Length == 0)
                return string.Empty;
            byte[] data = Convert.FromBase64String(cipherText);
            using (T algorithm = new T())
            using (ICryptoTransform decryptor = algorithm.CreateDecryptor(key, iv))
            {
                return Encoding.UTF8.GetString(Transform(decryptor, data));
            }
        }

        private static byte[] Transform(ICryptoTransform transform, byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (CryptoStream crypto = new CryptoStream(output, transform, CryptoStreamMode.Write))
                {
                    crypto.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }
    }
}
