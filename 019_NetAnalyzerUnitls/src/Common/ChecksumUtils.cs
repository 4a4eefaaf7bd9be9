using System.IO;
using System.Net;

namespace NetAnalyzer.Unitls.Common
{
    /// <summary>
    /// Utility methods to assist in the calculation of checksums and CRCs.
    /// </summary>
    public sealed class ChecksumUtils
    {
        /// <summary>
        /// This constructor is private because the class holds only static methods.
        /// </summary>
        private ChecksumUtils()
        {
        }

        /// <summary>
        /// Gets the one's complement sum of a number of bytes.
        /// </summary>
        /// <param name="bytes">The array of bytes to sum up.</param>
        /// <returns>
        /// The one's complement sum of the bytes in the array.
        /// </returns>
        /// <remarks>
        /// The checksum is computed by first summing all the 2-byte long words together
        /// ignoring any carry-over. If there is a remaining single byte, it is padded
        /// to make a 2-byte long word and added to the sum. 
        /// </remarks>
        public static int OnesComplementSum(byte[] bytes) {
            return OnesComplementSum(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Gets the one's complement sum of a block of bytes.
        /// </summary>
        /// <param name="bytes">The array of bytes to sum up.</param>
        /// <param name="start">The start position in the array.</param>
        /// <param name="len">The length of the number of bytes to sum.</param>
        /// <returns>
        /// The one's complement sum of the bytes in the block specified.
        /// </returns>
        /// <remarks>
        /// The checksum is computed by first summing all the 2-byte long words together
        /// ignoring any carry-over. If there is a remaining single byte, it is padded
        /// to make a 2-byte long word and added to the sum. 
        /// </remarks>
        public static int OnesComplementSum(byte[] bytes, int start, int len) {
            // OnesSum has already folded the sum to 16 bits, so this inverts the low 16 bits. For
            // example, 0x1234 becomes 0xEDCB. An empty block sums to 0 and gives 0xFFFF.
            int sum = OnesSum(bytes, start, len);
            return ~sum & 0xffff;
        }

        /// <summary>
        /// Gets the one's sum of a number of bytes.
        /// </summary>
        /// <param name="bytes">The array of bytes to sum up.</param>
        /// <returns>
        /// The sum of the bytes in the array.
        /// </returns>
        /// <remarks>
        /// The checksum is computed by first summing all the 2-byte long words together
        /// ignoring any carry-over. If there is a remaining single byte, it is padded
        /// to make a 2-byte long word and added to the sum. 
        /// </remarks>
        public static int OnesSum(byte[] bytes) {
            return OnesSum(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Gets the one's sum of a block of bytes.
        /// </summary>
        /// <param name="bytes">The array of bytes to sum up.</param>
        /// <param name="start">The start position in the array.</param>
        /// <param name="len">The length of the number of bytes to sum.</param>
        /// <returns>
        /// The sum of the bytes in the block specified.
        /// </returns>
        /// <remarks>
        /// The checksum is computed by first summing all the 2-byte long words together
        /// ignoring any carry-over. If there is a remaining single byte, it is padded
        /// to make a 2-byte long word and added to the sum. 
        /// </remarks>
        public static int OnesSum(byte[] bytes, int start, int len) {
            // Positions in the stream are relative to start, and Length equals len. If start or
            // len falls outside the array, the constructor throws.
            MemoryStream ms = new MemoryStream(bytes, start, len);
            BinaryReader br = new BinaryReader(ms);
            int sum = 0;
            // A word is read only while at least two bytes remain, so an odd trailing byte is
            // never consumed as half a word. On empty input the loop never runs.
            while(ms.Position < ms.Length - 1) {
                //Remember, the checksum is a network thing so convert to host first
                ushort word = (ushort)IPAddress.NetworkToHostOrder(br.ReadInt16());
                sum += (int)word;
            }
            // This holds only when exactly one byte is left after the word loop.
            if(ms.Position < len) {
            	//odd byte at end
                sum += br.ReadByte() << 8;
            }
			// A single fold can produce a new carry, so folding repeats until the sum fits in 16
			// bits. For example, 0x1FFFE folds to 0xFFFF.
			while((sum >> 16) != 0) {
	            sum = (sum & 0xffff) + (sum >> 16);
			}

            return sum;
        }
    }
}
