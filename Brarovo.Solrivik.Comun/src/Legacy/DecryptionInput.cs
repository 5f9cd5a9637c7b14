/*
 * Carries the start code and the stored legacy values that Decryption needs. UUID holds the
 * encrypted password seed.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Legacy
{
    public class DecryptionInput
    {
        public string UUID { get; set; }
        public string UUIDName { get; set; }
        public string StartCode { get; set; }
        public string EncryptedUsername { get; set; }
        public string EncryptedPasswod { get; set; }
    }
}
