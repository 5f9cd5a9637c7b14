/*
 * Keccak sponge hash over 64-bit lanes, plugged into the SHA3 base class. HashCore absorbs input
 * in blocks of SizeInBytes bytes, keeping any remainder in the shared buffer with buffLength as
 * its fill count. HashFinal pads that remainder, absorbs it and returns the leading HashByteLength
 * bytes of state. Both pass blocks to KeccakF, which XORs a block into state and runs 24 rounds
 * over the 25 lanes.
 */
using System;
using System.Security.Cryptography;

namespace Brarovo.Solrivik.Droid.Legacy
{
    public class SHA3Managed : SHA3
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SHA3Managed"/> class.
        /// </summary>
        /// <param name="hashBitLength">Length of the hash in bits.
        /// Valid Hash Lengths include 224, 256, 384, 512.</param>
        public SHA3Managed(int hashBitLength)
                : base(hashBitLength)
        {
        }

        /// <summary>
        /// When overridden in a derived class, it routes data written to the object into Keccak Permutation
        /// (which is what happens when we call SHA3.HashCore).
        /// </summary>
        /// <param name="array">The input to compute the hash code of.</param>
        /// <param name="ibStart">The offset into the byte array from which to begin using data.</param>
        /// <param name="cbSize">The number of bytes in the byte array to use as data.</param>
        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            base.HashCore(array, ibStart, cbSize);

            if (cbSize == 0)
            {
                // no data added, state will not change
                return;
            }

            int sizeInBytes = SizeInBytes;

            // The buffer is created on the first non-empty input and reused after that; HashFinal
            // creates it the same way if no data ever arrived.
            if (buffer == null)
            {
                buffer = new byte[sizeInBytes];
            }

            // This is the number of 64-bit lanes in one block: with SizeInBytes 72, 72 >> 3 gives
            // 9. KeccakF XORs only these first lanes of the 25.
            int laneCount = sizeInBytes >> 3;
            ulong[] inb = new ulong[laneCount];

            // The absorb step below empties the buffer whenever it fills, so a full buffer here
            // has no room left and is reported instead of overwritten.
            if (buffLength == sizeInBytes)
            {
                throw new Exception("Unexpected error, the internal buffer is full");
            }

            // ibStart and cbSize are passed by reference, so the full-block loop and the remainder
            // copy below work from the values AddToBuffer leaves behind.
            AddToBuffer(array, ref ibStart, ref cbSize);

            if (buffLength == sizeInBytes)
            {
                // BlockCopy places the bytes into lanes in memory order, so on little-endian
                // devices byte 0 becomes the low byte of lane 0.
                Buffer.BlockCopy(buffer, 0, inb, 0, sizeInBytes);
                KeccakF(inb, laneCount);
                buffLength = 0;
            }

            // Whole blocks are absorbed straight from the caller's array: with 72-byte blocks and
            // 200 bytes left, two blocks (144 bytes) go through KeccakF and 56 bytes go on to the
            // remainder copy.
            while (cbSize >= sizeInBytes)
            {
                Buffer.BlockCopy(array, ibStart, inb, 0, sizeInBytes);
                KeccakF(inb, laneCount);

                cbSize -= sizeInBytes;
                ibStart += sizeInBytes;
            }

