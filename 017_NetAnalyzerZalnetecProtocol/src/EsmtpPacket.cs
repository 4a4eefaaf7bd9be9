using NetAnalyzer;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Adds no parsing of its own; all reading is inherited from SmtpPacket, and the table above
    /// only documents reply codes.
    /// </summary>
    public class EsmtpPacket : SmtpPacket
    {
        public EsmtpPacket(byte[] data)
            : base(data)
        {
            // 数据格式 
/*

             0                   1                   2                   3
             0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |    Field |   Value   |               Description              |
            +----------+-----------+----------------------------------------+
            |          |   11xxx   |   reply is a reply confirming receipt  |
            |          |           |   of a message because of an SEC_MSG_# |
            |          |           |   keyword.                             |
            |   APPROV |           |                                        |
            |   E      |   01xxx   |   reply is a classification or           |
            |          |           |   decssification message reply.        |
            |          |           |                                        |
            +----------+-----------+----------------------------------------+

*/
        }
    }
}
