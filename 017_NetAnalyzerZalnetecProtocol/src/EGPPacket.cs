using System;
using System.Linq;
using NetAnalyzer;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Wraps one captured EGP header; every property reads straight from rawData on each access, so
    /// a short array throws IndexOutOfRangeException only when a field past its end is read.
    /// </summary>
    public class EGPPacket
    {
        public byte[] rawData { get; set; }

        public EGPPacket(byte[] data )
        { 
            // 数据格式 
/*
            0        0        1         1         2         2        3
         0        8         6         4         2         0        8
       +--------+--------+--------+--------+--------+--------+--------+
       |  Version|  Type  |  Code  | Status |        Checksum          |
       +--------+--------+--------+--------+--------+--------+--------+
       |       Autonomous System          |           Sequence        |
       +--------+--------+--------+--------+--------+--------+--------+
*/
            this.rawData = data; 
        }
        
            /// <summary>
            /// Returns the whole captured length, payload included, not a fixed header size.
            /// </summary>
            public int PacketHeadLength
            {
                get
                {
                    return this.rawData.Length;
                }
            }
            public byte Version
            {
                get
                {
                    return this.rawData[EGPFields.VersionPostion];
                }
            }
            /// <summary>
            /// The cast never fails; a type byte with no matching EgpType member comes back as a
            /// bare numeric value.
            /// </summary>
            public EgpType Type
            {
                get
                {
                    return (EgpType)this.rawData[EGPFields.TypePostion];
                }
            }
            public byte Code
            {
                get
                {
                    return this.rawData[EGPFields.CodePostion];
                }
            }
            public byte Status
            {
                get
                {
                    return this.rawData[EGPFields.StatusPostion];
                }
            }
            public ushort Checksum
            {
                get
                {
                    return this.rawData.Sub(EGPFields.ChecksumPostion, EGPFields.Checksum).ToUShort();
                }
                
            }

            public ushort AutonomousSystem
            {
                get
                {
                    return this.rawData.Sub(EGPFields.AutonomousSystemPostion, EGPFields.AutonomousSystem).ToUShort();
                }
                
            }
            
            public ushort Sequence
            {
                get
                {
                    return this.rawData.Sub(EGPFields.SequencePostion, EGPFields.Sequence).ToUShort();
                }
                
            }
            
            /// <summary>
            /// Skip returns an empty array, not an exception, when the capture ends at or before
            /// PayloadPostion.
            /// </summary>
            public byte[] PayloadData
            {
                get
                {
                    return this.rawData.Skip(EGPFields.PayloadPostion).ToArray();
                }
            }
    }
}
