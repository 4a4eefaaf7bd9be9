/*
 * Decodes a CBT header from the byte array given to the constructor, reading fields lazily at
 * offsets taken from CbtFields. Nothing is cached, so every property indexes rawData again on each
 * read. A buffer that is too short throws only when a field past its end is read.
 */
using System;
using System.Linq;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    public class CbtPacket
    {
        public byte[] rawData { get; set; }
        public CbtPacket(byte[] data)
        {
            this.rawData = data;
        }
        /// <summary>
        /// Reports the length of the whole buffer, payload included, not a fixed header size.
        /// </summary>
        public int PacketHeadLength
        {
            get
            {
                return rawData.Length;
            }
        }

        private byte VersionType
        {
            get
            {
                return this.rawData[CbtFields.VersionTypePostion];
            }
        }
        /// <summary>
        /// The high nibble is the version and CBTType below takes the low nibble, so a byte of 0x21
        /// gives Version 2 and type 1.
        /// </summary>
        public int Version
        {
            get
            {
                return (int)(this.rawData[CbtFields.VersionTypePostion] & 0xF0) >> 4;
            }
        }
        public CBTType CBTType
        {
            get
            {
                return (CBTType)(byte)(this.rawData[CbtFields.VersionTypePostion] & 0x0F);
            }
        }
        public byte AddressLength
        {
            get
            {
                return this.rawData[CbtFields.AddressLengthPostion];
            }
        }
        public UInt16 Checksum
        {
            get
            {
                return this.rawData.Skip(CbtFields.ChecksumPostion, CbtFields.Checksum).ToUInt16();
            }
        }
        public byte[] PayloadData
        {
            get
            {
                return this.rawData.Skip(CbtFields.PayloadPostion).ToArray();
            }
        }
    }
}
