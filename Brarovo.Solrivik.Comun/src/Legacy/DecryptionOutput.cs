/*
 * Plain username and password recovered by Decryption.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Legacy
{
    public class DecryptionOutput
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
