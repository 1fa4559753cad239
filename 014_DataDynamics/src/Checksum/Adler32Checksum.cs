/*
 * Computes an Adler-32 checksum that can continue from an earlier result, so a stream can be
 * checksummed in pieces. The low 16 bits of adler hold the running byte sum n and the next 16 bits
 * hold n2, the sum of those sums; both are kept modulo Base.
 */
namespace Checksum
{
    internal class Adler32Checksum
    {
        /// <summary>
        /// Largest prime below 65536; both sums are reduced modulo this value.
        /// </summary>
        private const int Base = 65521;
        /// <summary>
        /// Bytes summed between reductions; in Adler-32 this keeps the unreduced sums below 2^32.
        /// </summary>
        private const int MaxBlock = 5552;

        internal long ComputeChecksum(long adler, byte[] buffer, int index, int length)
        {
            if (buffer == null)
            {
                // A null buffer returns 1, the Adler-32 starting value, whatever adler was passed
                // in.
                return 1L;
            }
            // With length zero the loop is skipped and only the low 32 bits of adler come back,
            // recombined.
            long n = adler & 0xFFFFL;
            long n2 = adler >> 16 & 0xFFFFL;
            while (length > 0)
            {
                int num = (length < MaxBlock) ? length : MaxBlock;
                length -= num;
                // Unrolled sixteen bytes per pass; each byte is added to n, then the new n is
                // added to n2. The do-while below handles the remaining 1 to 15 bytes.
                while (num >= 16)
                {
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    n += (buffer[index++] & 0xFF);
                    n2 += n;
                    num -= 16;
                }
                if (num != 0)
                {
                    do
                    {
                        n += (buffer[index++] & 0xFF);
                        n2 += n;
                    }
                    while (--num != 0);
                }
                // Reducing once per block is enough, because MaxBlock keeps the sums bounded.
                n %= Base;
                n2 %= Base;
            }
            // Example: adler 1 and a single byte 1 give n 2 and n2 2, so the result is 0x20002
            // (131074).
            return n2 << 16 | n;
        }
    }
}
