/*
 * Computes a running Adler-32 checksum: the caller passes the previous value, starting from 1,
 * with a slice of a buffer, and feeds the result into the next call to cover more bytes.
 */
namespace Checksum
{
	/// <summary>
	/// 计算 Adler32 校验和的类。
	/// </summary>
	internal class Adler32
	{
		private const int BASE = 65521;
		/// <summary>
		/// Caps the bytes summed between modulo reductions; 5552 is the zlib bound that keeps the
		/// sums below 2^32.
		/// </summary>
		private const int NMAX = 5552;

		/// <summary>
		/// 更新当前校验和，包括指定的字节。
		/// </summary>
		/// <param name="adler">
		/// 当前的校验和值。
		/// </param>
		/// <param name="index">
		/// 缓冲区中的起点。
		/// </param>
		/// <param name="length">
		/// 缓冲区的长度。
		/// </param>
		/// <returns>
		/// 更新后的校验和值。
		/// </returns>
		internal long ComputeChecksum(long adler, byte[] buffer, int index, int length)
		{
			// A null buffer yields 1, the starting value, whatever adler held.
			if (buffer==null)
			{
				return 1;
			}

			// The low 16 bits hold s1, the byte sum, and the high 16 bits hold s2, the running sum
			// of s1.
			long s1 = adler & 0xffff;
			long s2 = (adler >> 16) & 0xffff;

			while (length > 0)
			{
				// A length of 6000 runs as a chunk of 5552, is reduced, then runs as a chunk of
				// 448.
				int n = (length < NMAX) ? length : NMAX; 
				length -= n;
				while (n >= 16)
				{
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
					n-=16;
				}
				if (n!=0)
				do
				{
					s1 += (long)(buffer[index++]&0xff); s2 += s1;
				}while(--n!=0);
				s1 %= BASE;
				s2 %= BASE;
			}
			// Packs s2 into the high half and s1 into the low half.
			return (s2<<16) | s1;
		}
	 }
}
