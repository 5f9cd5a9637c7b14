/*
 * Hashes a byte array with a new SHA3Managed on each call, with a 512-bit output unless the caller
 * gives another length.
 */
using Brarovo.Solrivik.Comun.Legacy;

namespace Brarovo.Solrivik.Droid.Legacy
{
    public class SHA3Service : ISHA3Service
    {
        public byte[] ComputeHash(byte[] input, int hashBitLength = 512)
        {
            SHA3Managed sha3Managed = new SHA3Managed(hashBitLength);
            return sha3Managed.ComputeHash(input);
        }
    }
}
