// Stand-in for the maker's encryption library Evnevo.PassProtect2, which can't be had here.
// AES-CBC with a key derived from the shared password (Rfc2898DeriveBytes); the random salt and IV
// travel inside the Base64 text, and an HMAC over them and the cipher text makes a wrong password
// or foreign text throw.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Evnevo.PassProtect2
{
    public static class Protect
    {
        public static string EncryptStringAES(string plainText, string sharedSecret, ref string sOut)
        {
            var salt = Cipher.Random(Cipher.SaltSize);
            using (var aes = Cipher.Create(sharedSecret, salt, out var macKey))
            using (var encryptor = aes.CreateEncryptor())
            {
                var plain = Encoding.UTF8.GetBytes(plainText);
                var body = salt.Concat(aes.IV)
                    .Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray();
                using (var hmac = new HMACSHA256(macKey))
                {
                    return Convert.ToBase64String(body.Concat(hmac.ComputeHash(body)).ToArray());
                }
            }
        }
    }

    public static class Decode
    {
        public static string DecryptStringAES(string cipherText, string sharedSecret, ref string sOut)
        {
            var data = Convert.FromBase64String(cipherText);
            var bodyLength = data.Length - Cipher.MacSize;
            if (bodyLength < Cipher.SaltSize + Cipher.IvSize)
            {
                throw new CryptographicException("The text is not protected text.");
            }
            var salt = data.Take(Cipher.SaltSize).ToArray();
            using (var aes = Cipher.Create(sharedSecret, salt, out var macKey))
            {
                using (var hmac = new HMACSHA256(macKey))
                {
                    if (!hmac.ComputeHash(data, 0, bodyLength).SequenceEqual(data.Skip(bodyLength)))
                    {
                        throw new CryptographicException("The password does not fit the text.");
                    }
                }
                aes.IV = data.Skip(Cipher.SaltSize).Take(Cipher.IvSize).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                {
                    var start = Cipher.SaltSize + Cipher.IvSize;
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, start, bodyLength - start));
                }
            }
        }
    }

    static class Cipher
    {
        internal const int SaltSize = 16;
        internal const int IvSize = 16;
        internal const int MacSize = 32;

        internal static byte[] Random(int size)
        {
            var bytes = new byte[size];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return bytes;
        }

        /// <summary>
        /// AES with a new IV, its key and the HMAC key both derived from the password and salt.
        /// </summary>
        internal static Aes Create(string sharedSecret, byte[] salt, out byte[] macKey)
        {
            using (var derive = new Rfc2898DeriveBytes(sharedSecret, salt, 10000))
            {
                var aes = Aes.Create();
                aes.Key = derive.GetBytes(32);
                macKey = derive.GetBytes(32);
                aes.GenerateIV();
                return aes;
            }
        }
    }
}
