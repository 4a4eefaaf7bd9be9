/*
 * Parses a DCCP generic header from a byte array. DCCPFields lays out the long form: ports at 0 to
 * 3, data offset at 4, CCVal and coverage at 5, checksum at 6 to 7, the type/X byte at 8, byte 9,
 * sequence at 10 to 15 and payload at 16. DCCPPacket reads fixed fields straight from those
 * offsets. For the sequence, acknowledgement and payload it picks offsets from the X bit and
 * isAckPacket. Every property recomputes from rawData, so changing rawData changes every result.
 */
using System;
using System.Linq;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    public struct DCCPFields
    {
        public static readonly int SourcePort = 2;
        public static readonly int DestinationPort = 2;
        public static readonly int DataOffset = 1;
        public static readonly int CCValCsCov = 1;
        public static readonly int Checksum = 2;
        public static readonly int R1TypeXR2 = 1;
        public static readonly int RecBit = 1;
        /// <summary>
        /// Width of the long-form sequence number; the packet class writes the short form's
        /// three-byte width as a literal.
        /// </summary>
        public static readonly int SequenceNumber = 6;

        public static readonly int SourcePortPostion = 0;
        public static readonly int DestinationPortPostion = SourcePortPostion + SourcePort;
        public static readonly int DataOffsetPostion = DestinationPortPostion + DestinationPort;
        public static readonly int CCValCsCovPostion = DataOffsetPostion + DataOffset;
        public static readonly int ChecksumPostion = CCValCsCovPostion + CCValCsCov;
        public static readonly int R1TypeXR2Postion = ChecksumPostion + Checksum;
        public static readonly int RecBitPostion = R1TypeXR2Postion + R1TypeXR2;
        public static readonly int SequenceNumberPostion = RecBitPostion + RecBit;
        /// <summary>
        /// Long-form payload start for packets without an acknowledgement: 10 + 6 = 16.
        /// </summary>
        public static readonly int PayloadPostion = SequenceNumberPostion + SequenceNumber;
    }
    public class DCCPPacket
    {
        public byte[] rawData { get; set; }
        public DCCPPacket(byte[] data)
        {
            this.rawData = data;
        }
        /// <summary>
        /// Returns the length of the whole buffer, not the header size given by DataOffset.
        /// </summary>
        public int PacketHeadLength
        {
            get
            {
                return this.rawData.Length;
            }
        }
        /// <summary>
        /// Reads two bytes each from offsets 0 and 2 and turns them into a number with the ToUInt16
        /// helper.
        /// </summary>
        public UInt16 SourcePort
        {
            get
            {
                return this.rawData.Skip(DCCPFields.SourcePortPostion, DCCPFields.SourcePort).ToUInt16();
            }
        }
        public UInt16 DestinationPort
        {
            get
            {
                return this.rawData.Skip(DCCPFields.DestinationPortPostion, DCCPFields.DestinationPort).ToUInt16();
            }
        }
        public byte DataOffset
        {
            get
            {
                // Returns the raw byte with no unit conversion, and no other property here reads
                // it.
                return this.rawData[DCCPFields.DataOffsetPostion];
            }
        }
        private byte CCVal_ChecksumCoverage
        {
            get
            {
                return this.rawData[DCCPFields.CCValCsCovPostion];
            }
        }
        public int CCVal
        {
            get
            {
                // Byte 5 splits into nibbles, so 0x31 gives CCVal 3 and ChecksumCoverage 1.
                return (int)(this.CCVal_ChecksumCoverage & 0xF0) >> 4;
            }
        }
        public int ChecksumCoverage
        {
            get
            {
                return (int)this.CCVal_ChecksumCoverage & 0x0F;
            }
        }
        public UInt16 Checksum
        {
            get
            {
                return this.rawData.Skip(DCCPFields.ChecksumPostion, DCCPFields.Checksum).ToUInt16();
            }
        }

        private byte R1TypeXR2
        {
            get
            {
                return this.rawData[DCCPFields.R1TypeXR2Postion];
            }
        }
        public DCCPType DccpType
        {
            get
            {
                // Mask 0x1E keeps bits 1 to 4 of byte 8, and the shift drops bit 0, which X reads
                // separately. A byte of 0x03 gives type 1 with X = 1.
                return (DCCPType)(byte)((this.R1TypeXR2 & 0x1E) >> 1);
            }
        }
        public int X
        {
            get
            {
                return (int)this.R1TypeXR2 & 0x01;
            }
        }

        /// <summary>
        /// Depends on DccpType, so AcknowledgementNumber and PayloadData both shift their offsets
        /// for every type other than Request and Data.
        /// </summary>
        public bool isAckPacket
        {
            get
            {
                // Every type but Request and Data carries the acknowledgement subheader (RFC 4340 5.1).
                return DccpType != DCCPType.DCCPRequest && DccpType != DCCPType.DCCPData;
            }
        }
        /// <summary>
        /// Reads byte 9, which in the short form is also the first sequence byte.
        /// </summary>
        public byte RecBit
        {
            get
            {
                return this.rawData[DCCPFields.RecBitPostion];
            }
        }
        public string SequenceNumber
        {
            get
            {
                // X set reads six sequence bytes from offset 10; otherwise the short form's three
                // bytes start at offset 9, right after the type byte.
                if (X == 1)
                {
                    return this.rawData.Skip(DCCPFields.SequenceNumberPostion, DCCPFields.SequenceNumber).BytesToHexStr();
                }
                else
                {
                    return this.rawData.Skip(DCCPFields.RecBitPostion, 3).BytesToHexStr();
                }
            }
        }
        public string AcknowledgementNumber
        {
            get
            {
                // Request and Data carry no acknowledgement number and yield an empty string.
                if (isAckPacket)
                {
                    if (X == 1)
                    {
                        // In the long form the acknowledgement number follows the 16-byte header
                        // and two reserved bytes, at 10+2+6 = 18, and is six bytes long.
                        return this.rawData.Skip(DCCPFields.SequenceNumberPostion + 2 + 6, DCCPFields.SequenceNumber).BytesToHexStr();
                    }
                    else
                    {
                        // Short form: after the 12-byte header and one reserved byte, at 9+3+1 = 13.
                        return this.rawData.Skip(DCCPFields.RecBitPostion + 3 + 1, 3).BytesToHexStr();
                    }
                }
                else
                {
                    return "";
                }

            }
        }
        public byte[] PayloadData
        {
            get
            {
                // The payload start depends only on X and isAckPacket; DataOffset is never read
                // here.
                if (isAckPacket)
                {
                    if (X == 1)
                    {
                        // Payload follows the six-byte acknowledgement: 10+2+6+6 = 24.
                        return this.rawData.Skip(DCCPFields.SequenceNumberPostion + 2 + 6 + 6).ToArray();
                    }
                    else
                    {
                        // Short form with acknowledgement: 9+3+1+3 = 16.
                        return this.rawData.Skip(DCCPFields.RecBitPostion + 3 + 1 + 3).ToArray();
                    }
                }
                else
                {
                    if (X == 1)
                    {
                        // Long form without an acknowledgement: the payload starts at offset 16,
                        // right after the sequence number.
                        return this.rawData.Skip(DCCPFields.PayloadPostion).ToArray();
                    }
                    else
                    {
                        // Short form without acknowledgement: payload starts right after three
                        // sequence bytes, at 9+3 = 12.
                        return this.rawData.Skip(DCCPFields.RecBitPostion + 3).ToArray();
                    }
                }
            }
        }
    }
}
