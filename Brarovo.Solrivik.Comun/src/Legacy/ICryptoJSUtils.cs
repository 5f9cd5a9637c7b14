/*
 * Decrypts an OpenSSL-format encrypted string with a passphrase, returning text.
 */
using System;

namespace Brarovo.Solrivik.Comun.Legacy
{
    public interface ICryptoJSUtils
    {
        String OpenSSLDecrypt(String encrypted, String passphrase);
    }
}
