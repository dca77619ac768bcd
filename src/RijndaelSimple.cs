/*
 * Encrypts a string to Base64 and back with Rijndael in CBC mode, the key derived from a pass
 * phrase by PasswordDeriveBytes. Encrypt and Decrypt share no state. A value only round-trips when
 * both calls get the same pass phrase, salt, hash algorithm name, iteration count, IV and key
 * size. Salt and IV strings are taken as ASCII bytes, the text itself as UTF-8.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace velralix
{
    public class RijndaelSimple
    {
        public static string Encrypt(string plainText,
                                     string passPhrase,
                                     string saltValue,
                                     string hashAlgorithm,
                                     int passwordIterations,
                                     string initVector,
                                     int keySize)
        {
            // With RijndaelManaged's default 128-bit block, the IV must come to 16 bytes, i.e. a
            // 16-character ASCII string, or CreateEncryptor throws.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            
            var password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);
            
            // keySize is in bits, so 256 asks GetBytes for 32 bytes; it must be a size Rijndael
            // accepts, 128, 192 or 256.
            byte[] keyBytes = password.GetBytes(keySize / 8);
            
            var symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            
            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
            
            var memoryStream = new MemoryStream();
            var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            // FlushFinalBlock writes the padded last block, without which the output would lack
            // its tail. With the default PKCS7 padding a 5-byte text becomes one 16-byte block and
            // a 16-byte text becomes two.
            cryptoStream.FlushFinalBlock();
            
            byte[] cipherTextBytes = memoryStream.ToArray();
            
            memoryStream.Close();
            cryptoStream.Close();
            
            string cipherText = System.Convert.ToBase64String(cipherTextBytes);
            
            return cipherText;
        }
 
        public static string Decrypt(string cipherText,
                                     string passPhrase,
                                     string saltValue,
                                     string hashAlgorithm,
                                     int passwordIterations,
                                     string initVector,
                                     int keySize)
        {
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            // FromBase64String throws FormatException on input that is not Base64.
            byte[] cipherTextBytes = System.Convert.FromBase64String(cipherText);
            
            var password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);
            // The derivation has to repeat Encrypt's exactly; any different input gives another
            // key, and Read then usually throws on the padding.
            byte[] keyBytes = password.GetBytes(keySize / 8);
            
            using var symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            
            using ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
            
            // Disposed on leaving, also when a wrong key makes Read throw on the padding.
            using var memoryStream = new MemoryStream(cipherTextBytes);
            using var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            // Padding makes the ciphertext at least one byte longer than the plaintext, so its
            // length bounds the decrypted size.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
            
            // Read may return fewer bytes than asked, so it is called until the stream ends.
            int decryptedByteCount = 0, readByteCount;
            while ((readByteCount = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
                decryptedByteCount += readByteCount;
            
            memoryStream.Close();
            cryptoStream.Close();
            
            // Only the bytes actually read are decoded; the rest of the buffer is spare room left
            // as zeros.
            string plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
            
            return plainText;
        }
    }
}
