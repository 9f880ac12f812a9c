using System;
using System.Text;
using System.Security.Cryptography;

namespace Zalvario.Meep.Connector {

    /// <summary>
    /// Manages key-based encryption and decryption of strings. The defautl is TripleDes 128
    /// </summary>
    public class Cryptographer {

        public enum Code { Clear, TripleDes128, Aes256 }

        public Cryptographer.Code Cypher { get; }

        /// <summary>
        /// Sets the cypher, default is TripleDes
        /// </summary>
        /// <param name="cypher">Entry in an ennumeration with available cyphers</param>
        public Cryptographer(Cryptographer.Code cypher = Cryptographer.Code.TripleDes128) {
            this.Cypher = (Cryptographer.Code)cypher;
        }

        /// <summary>
        /// Encrypts source text
        /// </summary>
        /// <param name="source">Source text</param>
        /// <returns>Encrypted text based on selected cypher</returns>
        public string Encrypt(string source) {
            switch (Cypher) {
                case Cryptographer.Code.Clear: {
                        return source;
                    }
                case Cryptographer.Code.TripleDes128: {
                        return EncryptTripleDes(source, Key(16));
                    }
                case Cryptographer.Code.Aes256: {
                        return EncryptAES256(source, Key(32));
                    }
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
                case Cryptographer.Code.Clear: {
                        return data.Trim();
                    }
                case Cryptographer.Code.TripleDes128: {
                        return DecryptTripleDes(data, Key(16));
                    }
                case Cryptographer.Code.Aes256: {
                        return DecryptAES256(data, Key(32));
                    }
                default: {
                        throw new Exception(string.Format("Encryption mode {0} is not implemented", Cypher));
                    }
            }
        }

        private string EncryptAES256(string input, byte[] key) {
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(input);
            AesCryptoServiceProvider richTripleDES = new AesCryptoServiceProvider() { KeySize = 256, Key = key, Mode = CipherMode.ECB };
            ICryptoTransform cTransform = richTripleDES.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            richTripleDES.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        private string DecryptAES256(string input, byte[] key) {
            byte[] toDecryptArray = Convert.FromBase64String(input);
            AesCryptoServiceProvider richTripleDES = new AesCryptoServiceProvider() { KeySize = 256, Key = key, Mode = CipherMode.ECB };
            ICryptoTransform cTransform = richTripleDES.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            richTripleDES.Clear();
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        private string EncryptTripleDes(string input, byte[] key) {
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(input);
            TripleDESCryptoServiceProvider richTripleDES = new TripleDESCryptoServiceProvider() { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 };
            ICryptoTransform cTransform = richTripleDES.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            richTripleDES.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        private string DecryptTripleDes(string input, byte[] key) {
            byte[] toDecryptArray = Convert.FromBase64String(input);
            TripleDESCryptoServiceProvider richTripleDES = new TripleDESCryptoServiceProvider() { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 };
            ICryptoTransform cTransform = richTripleDES.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            richTripleDES.Clear();
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        private byte[] Key(int length) {
            Random rnd = new Random(491008);
            byte[] loadKey = new byte[length];
            rnd.NextBytes(loadKey);
            return loadKey;
        }
    }
}
