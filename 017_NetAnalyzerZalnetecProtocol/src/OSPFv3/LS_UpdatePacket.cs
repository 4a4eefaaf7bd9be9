/*
 * Wraps an OSPFv3 Link State Update body. It reads a 4-byte LSA count from the start and returns
 * the bytes after it as the payload.
 */
using System.Linq;

namespace NetAnalyzer.ZalnetecProtocol.OSPFv3
{
    public class LS_UpdatePacket
    {
        public byte[] rawData { get; set; }
        public LS_UpdatePacket(byte[] data)
        {
            rawData = data;
        }
        public int NumbarOfLASs
        {
            get
            {
                return (int)rawData.Sub(0, 4).ToInt();

            }
        }

        public byte[] PayloadData
        {
            get
            {
                // When rawData has four bytes or fewer there is no payload, so null is returned
                // rather than an empty array.
                if (rawData.Length - 4 > 0)
                {
                    return rawData.Skip(4).ToArray();
                }
                return null;
            }
        }

    }
}
