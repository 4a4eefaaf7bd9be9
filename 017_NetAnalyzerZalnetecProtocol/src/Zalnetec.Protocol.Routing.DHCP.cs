/*
 * Holds only the byte layout of the fixed DHCP header: each width is listed, and each position is
 * the previous position plus the previous width.
 */
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    public struct DhcpFields
    {
        public static readonly int OP = 1;
        public static readonly int HType = 1;
        public static readonly int HLen = 1;
        public static readonly int Hops = 1;
        public static readonly int XID = 4;
        public static readonly int secs = 2;
        public static readonly int flags = 2;
        public static readonly int CIPAdd = 4;
        public static readonly int YIPAdd = 4;
        public static readonly int SIPAdd = 4;
        public static readonly int GIPAdd = 4;
        /// <summary>
        /// Sixteen bytes for the client hardware address, whatever the packet's HLen says.
        /// </summary>
        public static readonly int CHAdd = 16;
        public static readonly int Sname = 64;
        public static readonly int file = 128;

        /// <summary>
        /// The running sums give OP 0, XID 4, flags 10, client address 12, your address 16, server
        /// 20, gateway 24, hardware address 28, server name 44, file 108 and options 236. Static
        /// readonly initializers run top to bottom, so a position declared above the values it sums
        /// would read them as zero.
        /// </summary>
        public static readonly int OPPostion = 0;
        public static readonly int HTypePostion = OPPostion + OP;
        public static readonly int HLenPostion = HTypePostion + HType;
        public static readonly int HopsPostion = HLenPostion + HLen;
        public static readonly int XIDPostion = HopsPostion + Hops;
        public static readonly int secsPostion = XIDPostion + XID;
        public static readonly int flagsPostion = secsPostion + secs;
        public static readonly int CIPAddPostion = flagsPostion + flags;
        public static readonly int YIPAddPostion = CIPAddPostion + CIPAdd;
        public static readonly int SIPAddPostion = YIPAddPostion + YIPAdd;
        public static readonly int GIPAddPostion = SIPAddPostion + SIPAdd;
        public static readonly int CHAddPostion = GIPAddPostion + GIPAdd;
        public static readonly int SnamePostion = CHAddPostion + CHAdd;
        public static readonly int filePostion = SnamePostion + Sname;
        public static readonly int optionPostion = filePostion + file;
    }
}
