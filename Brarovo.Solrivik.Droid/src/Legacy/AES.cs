/*
 * Decrypts a byte buffer with AES in CCM mode without padding and returns the plaintext as UTF-8
 * text; createCipher builds and initialises the cipher with the key, the optional IV and the
 * associated data.
 */
using System.Text;
using Javax.Crypto;
using Javax.Crypto.Spec;
using Java.Security;
using Java.Security.Spec;

namespace Brarovo.Solrivik.Droid.Legacy
{
    public class AES
    {
        static readonly string CIPHER_MODE = "CCM"; 
        static readonly string CIPHER = "AES/" + CIPHER_MODE + "/NoPadding"; 
        public static string decrypt(byte[] buf, byte[] key, byte[] iv, byte[] adata)
        {
            var skey = new SecretKeySpec(key, "AES");

            Cipher cipher = createCipher(CipherMode.DecryptMode, skey, iv, adata);
            byte[] decipheredText = cipher.DoFinal(buf);

            // The decrypted bytes are read as UTF-8, so the plaintext must have been UTF-8 text
            // when it was encrypted.
            return Encoding.UTF8.GetString(decipheredText);
        }

        private static Cipher createCipher(CipherMode cipherMode, IKey key, byte[] iv, byte[] adata)
        {
            Cipher cipher = Cipher.GetInstance(CIPHER);
            if (iv != null)
            {
                cipher.Init(cipherMode, key, new IvParameterSpec(iv));
            }
            else
            {
                cipher.Init(cipherMode, key);
            }

            // Associated data has to be supplied after Init and before DoFinal, so it is fed here
            // before decrypt runs DoFinal.
            cipher.UpdateAAD(adata);
            return cipher;
        }
    }
}
