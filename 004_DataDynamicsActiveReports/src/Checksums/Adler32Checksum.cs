/*
 * Computes the Adler-32 checksum, a standard checksum built from two running sums. s1 adds up the
 * bytes and s2 adds up the successive values of s1, both kept modulo 65521, and the result packs
 * s2 into the high 16 bits and s1 into the low 16.
 */
namespace Checksums
{
	/// <summary>
	/// Computes Adler-32 checksums.
	/// </summary>
	internal class Adler32Checksum
	{
		#region Private variables 

		/// <summary>
		/// Largest prime below 65536, the modulus Adler-32 applies to both sums.
		/// </summary>
		const int BASE = 65521;		
		const int NMAX = 5552;	

		#endregion

		#region Methods

		internal long Update(long adler, byte[] buffer, int index, int length) 
		{
			if (buffer == null) {
			  // A null buffer returns 1, which is the Adler-32 starting value.
			  return 1L;
			}

			long s1 = adler & 0xffff;
			long s2 = (adler >> 16) & 0xffff;

			while (length > 0) 
			{
				// Bytes are summed in blocks of at most NMAX, with one modulo reduction per block
				// instead of one per byte; e.g. 12000 bytes run as blocks of 5552, 5552 and 896.
				int k = length < NMAX ? length : NMAX;
				length -= k;

				for (; k >= 16; k-=16) 
				{
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
					s1 += buffer[index++]&0xff; s2 += s1;
				}
				if (k != 0) 
				{
					do 
					{
						s1 += buffer[index++]&0xff;
						s2 += s1;
					} while (--k != 0);
				}
				s1 %= BASE;
				s2 %= BASE;
			}
			return (s2 << 16) | s1;
		}

		#endregion
	}
}
