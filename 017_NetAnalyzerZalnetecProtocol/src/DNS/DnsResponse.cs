/*
 * Parses the resource records that follow the question section of a DNS message. CreatResponse
 * walks the answer, authority and additional records in order from a given offset and tags each
 * record with its section by index. For each record it reads the name through
 * RolandGetDomainNameFromResponse, which is given the whole message so compressed names can be
 * resolved. It then reads type, class, TTL and RDATA length, and renders RDATA as text according
 * to the type. Each record's Postion and length locate it in the raw bytes. Parsing stops early
 * when too few bytes remain, so the list can hold fewer than the three counts added together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetAnalyzer.ZalnetecProtocol.Unitls; 
namespace NetAnalyzer.ZalnetecProtocol.DNS
{
    /// <summary>
    /// Section a record came from, numbered in the order the sections appear in the message.
    /// </summary>
    public enum AnswerType
    {
        Answers = 1,
        AuthoritativeNameservers = 2,
        AdditionalRecords = 3
    }
    /// <summary>
    /// One parsed resource record, with its RDATA rendered as text in rescData.
    /// </summary>
    public class DnsResponse
    {
        public AnswerType AnswerType { get; set; }
        public string name { get; set; }
        public DnsType dnsType { get; set; }
        public DnsClass dnsClass { get; set; }
        public int TTL { get; set; }
        /// <summary>
        /// RDATA length as read from the record. The parser moves past RDATA by this amount,
        /// however many bytes the type-specific rendering read.
        /// </summary>
        public UInt16 payLength { get; set; }
        /// <summary>
        /// RDATA as text. It is empty when an A, AAAA or MX record's data runs past the array.
        /// </summary>
        public string rescData { get; set; }
        /// <summary>
        /// 协议包的起始位置
        /// </summary>
        public int Postion { get; set; }
        /// <summary>
        /// 包的长度
        /// </summary>
        public int length { get; set; }
        /// <summary>
        /// 返回所有回答的解析
        /// </summary>
        /// <param name="rawData">数据</param>
        /// <param name="postion">偏移量</param>
        /// <param name="answerCount">answer 第7，8字节</param>
        /// <param name="AuthorCount">授权RR</param>
        /// <param name="AdditionCount">additional RR</param>
        /// <returns></returns>
        public static List<DnsResponse> CreatResponse(byte[] rawData, int postion, int answerCount, int AuthorCount, int AdditionCount)
        {

            List<DnsResponse> RscRecord_list = new List<DnsResponse>();
            int i = 0;
            ///////回应报文中RR的name域可能用指针指向question区域中的完整域名

            ///////记录的总数
            int countRecord = answerCount + AuthorCount + AdditionCount;
            // i counts across all three sections. For example, answerCount 2, AuthorCount 1 and
            // AdditionCount 1 make i = 0 and 1 answers, i = 2 authority and i = 3 additional.
            for (; i < countRecord; i++)
            {
                ////剩余数据不足一条RR（至少1字节的根域名加10字节固定部分）时停止解析
                if (postion < 0 || postion + 11 > rawData.Length)
                {
                    break;
                }
                DnsResponse rscRecord = new DnsResponse();
                /////这部分用于记录下记录的类型（ anwser或者 authority 或者addition?)
                if (i >= 0 && i < answerCount)
                {

                    rscRecord.AnswerType = AnswerType.Answers;
                }
                else if (i >= answerCount && i < (AuthorCount + answerCount))
                {

                    rscRecord.AnswerType = AnswerType.AuthoritativeNameservers;
                }
                else
                {
                    rscRecord.AnswerType = AnswerType.AdditionalRecords;
                }
                // The record's start offset is kept so length can be measured after postion has
                // moved past RDATA.
                rscRecord.Postion = postion;
                ////接下来计算回应部分的域名（压缩指针指向整个报文），之后指向type
                rscRecord.name = rawData.RolandGetDomainNameFromResponse(postion, out postion);
                // After the name, ten bytes must remain for type, class, TTL and RDATA length.
                // Otherwise the partial record is dropped without being added to the list.
                if (postion + 10 > rawData.Length) break;
                // Type and class are big-endian, as in the question.
                int rtype = ((int)rawData[postion++] << 8) + (int)rawData[postion++];
                int rclass = ((int)rawData[postion++] << 8) + (int)rawData[postion++];
                /////把type和class的数值转换成枚举值，我们的表里就可以看懂它表示什么意思了
                rscRecord.dnsType = (DnsType)(ushort)rtype;
                rscRecord.dnsClass = (DnsClass)(ushort)rclass;
                // The check after the name covers TTL and length.
                rscRecord.TTL = rawData.Skip(postion).Take(4).ToArray().ToInt32();
                postion += 4;
                ///////接下来是两个字节的包长度，用来计算后续部分RDATA部分的长度
                rscRecord.payLength = rawData.Skip(postion).Take(2).ToArray().ToUInt16();
                postion += 2;
                //////A、AAAA解析为IP地址，CNAME等、MX（2字节优先级之后）与SOA为报文中的域名，TXT为文本，其他按域名数据解析
                switch (rscRecord.dnsType)
                {
                    case DnsType.A:
                        // The four bytes at the start of RDATA become an address through ToIPv4.
                        // The check avoids reading past the array.
                        rscRecord.rescData = postion + 4 <= rawData.Length ? rawData.ToIPv4(postion).ToString() : string.Empty;
                        break;
                    case DnsType.AAAA:
                        // IPAddress built from a 16-byte array gives an IPv6 address.
                        rscRecord.rescData = postion + 16 <= rawData.Length ? new System.Net.IPAddress(rawData.Skip(postion).Take(16).ToArray()).ToString() : string.Empty;
                        break;
                    case DnsType.NS:
                    case DnsType.CNAME:
                    case DnsType.PTR:
                        // The end offset is discarded, because postion moves on by payLength after
                        // the switch.
                        rscRecord.rescData = rawData.RolandGetDomainNameFromResponse(postion, out _);
                        break;
                    case DnsType.MX:
                        // The two-byte preference and then the exchange name, joined by a space.
                        rscRecord.rescData = postion + 2 <= rawData.Length ? rawData.Skip(postion).Take(2).ToArray().ToUInt16() + " " + rawData.RolandGetDomainNameFromResponse(postion + 2, out _) : string.Empty;
                        break;
                    case DnsType.SOA:
                        // The primary server and the mailbox, both names in the message.
                        rscRecord.rescData = rawData.RolandGetDomainNameFromResponse(postion, out int mailbox) + " " + rawData.RolandGetDomainNameFromResponse(mailbox, out _);
                        break;
                    case DnsType.TXT:
                        // Character strings, each a length byte and that many bytes of text, shown
                        // apart by spaces.
                        List<string> texts = new List<string>();
                        // Each step passes a length byte and its text. For example, RDATA 03 'a'
                        // 'b' 'c' 02 'h' 'i' with payLength 7 gives "abc hi". The loop stops at
                        // the end of RDATA or of the array.
                        for (int t = postion; t < postion + rscRecord.payLength && t < rawData.Length; t += rawData[t] + 1)
                            texts.Add(System.Text.Encoding.UTF8.GetString(rawData.Skip(t + 1).Take(rawData[t]).ToArray()));
                        rscRecord.rescData = string.Join(" ", texts);
                        break;
                    default:
                        // Any other type passes exactly payLength RDATA bytes to
                        // PFDomainFromDnsData.
                        rscRecord.rescData = rawData.Skip(postion).Take(rscRecord.payLength).ToArray().PFDomainFromDnsData();
                        break;
                }
                ////根据payload长度来把指针移动到下一个RR记录的开始部分
                postion += rscRecord.payLength;
                ///////此长度用来计算下一个协议的开始位置：从name到RDATA之后
                rscRecord.length = postion - rscRecord.Postion;
                RscRecord_list.Add(rscRecord);

            }
            // Records are in message order. The list is empty when all counts are zero or the
            // first record doesn't fit.
            return RscRecord_list;
        }

    }
}
