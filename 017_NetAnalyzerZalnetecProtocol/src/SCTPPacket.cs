using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Wraps one captured SCTP packet. Every field is read from rawData on each access, so nothing
    /// is cached except the chunk list.
    /// </summary>
    public class SCTPPacket
    {
        public byte[] rawData { get; set; }
        public SCTPPacket(byte[] data)
        {
            rawData = data;
        }

        public Int32 PacketHeadLength {
            get
            {
                return rawData.Length;
            }
        }

        public UInt16 SourcePort
        {
            get
            {
                // Each multi-byte field is taken in network order and converted with H2NUShort or
                // H2NInt before it is returned.
                return ByteToEntity.H2NUShort(ByteToEntity.GetBytes(rawData, SCTPFields.SourcePortPostion, SCTPFields.SourcePort));
            }
        }
        public UInt16 DestinationPort
        {
            get
            {
                return ByteToEntity.H2NUShort(ByteToEntity.GetBytes(rawData, SCTPFields.DestinationPortPostion, SCTPFields.DestinationPort));
            }
        }
        public Int32 VerificationTag
        {
            get
            {
                return ByteToEntity.H2NInt(ByteToEntity.GetBytes(rawData, SCTPFields.VerificationTagPostion, SCTPFields.VerificationTag));
            }
        }
        public Int32 Checksum
        {
            get
            {
                return ByteToEntity.H2NInt(ByteToEntity.GetBytes(rawData, SCTPFields.ChecksumPostion, SCTPFields.Checksum));
            }
        }
        public byte[] PayloadData
        {
            get
            {
                // Payload starts at SCTPFields.PayloadPostion. A buffer shorter than that yields
                // an empty array, and then no chunks.
                return rawData.Skip(SCTPFields.PayloadPostion).ToArray();
            }
        }

        /// <summary>
        /// Stays null until ChunkList is first read and is then reused, so later edits to rawData
        /// do not re-split the chunks.
        /// </summary>
        List<SctpChunkPacket> _ChunkList = null;

        public List<SctpChunkPacket> ChunkList
        {
            get
            { 
                if (_ChunkList == null)  _ChunkList = getChunkData();

                return _ChunkList;
            }
        }

        /// <summary>
        /// Walks the payload chunk by chunk, moving ahead by each chunk's own ChunkLength padded to a
        /// multiple of 4 (RFC 4960 3.2). With chunks of 15 and 20 bytes, the reads start at offsets
        /// 0 and 16.
        /// </summary>
        private List<SctpChunkPacket> getChunkData()
        {
            List<SctpChunkPacket> chunkList = new List<SctpChunkPacket>();
            int position = 0;
            while (position < PayloadData.Length)
            {
                byte[] subRawData = PayloadData.Skip(position).ToArray();
                // A remainder shorter than a 4-byte chunk header is not parsed as a chunk, and the
                // walk ends there; a header-only chunk such as COOKIE ACK is kept.
                if (subRawData.Length >= 4)
                {
                    SctpChunkPacket newChunk = new SctpChunkPacket(subRawData);
                    chunkList.Add(newChunk);
                    // A chunk length of zero or less would never advance the position and the loop
                    // would not end. The chunk is still listed, but the walk stops.
                    if (newChunk.ChunkLength <= 0)
                    {
                        break;
                    }
                    position += (newChunk.ChunkLength + 3) & ~3;
                }
                else
                {
                    break;
                }
            }

            return chunkList;

        }
    }
}
