/*
 * Gives the AODV layout used by AodvPacket: a one-byte type at offset 0, with the payload starting
 * right after it at offset 1.
 */
using System.Runtime.CompilerServices;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>网络层(NetLayer)IPv4的AODV协议字段</summary>
    public struct AodvFields
    {
        public static readonly int Type;
        public static readonly int TypePostion;

        public static readonly int PayloadPostion;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static AodvFields()
        {
            Type = 1;
            TypePostion = 0;
            PayloadPostion = TypePostion + Type;
        }
    }
}
