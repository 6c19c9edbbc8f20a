/*
 * Turns ASCII text into Base64 TripleDES ciphertext in ECB mode and back, keyed by the 16-byte MD5
 * hash of a passphrase. Encrypt and Decrypt derive the key the same way, so a string round-trips
 * only when both calls get the same passphrase. Neither method throws: on failure each returns a
 * string.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace TorvoLin.Manager
{
    public class CryptManager
    {

        /// <summary>
        /// On any exception this returns "Wrong Input. " followed by the exception message instead
        /// of Base64 text, so callers get a string in both the success and the failure case.
        /// </summary>
        public static String Encrypt(String strToEncrypt,String strKey)
         {
             try
             {
                 TripleDESCryptoServiceProvider objDESCrypto = new TripleDESCryptoServiceProvider();
                 MD5CryptoServiceProvider objHashMD5 = new MD5CryptoServiceProvider();
                 byte[] byteHash, byteBuff;
                 // MD5 gives 16 bytes, which TripleDES takes as a two-part key. ASCII encoding
                 // turns any non-ASCII character of the key into '?' before hashing.
                 byteHash = objHashMD5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(strKey));
                 objDESCrypto.Key = byteHash;
                 objDESCrypto.Mode = CipherMode.ECB;
                 byteBuff = ASCIIEncoding.ASCII.GetBytes(strToEncrypt);
                 return Convert.ToBase64String(objDESCrypto.CreateEncryptor().TransformFinalBlock(byteBuff, 0, byteBuff.Length));
             }
             catch (Exception ex)
             {
                 return "Wrong Input. " + ex.Message;
             }
         }

         /// <summary>
         /// Reverses Encrypt with the same key derivation. Malformed Base64, a wrong key that
         /// breaks the padding, or any other exception all yield an empty string.
         /// </summary>
         public static String Decrypt(String strEncrypted, String strKey)
         {
             try
             {
                 TripleDESCryptoServiceProvider objDESCrypto = new TripleDESCryptoServiceProvider();
                 MD5CryptoServiceProvider objHashMD5 = new MD5CryptoServiceProvider();
                 byte[] byteHash, byteBuff;
                 byteHash = objHashMD5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(strKey));
                 objDESCrypto.Key = byteHash;
                 objDESCrypto.Mode = CipherMode.ECB;
                 byteBuff = Convert.FromBase64String(strEncrypted);
                 string strDecrypted = ASCIIEncoding.ASCII.GetString(objDESCrypto.CreateDecryptor().TransformFinalBlock(byteBuff, 0, byteBuff.Length));
                 objDESCrypto = null;
                 return strDecrypted;
             }
             catch (Exception)
             {
                 return "";
             }
         }

        
 
    }
}
