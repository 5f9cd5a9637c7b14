/*
 * Hashes a byte array, with the output bit length defaulting to 512.
 */
namespace Brarovo.Solrivik.Comun.Legacy
{
    public interface ISHA3Service
    {
        byte[] ComputeHash(byte[] input, int hashBitLength = 512);
    }
}
