/*
 * Parses one question entry of a DNS message that starts at a given offset. CreatQuery collects
 * the name bytes up to the zero byte, reads the two-byte type and class in network order, and
 * returns a DnsQuery. It also writes the offset just past the entry into the static Postion, so
 * the caller can find where the answer records begin. The instance Length holds the same span,
 * measured from the start offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetAnalyzer.ZalnetecProtocol.Unitls;
/*
以下结构来源于 http://tools.ietf.org/html/rfc1035
                                1  1  1  1  1  1
  0  1  2  3  4  5  6  7  8  9  0  1  2  3  4  5
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                      ID                       |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|QR|   Opcode  |AA|TC|RD|RA|   Z    |   RCODE   |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                    QDCOUNT                    |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                    ANCOUNT                    |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                    NSCOUNT                    |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                    ARCOUNT                    |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+

                                1  1  1  1  1  1
  0  1  2  3  4  5  6  7  8  9  0  1  2  3  4  5
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                                               |
/                     QNAME                     /
/                                               /
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                     QTYPE                     |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                     QCLASS                    |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+

                                1  1  1  1  1  1
  0  1  2  3  4  5  6  7  8  9  0  1  2  3  4  5
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                                               |
/                                               /
/                      NAME                     /
|                                               |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                      TYPE                     |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                     CLASS                     |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                      TTL                      |
|                                               |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
|                   RDLENGTH                    |
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
/                     RDATA                     /
/                                               /
+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+
 */
namespace NetAnalyzer.ZalnetecProtocol.DNS
{
    /// <summary>
    /// One question entry, built by CreatQuery from the raw message bytes.
    /// </summary>
    public class DnsQuery
    {
        /// <summary>
        /// Domain text made by PFDomainFromDnsData from the collected name bytes plus the added
        /// zero terminator.
        /// </summary>
        public string name { get; set; }
        public DnsType DnsType { get; set; }
        public DnsClass DnsClass { get; set; }
        /// <summary>
        /// 查询部分之后下一部分的起始位置
        /// </summary>
        public static int Postion;
        /// <summary>
        /// Bytes this entry takes: the name bytes, its zero terminator, and four bytes of type and
        /// class. For example, 17 name bytes give 17 + 1 + 4 = 22.
        /// </summary>
        public int Length;
        public static DnsQuery CreatQuery(byte[] rawData,int postion)
        {
            // The start offset is kept because postion is advanced in place, and Length is
            // computed from the two offsets at the end.
            int PktPtr = postion;
            DnsQuery dMsg;
            List<Byte> name = new List<byte>();
            int wQType = 0, wQClass = 0;
            // The bounds test comes before the read, so rawData[postion] is never indexed past the
            // end. On exit postion is at the zero byte, or at rawData.Length when no zero byte was
            // found.
            for (byte b = 0; postion < rawData.Length && (b = rawData[postion]) != 0; postion++)
            {
                name.Add(b);
            }
            name.Add(0);//补齐最后的结尾部分
            //pktPtr指向Name字段所占的末尾部分，还要加一字节	
            postion++;
            // Network order: high byte first, so type 0x001C yields 28 and 0x0100 yields 256.
            wQType = (ByteAt(rawData, postion++) << 8) + ByteAt(rawData, postion++);
            // Same for class; ByteAt returns 0 past the end, so a truncated packet gives
            // 0 instead of throwing.
            wQClass = (ByteAt(rawData, postion++) << 8) + ByteAt(rawData, postion++);

            // This is a static field, so it holds the value from the most recent call only.
            Postion = postion;
            // Each value comes from two bytes, so it fits in ushort before the cast to the enum. A
            // value the enum doesn't name is kept as its number.
            dMsg = new DnsQuery()
            {
                name = name.ToArray().PFDomainFromDnsData(),
                DnsType = (DnsType)((DnsType)(ushort)wQType),
                DnsClass = (DnsClass)((DnsClass)(ushort)wQClass),
                Length = postion - PktPtr
            };         
            
            return dMsg;
        }

        /// <summary>
        /// Returns the byte as an int, or 0 for any index outside the array, negative ones
        /// included.
        /// </summary>
        private static int ByteAt(byte[] data, int index)
        {
            return index >= 0 && index < data.Length ? (int)data[index] : 0;
        }
    }
}
