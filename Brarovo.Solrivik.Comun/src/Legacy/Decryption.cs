/*
 * Decrypts the legacy username and password in three steps. The hashed start code unlocks the UUID
 * into a password seed. The hashed seed then unlocks the password, and the hashed UUID name
 * unlocks the username.
 */
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Services;
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Brarovo.Solrivik.Comun.Legacy
{
    public class Decryption
    {
        protected Decryption()
        {
        }

        public static DecryptionOutput DecryptLegacyCredentials(DecryptionInput input)
        {
            var cryptoService = DependencyService.Get<ICryptoJSUtils>();
            var sha3Service = DependencyService.Get<ISHA3Service>();

            // Every key is an ISHA3Service hash of the UTF-8 text, called with 512 as its size
            // argument and Base64-encoded.
            var hashedStartCode = Convert.ToBase64String(sha3Service.ComputeHash(Encoding.UTF8.GetBytes(input.StartCode), 512));

            var passwordSeed = cryptoService.OpenSSLDecrypt(input.UUID, hashedStartCode);
            var regex = "^([a-f\\d]{8}(-[a-f\\d]{4}){3}-[a-f\\d]{12}?)$";
            var options = RegexOptions.IgnoreCase;

            // A seed that is not in 8-4-4-4-12 hex form means the start code did not fit; throwing
            // here stops before the seed is used as a key.
            if (!Regex.Match(passwordSeed, regex, options).Success)
            {
                throw new InvalidOperationException("Password seed string is not valid");
            }

            var hashedPasswordSeed = Convert.ToBase64String(sha3Service.ComputeHash(Encoding.UTF8.GetBytes(passwordSeed), 512));

            var hashedUUIDName = Convert.ToBase64String(sha3Service.ComputeHash(Encoding.UTF8.GetBytes(input.UUIDName), 512));

            var username = cryptoService.OpenSSLDecrypt(input.EncryptedUsername, hashedUUIDName);
            var password = cryptoService.OpenSSLDecrypt(input.EncryptedPasswod, hashedPasswordSeed);

            return new DecryptionOutput { Username = username, Password = password };
        }
    }
}
