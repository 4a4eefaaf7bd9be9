using System.Collections.Generic;
using System.Linq;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol.OSPF
{
    /// <summary>
    /// OSPFv2 Database Description (RFC 2328 A.3.3): InterfaceMTU 0, Options 2, 标志(I/M/MS) 3,
    /// DDSequence 4, LSA 头部从 8 开始。
    /// </summary>
    public struct DB_DescriptionFields
    {
        public static readonly int InterfaceMTU = 2;
        public static readonly int Options = 1;
        public static readonly int DBDescription = 1;
        public static readonly int DDSequence = 4;

        public static readonly int InterfaceMTUPostion = 0;
        public static readonly int OptionsPostion = InterfaceMTUPostion + InterfaceMTU;
        public static readonly int DBDescriptionPostion = OptionsPostion + Options;
        public static readonly int DDSequencePostion = DBDescriptionPostion + DBDescription;
        public static readonly int PayloadPostion = DDSequencePostion + DDSequence;
    }

    public class DB_DescriptionPacket
    {
        public byte[] rawData { get; set; }
        public DB_DescriptionPacket(byte[] data)
        {
            rawData = data;
        }
        public ushort InterfaceMTU
        {
            get { return rawData.Skip(DB_DescriptionFields.InterfaceMTUPostion, DB_DescriptionFields.InterfaceMTU).ToUint16(); }
        }
        public byte Options
        {
            get { return rawData[DB_DescriptionFields.OptionsPostion]; }
        }
        /// <summary>I(0x04)、M(0x02)、MS(0x01) 标志</summary>
        public byte DBDescription
        {
            get { return rawData[DB_DescriptionFields.DBDescriptionPostion]; }
        }
        public int DDSequence
        {
            get { return rawData.Skip(DB_DescriptionFields.DDSequencePostion, DB_DescriptionFields.DDSequence).ToInt32(); }
        }
        /// <summary>LSA 头部列表, 每 20 字节一个</summary>
        public List<LS_AcknowledgePacket> GetLSAList()
        {
            return LS_AcknowledgePacket.CreatOspfLSA(rawData.Skip(DB_DescriptionFields.PayloadPostion).ToArray());
        }
    }
}