            if (cbSize > 0)
            {
                // The remainder is appended at buffLength and waits there for the next call or for
                // HashFinal.
                Buffer.BlockCopy(array, ibStart, buffer, buffLength, cbSize);
                buffLength += cbSize;
            }
        }

        /// <summary>
        /// When overridden in a derived class, finalizes the hash computation after the last data is processed.
        /// In our SHA3 case, we do Keccak State permutation after the last data is processed, per SHA3 standard
        /// </summary>
        /// <returns>The computed hash code.</returns>
        protected override byte[] HashFinal()
        {
            int sizeInBytes = SizeInBytes;
            byte[] hash = new byte[HashByteLength];

            if (buffer == null)
            {
                buffer = new byte[sizeInBytes];
            }
            else
            {
                // Absorbing a block resets only buffLength, so bytes past it may still hold an
                // earlier block and are zeroed before the padding is added.
                Array.Clear(buffer, buffLength, sizeInBytes - buffLength);
            }

            // A 0x01 goes right after the data and the top bit of the block's last byte is set.
            // With 71 of 72 bytes buffered, both marks land in byte 71, which becomes 0x81.
            buffer[buffLength++] = 0x01;
            buffer[sizeInBytes - 1] |= 0x80;

            int laneCount = sizeInBytes >> 3;
            ulong[] inb = new ulong[laneCount];
            Buffer.BlockCopy(buffer, 0, inb, 0, sizeInBytes);

            KeccakF(inb, laneCount);

            // This single permutation gives the output with no further squeeze. BlockCopy takes
            // the leading bytes of the ulong state in memory order, so a 512-bit hash is 64 bytes,
            // the first 8 lanes.
            Buffer.BlockCopy(state, 0, hash, 0, HashByteLength);

            return hash;

        }


        /// <summary>
        /// Absorbs one block and permutes: the first laneCount lanes of inb are XORed into state,
        /// then all 25 lanes are loaded into locals, run through 24 rounds (two per loop pass) and
        /// written back.
        /// </summary>
        private void KeccakF(ulong[] inb, int laneCount)
        {
            // The loop counts down from laneCount - 1 to 0, so lanes beyond the block keep their
            // value.
            while ((laneCount = laneCount - 1) >= 0)
            {
                state[laneCount] ^= inb[laneCount];
            }

            ulong a00, a01, a02, a03, a04,
                a05, a06, a07, a08, a09,
                a10, a11, a12, a13, a14,
                a15, a16, a17, a18, a19,
                a20, a21, a22, a23, a24;

            ulong b00, b01, b02, b03, b04;

            ulong e00, e01, e02, e03, e04,
                e05, e06, e07, e08, e09,
                e10, e11, e12, e13, e14,
                e15, e16, e17, e18, e19,
                e20, e21, e22, e23, e24;

            int idx = laneCount;

            // Local aNN holds lane x + 5y of the 5x5 state, so a07 is column 2, row 1.
            a00 = state[0];
            a01 = state[1];
            a02 = state[2];
            a03 = state[3];
            a04 = state[4];
            a05 = state[5];
            a06 = state[6];
            a07 = state[7];
            a08 = state[8];
            a09 = state[9];
            a10 = state[10];
            a11 = state[11];
            a12 = state[12];
            a13 = state[13];
            a14 = state[14];
            a15 = state[15];
            a16 = state[16];
            a17 = state[17];
            a18 = state[18];
            a19 = state[19];
            a20 = state[20];
            a21 = state[21];
            a22 = state[22];
            a23 = state[23];
            a24 = state[24];

            idx = 0;
            // Each pass runs two rounds: a to e with RoundConstants[idx], then e back to a with
            // RoundConstants[idx + 1]. The 12 passes, with idx running 0, 2, ..., 22, use all 24
            // constants and end with the result back in the a locals.
            while (idx < 24)
            {
                //// Perform the Theta, Rho, Pi, Chi, & Iota Steps ////

                ////// Prepare parities columns ////

                b00 = a00 ^ a05 ^ a10 ^ a15 ^ a20;
                b01 = a01 ^ a06 ^ a11 ^ a16 ^ a21;
                b02 = a02 ^ a07 ^ a12 ^ a17 ^ a22;
                b03 = a03 ^ a08 ^ a13 ^ a18 ^ a23;
                b04 = a04 ^ a09 ^ a14 ^ a19 ^ a24;

                // D for column x is the parity of column x - 1 XOR the parity of column x + 1
                // rotated left by one, wrapping mod 5, so D0 uses columns 4 and 1.
                var D0 = b04 ^ ROL(b01, 1);
                var D1 = b00 ^ ROL(b02, 1);
                var D2 = b01 ^ ROL(b03, 1);
                var D3 = b02 ^ ROL(b04, 1);
                var D4 = b03 ^ ROL(b00, 1);

                ////// Perform Theta Step //////
                a00 ^= D0;

                ////// Perform Rho & Pi Steps //////
                b00 = a00;
                // Theta is folded into gathering the lanes: each of the 25 lanes gets the D of its
                // own column (index mod 5) exactly once, just before its rotation. For example,
                // a06 is column 1, so it takes D1 and then rotates by 44.
                a06 ^= D1;
                b01 = ROL(a06, 44);
                a12 ^= D2;
                b02 = ROL(a12, 43);
                a18 ^= D3;
                b03 = ROL(a18, 21);
                a24 ^= D4;
                b04 = ROL(a24, 14);

                ////// Perform Chi Step //////
                e00 = b00 ^ (~b01 & b02);
                // The round constant goes into lane 0 only.
                e00 ^= RoundConstants[idx];
                e01 = b01 ^ (~b02 & b03);
                e02 = b02 ^ (~b03 & b04);
                e03 = b03 ^ (~b04 & b00);
                e04 = b04 ^ (~b00 & b01);

                ////// Perform Rho, Pi, & Chi Steps for remaining units //////
                a03 ^= D3;
                // Choosing lanes 3, 9, 10, 16 and 22 to form output row 1 is the Pi step, which is
                // why their D values run D3, D4, D0, D1, D2.
                b00 = ROL(a03, 28);
                a09 ^= D4;
                b01 = ROL(a09, 20);
                a10 ^= D0;
                b02 = ROL(a10, 3);
                a16 ^= D1;
                b03 = ROL(a16, 45);
                a22 ^= D2;
                b04 = ROL(a22, 61);
                e05 = b00 ^ (~b01 & b02);
                e06 = b01 ^ (~b02 & b03);
                e07 = b02 ^ (~b03 & b04);
                e08 = b03 ^ (~b04 & b00);
                e09 = b04 ^ (~b00 & b01);

                a01 ^= D1;
                b00 = ROL(a01, 1);
                a07 ^= D2;
                b01 = ROL(a07, 6);
                a13 ^= D3;
                b02 = ROL(a13, 25);
                a19 ^= D4;
                b03 = ROL(a19, 8);
                a20 ^= D0;
                b04 = ROL(a20, 18);
                e10 = b00 ^ (~b01 & b02);
                e11 = b01 ^ (~b02 & b03);
                e12 = b02 ^ (~b03 & b04);
                e13 = b03 ^ (~b04 & b00);
                e14 = b04 ^ (~b00 & b01);

                a04 ^= D4;
                b00 = ROL(a04, 27);
                a05 ^= D0;
                b01 = ROL(a05, 36);
                a11 ^= D1;
                b02 = ROL(a11, 10);
                a17 ^= D2;
                b03 = ROL(a17, 15);
                a23 ^= D3;
                b04 = ROL(a23, 56);
                e15 = b00 ^ (~b01 & b02);
                e16 = b01 ^ (~b02 & b03);
                e17 = b02 ^ (~b03 & b04);
                e18 = b03 ^ (~b04 & b00);
                e19 = b04 ^ (~b00 & b01);

                a02 ^= D2;
                b00 = ROL(a02, 62);
                a08 ^= D3;
                b01 = ROL(a08, 55);
                a14 ^= D4;
                b02 = ROL(a14, 39);
                a15 ^= D0;
                b03 = ROL(a15, 41);
                a21 ^= D1;
                b04 = ROL(a21, 2);
                e20 = b00 ^ (~b01 & b02);
                e21 = b01 ^ (~b02 & b03);
                e22 = b02 ^ (~b03 & b04);
                e23 = b03 ^ (~b04 & b00);
                e24 = b04 ^ (~b00 & b01);

                //// Perform the Theta, Rho, Pi, Chi, & Iota Steps ////

                ////// Prepare parities columns ////

                b00 = e00 ^ e05 ^ e10 ^ e15 ^ e20;
                b01 = e01 ^ e06 ^ e11 ^ e16 ^ e21;
                b02 = e02 ^ e07 ^ e12 ^ e17 ^ e22;
                b03 = e03 ^ e08 ^ e13 ^ e18 ^ e23;
                b04 = e04 ^ e09 ^ e14 ^ e19 ^ e24;

                // This is the second round of the pass: the same steps with a and e swapped, so
                // the new parities come from the first round's Chi output.
                D0 = b04 ^ ROL(b01, 1);
                D1 = b00 ^ ROL(b02, 1);
                D2 = b01 ^ ROL(b03, 1);
                D3 = b02 ^ ROL(b04, 1);
                D4 = b03 ^ ROL(b00, 1);

                ////// Perform Theta Step //////
                e00 ^= D0;

                ////// Perform Rho & Pi Steps //////
                b00 = e00;
                e06 ^= D1;
                b01 = ROL(e06, 44);
                e12 ^= D2;
                b02 = ROL(e12, 43);
                e18 ^= D3;
                b03 = ROL(e18, 21);
                e24 ^= D4;
                b04 = ROL(e24, 14);

                ////// Perform Chi Step //////
                a00 = b00 ^ (~b01 & b02);
                a00 ^= RoundConstants[idx + 1];
                a01 = b01 ^ (~b02 & b03);
                a02 = b02 ^ (~b03 & b04);
                a03 = b03 ^ (~b04 & b00);
                a04 = b04 ^ (~b00 & b01);

                ////// Perform Rho, Pi, & Chi Steps for remaining units //////
                e03 ^= D3;
                b00 = ROL(e03, 28);
                e09 ^= D4;
                b01 = ROL(e09, 20);
                e10 ^= D0;
                b02 = ROL(e10, 3);
                e16 ^= D1;
                b03 = ROL(e16, 45);
                e22 ^= D2;
                b04 = ROL(e22, 61);
                a05 = b00 ^ (~b01 & b02);
                a06 = b01 ^ (~b02 & b03);
                a07 = b02 ^ (~b03 & b04);
                a08 = b03 ^ (~b04 & b00);
                a09 = b04 ^ (~b00 & b01);

                e01 ^= D1;
                b00 = ROL(e01, 1);
                e07 ^= D2;
                b01 = ROL(e07, 6);
                e13 ^= D3;
                b02 = ROL(e13, 25);
                e19 ^= D4;
                b03 = ROL(e19, 8);
                e20 ^= D0;
                b04 = ROL(e20, 18);
                a10 = b00 ^ (~b01 & b02);
                a11 = b01 ^ (~b02 & b03);
                a12 = b02 ^ (~b03 & b04);
                a13 = b03 ^ (~b04 & b00);
                a14 = b04 ^ (~b00 & b01);

                e04 ^= D4;
                b00 = ROL(e04, 27);
                e05 ^= D0;
                b01 = ROL(e05, 36);
                e11 ^= D1;
                b02 = ROL(e11, 10);
                e17 ^= D2;
                b03 = ROL(e17, 15);
                e23 ^= D3;
                b04 = ROL(e23, 56);
                a15 = b00 ^ (~b01 & b02);
                a16 = b01 ^ (~b02 & b03);
                a17 = b02 ^ (~b03 & b04);
                a18 = b03 ^ (~b04 & b00);
                a19 = b04 ^ (~b00 & b01);

                e02 ^= D2;
                b00 = ROL(e02, 62);
                e08 ^= D3;
                b01 = ROL(e08, 55);
                e14 ^= D4;
                b02 = ROL(e14, 39);
                e15 ^= D0;
                b03 = ROL(e15, 41);
                e21 ^= D1;
                b04 = ROL(e21, 2);
                a20 = b00 ^ (~b01 & b02);
                a21 = b01 ^ (~b02 & b03);
                a22 = b02 ^ (~b03 & b04);
                a23 = b03 ^ (~b04 & b00);
                a24 = b04 ^ (~b00 & b01);

                idx += 2;
            }

            state[0] = a00;
            state[1] = a01;
            state[2] = a02;
            state[3] = a03;
            state[4] = a04;
            state[5] = a05;
            state[6] = a06;
            state[7] = a07;
            state[8] = a08;
            state[9] = a09;
            state[10] = a10;
            state[11] = a11;
            state[12] = a12;
            state[13] = a13;
            state[14] = a14;
            state[15] = a15;
            state[16] = a16;
            state[17] = a17;
            state[18] = a18;
            state[19] = a19;
            state[20] = a20;
            state[21] = a21;
            state[22] = a22;
            state[23] = a23;
            state[24] = a24;
        }
    }
}
