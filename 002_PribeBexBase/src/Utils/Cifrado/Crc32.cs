/*
 * Computes the standard CRC-32 (reflected polynomial 0xEDB88320) of a byte array. The static
 * constructor fills a 256-entry lookup table once, and ComputeChecksum then uses that table to
 * fold in one input byte per step.
 */
using System;

namespace PribeBex.Base.Utils.Cifrado
{
    public class Crc32
    {
        static Crc32()
        {
            const UInt32 polinomial = 0xEDB88320;

            table = new UInt32[256];

            for (int i = 0; i <= table.Length - 1; i++)
            {
                UInt32 crc = (UInt32)i;
                // Each table entry takes eight shift steps, one for each bit of its index byte.
                for (int bit = 8; bit >= 1; bit += -1)
                {
                    if ((crc & 1) == 1)
                    {
                        crc = (crc >> 1) ^ polinomial;
                    }
                    else
                    {
                        crc >>= 1;
                    }
                }
                table[i] = crc;
            }
        }

        public static UInt32 ComputeChecksum(byte[] bytes)
        {
            // The register starts at all ones and is inverted on return, so an empty array gives
            // 0.
            UInt32 crc_n = 0xFFFFFFFF;
            for (int i = 0; i <= bytes.Length - 1; i++)
            {
                // The low byte of the register XOR the input byte picks the table entry, which is
                // always in 0..255.
                byte index = Convert.ToByte(((crc_n & 0xFF) ^ bytes[i]));
                crc_n = crc_n >> 8 ^ table[index];
            }

            return ~crc_n;
        }

        private static readonly UInt32[] table;
    }
}
