/*
 * Uses an RSA key pair kept in the Android KeyStore under a caller-given alias, with PKCS#1 v1.5
 * padding. decrypt asks CreateCipher for a decrypting cipher; CreateCipher loads the alias's
 * private-key entry through GetKeyStoreEntry and picks the certificate's public key for encryption
 * or the private key for decryption, and any other mode throws.
 */
using System;
using System.IO;
using Android.Security.Keystore;

using Javax.Crypto;
using Javax.Crypto.Spec;
using Java.Security;
using Java.Security.Spec;
using Java.Security.Cert;

namespace Brarovo.Solrivik.Droid.Legacy
{
    public static class RSA
    {
        private static readonly string KEYSTORE_PROVIDER = "AndroidKeyStore";
        private static readonly string CIPHER = "RSA/ECB/PKCS1Padding";

        //Decryption
        public static byte[] decrypt(byte[] encrypted, string alias)
        {
            Cipher cipher = CreateCipher(CipherMode.DecryptMode, alias);
            return cipher.DoFinal(encrypted);
        }

        public static Cipher CreateCipher(CipherMode cipherMode, string alias)
        {
            // Read the Android KeyStore
            KeyStore.PrivateKeyEntry privateKeyEntry = GetKeyStoreEntry(alias);
            // A missing alias gives a null entry, and that null is turned here into an exception
            // that names the alias.
            if(privateKeyEntry == null)
                throw new System.Exception("Failed to load key for " + alias);

            IKey cipherKey;
            switch (cipherMode)
            {
                case CipherMode.EncryptMode:
                    cipherKey = privateKeyEntry.Certificate.PublicKey;
                    break;
                case CipherMode.DecryptMode:
                    cipherKey = privateKeyEntry.PrivateKey;
                    break;
                default:
                    throw new System.Exception("Invalid cipher mode parameter");
            }

            Cipher cipher = Cipher.GetInstance(CIPHER);
            cipher.Init(cipherMode, cipherKey);
            return cipher; 
        }

        // Returns the Android KeyStore PrivateKey
        private static Java.Security.KeyStore.PrivateKeyEntry GetKeyStoreEntry(string alias)
        {
            KeyStore keyStore = KeyStore.GetInstance(KEYSTORE_PROVIDER);
            // The Android KeyStore must be loaded with no stream and no password before entries
            // can be read; the keys stay in the system store.
            keyStore.Load((Stream)null, null);

            return (KeyStore.PrivateKeyEntry) keyStore.GetEntry(alias, null);
        }
    }
}
