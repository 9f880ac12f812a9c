/*
 * Turns strings into Base64 ciphertext and back, choosing by the Cypher set at construction
 * between pass-through, TripleDES with a 16-byte key and AES with a 32-byte key, both in ECB mode.
 * Encrypt and Decrypt switch on the same mode, and each private routine takes its key from Key. As
 * a result, text encrypted by one instance decrypts with any other instance built with the same
 * Code.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Zalvario.Meep.Connector {

    /// <summary>
    /// Manages key-based encryption and decryption of strings. The defautl is TripleDes 128
    /// </summary>
    public class Cryptographer {

        public enum Code { Clear, TripleDes128, Aes256 }

        public Code Cypher { get; }

        /// <summary>
        /// Sets the cypher, default is TripleDes
        /// </summary>
        /// <param name="cypher">Entry in an ennumeration with available cyphers</param>
        public Cryptographer(Code cypher = Code.TripleDes128) {
            // Cypher has only a getter, so the mode chosen here holds for the instance's whole
            // lifetime.
            this.Cypher = cypher;
        }

        /// <summary>
        /// Encrypts source text
        /// </summary>
        /// <param name="source">Source text</param>
        /// <returns>Encrypted text based on selected cypher</returns>
        public string Encrypt(string source) {
            switch (Cypher) {
                case Code.Clear: {
                        return source;
                    }
                case Code.TripleDes128: {
                        return EncryptTripleDes(source, Key(16));
                    }
                case Code.Aes256: {
                        return EncryptAES256(source, Key(32));
                    }
                // Only reached for a Code value cast from an integer outside the three declared
                // members.
                default: {
                        throw new Exception(string.Format("Encryption mode {0} is not implemented", Cypher));
                    }
            }
        }

        /// <summary>
        /// Decrypts string based on selected cypher
        /// </summary>
        /// <param name="data">Source text</param>
        /// <returns>Decrypted data</returns>
        public string Decrypt(string data) {
            switch (Cypher) {
                case Code.Clear: {
                        // Unlike Encrypt, Clear decryption trims surrounding whitespace, so a
                        // round trip of " ab " yields "ab".
                        return data.Trim();
                    }
                case Code.TripleDes128: {
                        return DecryptTripleDes(data, Key(16));
                    }
                case Code.Aes256: {
                        return DecryptAES256(data, Key(32));
                    }
                default: {
                        throw new Exception(string.Format("Encryption mode {0} is not implemented", Cypher));
                    }
            }
        }

        private string EncryptAES256(string input, byte[] key) {
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(input);
            AesCryptoServiceProvider aes = new AesCryptoServiceProvider() { KeySize = 256, Key = key, Mode = CipherMode.ECB };
            ICryptoTransform cTransform = aes.CreateEncryptor();
            // AES padding defaults to PKCS7 and blocks are 16 bytes, so a 5-byte UTF-8 input
            // becomes 16 bytes, encoded as 24 Base64 characters.
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            aes.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        private string DecryptAES256(string input, byte[] key) {
            // Input that is not valid Base64 throws FormatException here, while a mismatched key
            // or mode surfaces as a CryptographicException from TransformFinalBlock.
            byte[] toDecryptArray = Convert.FromBase64String(input);
            AesCryptoServiceProvider aes = new AesCryptoServiceProvider() { KeySize = 256, Key = key, Mode = CipherMode.ECB };
            ICryptoTransform cTransform = aes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            aes.Clear();
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        private string EncryptTripleDes(string input, byte[] key) {
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(input);
            TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider() { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 };
            ICryptoTransform cTransform = tripleDes.CreateEncryptor();
            // TripleDES blocks are 8 bytes, so a 5-byte input pads to 8 bytes and yields 12 Base64
            // characters; the 16-byte key gives two-key TripleDES.
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tripleDes.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        private string DecryptTripleDes(string input, byte[] key) {
            byte[] toDecryptArray = Convert.FromBase64String(input);
            TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider() { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 };
            ICryptoTransform cTransform = tripleDes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            tripleDes.Clear();
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        private byte[] Key(int length) {
            // The seed is constant, so every call with the same length returns the same bytes;
            // decryption depends on this to rebuild the key that encryption used.
            Random rnd = new Random(491008);
            byte[] loadKey = new byte[length];
            rnd.NextBytes(loadKey);
            return loadKey;
        }
    }
}
