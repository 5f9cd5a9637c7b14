// Stand-in for the base class that the Android head's Legacy/SHA3Managed.cs (linked into the phone) derives from:
// the Keccak sponge's state, its input buffer and round constants, and the hash sizes. SHA3Managed does the
// permutation and the padding.
using System;
using System.Security.Cryptography;

namespace Brarovo.Solrivik.Droid.Legacy
{
    public abstract class SHA3 : HashAlgorithm
    {
        // The 24 round constants of Keccak-f[1600].
        protected static readonly ulong[] RoundConstants =
        {
            0x0000000000000001UL, 0x0000000000008082UL, 0x800000000000808aUL, 0x8000000080008000UL,
            0x000000000000808bUL, 0x0000000080000001UL, 0x8000000080008081UL, 0x8000000000008009UL,
            0x000000000000008aUL, 0x0000000000000088UL, 0x0000000080008009UL, 0x000000008000000aUL,
            0x000000008000808bUL, 0x800000000000008bUL, 0x8000000000008089UL, 0x8000000000008003UL,
            0x8000000000008002UL, 0x8000000000000080UL, 0x000000000000800aUL, 0x800000008000000aUL,
            0x8000000080008081UL, 0x8000000000008080UL, 0x0000000080000001UL, 0x8000000080008008UL
        };

        // The 25 lanes of 64 bits.
        protected ulong[] state;
        // Input waiting for a full block; buffLength bytes of it are used.
        protected byte[] buffer;
        protected int buffLength;

        protected SHA3(int hashBitLength)
        {
            if (hashBitLength != 224 && hashBitLength != 256 && hashBitLength != 384 && hashBitLength != 512)
            {
                throw new ArgumentException("hashBitLength must be 224, 256, 384, or 512", nameof(hashBitLength));
            }
            HashSizeValue = hashBitLength;
            Initialize();
        }

        public int HashByteLength => HashSizeValue / 8;

        // The rate in bytes: the 200-byte state less twice the hash length.
        public int SizeInBytes => 200 - 2 * HashByteLength;

        public override void Initialize()
        {
            buffLength = 0;
            buffer = null;
            state = new ulong[25];
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }
            if (ibStart < 0 || cbSize < 0 || ibStart + cbSize > array.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(cbSize));
            }
        }

        // Moves as much input as fits into the buffer; offset and count then tell what is left.
        protected void AddToBuffer(byte[] array, ref int offset, ref int count)
        {
            int amount = Math.Min(count, SizeInBytes - buffLength);
            Buffer.BlockCopy(array, offset, buffer, buffLength, amount);
            offset += amount;
            buffLength += amount;
            count -= amount;
        }

        protected static ulong ROL(ulong a, int offset)
        {
            return (a << offset) | (a >> (64 - offset));
        }
    }
}
