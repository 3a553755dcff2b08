/*
 * Encrypts and decrypts strings with AES, deriving the key and IV from a password and a fixed salt
 * through Rfc2898DeriveBytes. Encrypt turns UTF-8 text into Base64 ciphertext, and Decrypt
 * reverses it. A round trip works only when both methods derive identical bytes in the same order.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Veltator.Prisanix.ClientV2.Security
{
    public static class Scrambler
    {
        /// <summary>
        /// Both methods share this salt. Changing it makes all earlier output undecryptable.
        /// </summary>
        private const string SALT = "SALT_PLACEHOLDER";

        public static string Encrypt(string input, string password)
        {
            var inputBytes = Encoding.UTF8.GetBytes(input);

            // This uses 1000 iterations. Decrypt relies on the constructor default, which is also
            // 1000, so the two must stay equal.
            using (var derivedBytes = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(SALT), 1000))
            {
                using (var aesManaged = new AesManaged())
                {
                    // The largest legal sizes give a 128-bit block and a 256-bit key, so 32 key
                    // bytes and 16 IV bytes are taken.
                    aesManaged.BlockSize = aesManaged.LegalBlockSizes[0].MaxSize;
                    aesManaged.KeySize = aesManaged.LegalKeySizes[0].MaxSize;
                    // The key and then the IV are read in turn from one derivation stream, so
                    // swapping these lines here or in Decrypt changes both values. Because the
                    // salt is fixed, the same password and text always give the same output.
                    aesManaged.Key = derivedBytes.GetBytes(aesManaged.KeySize / 8);
                    aesManaged.IV = derivedBytes.GetBytes(aesManaged.BlockSize / 8);

                    var encryptor = aesManaged.CreateEncryptor();

                    var ms = new MemoryStream();
                    var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
                    cs.Write(inputBytes, 0, inputBytes.Length);
                    // This writes the final padded block. With the default PKCS7 padding, a 5-byte
                    // or empty input becomes 16 bytes, which is 24 Base64 characters.
                    cs.FlushFinalBlock();
                    cs.Close();

                    var message = ms.ToArray();
                    var outputString = Convert.ToBase64String(message);
                    ms.Close();
                    return outputString;
                }
            }
        }

        public static string Decrypt(string base64Input, string password)
        {
            // Input that is not valid Base64 throws FormatException here.
            var inputBytes = Convert.FromBase64String(base64Input);

            using (Rfc2898DeriveBytes derivedBytes = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(SALT)))
            {
                using (var rv = new AesManaged())
                {
                    rv.BlockSize = rv.LegalBlockSizes[0].MaxSize;
                    rv.KeySize = rv.LegalKeySizes[0].MaxSize;
                    rv.Key = derivedBytes.GetBytes(rv.KeySize / 8);
                    rv.IV = derivedBytes.GetBytes(rv.BlockSize / 8);

                    var decryptor = rv.CreateDecryptor();

                    var ms = new MemoryStream();
                    var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write);
                    cs.Write(inputBytes, 0, inputBytes.Length);
                    // A wrong password or altered data usually fails the padding check at this
                    // point and throws CryptographicException.
                    cs.FlushFinalBlock();
                    cs.Close();

                    var message = ms.ToArray();
                    var outputString = Encoding.UTF8.GetString(message, 0, message.Length);
                    ms.Close();

                    return outputString;
                }
            }
        }
    }
}
