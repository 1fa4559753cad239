/*
 * Checks the Adler-32 checksum of the ASCII text "Wikipedia", starting from the algorithm's
 * initial value 1, against its widely published value.
 */
using System.Text;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class ChecksumTests
	{
		[Test]
		public void Adler32OfKnownTextMatchesTheStandardValue()
		{
			byte[] data = Encoding.ASCII.GetBytes("Wikipedia");
			long sum = new Checksums.Adler32Checksum().Update(1L, data, 0, data.Length);
			Assert.AreEqual(0x11E60398L, sum);
		}
	}
}
