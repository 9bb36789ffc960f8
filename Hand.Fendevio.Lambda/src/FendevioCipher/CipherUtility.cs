/*
 * Encrypts and decrypts strings with AES and an HMAC-SHA256 tag, both keyed through MakeKeys from
 * a per-file key string and a shared key. EncryptDataString produces Base64 of a 16-byte random
 * IV, the CBC ciphertext and a 32-byte tag over the IV and ciphertext. DecryptDataString splits
 * that layout, checks the tag before decrypting, and returns an empty string on any failure. Both
 * sides must pass identical key strings, since one differing character changes both derived keys.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Hand.Fendevio.FendevioCipher
{
    /// <summary>
    /// 文字列の暗号化・復号。
    /// 鍵はファイル毎の鍵 (Keys) と共通鍵から作り、暗号文は Base64 (IV + AES-CBC 暗号文 + HMAC-SHA256) です。
    /// </summary>
    public static class CipherUtility
    {
        /// <summary>
        /// The IV length equals the AES block size and the tag length equals the SHA-256 output;
        /// together they fix the offsets used to split the data.
        /// </summary>
        private const int _IVSize = 16;
        private const int _MacSize = 32;

        /// <summary>
        /// 新しい ID (UUID、"xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx" の小文字) を作ります。
        /// </summary>
        public static string UuidCreate()
        {
            // Format "D" gives 32 hex digits grouped 8-4-4-4-12 with hyphens, 36 characters in
            // all.
            return Guid.NewGuid().ToString("D");
        }

        /// <summary>
        /// 文字列を暗号化します。
        /// </summary>
        public static string EncryptDataString(string value_, string keys_, string sharedKey_)
        {
            byte[] aesKey, macKey;
            MakeKeys(keys_, sharedKey_, out aesKey, out macKey);

            using (Aes aes = Aes.Create())
            {
                aes.Key = aesKey;
                // A fresh random IV per call makes the same text encrypt differently each time; it
                // is stored in front of the ciphertext so decryption can recover it.
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(value_);
                byte[] body;
                using (ICryptoTransform enc = aes.CreateEncryptor())
                {
                    // Aes defaults to CBC with PKCS7 padding, so the ciphertext is the plaintext
                    // length rounded up to the next multiple of 16: 5 UTF-8 bytes give 16, and 16
                    // bytes give 32.
                    body = enc.TransformFinalBlock(plain, 0, plain.Length);
                }
                byte[] data = new byte[_IVSize + body.Length + _MacSize];
                Buffer.BlockCopy(aes.IV, 0, data, 0, _IVSize);
                Buffer.BlockCopy(body, 0, data, _IVSize, body.Length);
                using (HMACSHA256 hmac = new HMACSHA256(macKey))
                {
                    // The tag covers the IV and ciphertext together and fills the last 32 bytes;
                    // for 5 bytes of text the buffer is 16 + 16 + 32 = 64 bytes, which is 88
                    // Base64 characters.
                    Buffer.BlockCopy(hmac.ComputeHash(data, 0, _IVSize + body.Length), 0, data, _IVSize + body.Length, _MacSize);
                }
                return Convert.ToBase64String(data);
            }
        }

        /// <summary>
        /// 暗号文を復号します。鍵が合わない、または暗号文の形式でない場合は空文字を返します。
        /// </summary>
        public static string DecryptDataString(string value_, string keys_, string sharedKey_)
        {
            try
            {
                // Surrounding whitespace is trimmed first; a null value or malformed Base64 throws
                // and ends in the catch.
                byte[] data = Convert.FromBase64String(value_.Trim());
                int bodyLength = data.Length - _IVSize - _MacSize;
                // Data of 48 bytes or fewer cannot hold the IV, the tag and at least one
                // ciphertext byte, so it is rejected before any key work.
                if (bodyLength <= 0)
                {
                    return string.Empty;
                }

                byte[] aesKey, macKey;
                MakeKeys(keys_, sharedKey_, out aesKey, out macKey);

                byte[] mac;
                using (HMACSHA256 hmac = new HMACSHA256(macKey))
                {
                    mac = hmac.ComputeHash(data, 0, _IVSize + bodyLength);
                }
                // Any differing tag byte means wrong keys or altered data, and the text is
                // rejected without attempting decryption.
                for (int i = 0; i < _MacSize; i++)
                {
                    if (mac[i] != data[_IVSize + bodyLength + i])
                    {
                        return string.Empty;
                    }
                }

                using (Aes aes = Aes.Create())
                {
                    aes.Key = aesKey;
                    byte[] iv = new byte[_IVSize];
                    Buffer.BlockCopy(data, 0, iv, 0, _IVSize);
                    aes.IV = iv;
                    using (ICryptoTransform dec = aes.CreateDecryptor())
                    {
                        // The ciphertext is decrypted in place between IV and tag; a length that
                        // is not a block multiple, or bad padding, throws and is caught below.
                        return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, _IVSize, bodyLength));
                    }
                }
            }
            catch
            {
                // Every failure, including wrong keys, maps to an empty string, so an empty
                // plaintext and a failure look the same to callers.
                return string.Empty;
            }
        }

        /// <summary>
        /// ファイル毎の鍵と共通鍵から、暗号鍵と改ざん検知用の鍵を作ります。
        /// </summary>
        private static void MakeKeys(string keys_, string sharedKey_, out byte[] aesKey_, out byte[] macKey_)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // Distinct prefixes in front of the same key material give two different 32-byte
                // keys, one used as an AES-256 key and one as the HMAC key; newlines separate the
                // parts.
                aesKey_ = sha.ComputeHash(Encoding.UTF8.GetBytes("AES\n" + keys_ + "\n" + sharedKey_));
                macKey_ = sha.ComputeHash(Encoding.UTF8.GetBytes("MAC\n" + keys_ + "\n" + sharedKey_));
            }
        }
    }
}
