/*
 * Turns a Telnet segment into either command rows or text lines, choosing once in the constructor
 * by looking at the first byte. If that byte is 255, the buffer is cut into runs that each start
 * at a 255 byte, and TelnetCommandRow.CreatCommandRow decodes each run. Otherwise the bytes are
 * read as ASCII text and split into lines at '\n'. isCommandList tells callers which of
 * CommandList and NormalList was filled; the other list stays empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NetAnalyzer.ZalnetecProtocol
{
    public class TelnetPacket
    {
        public byte[] RawData { get; set; }
        public List<TelnetCommandRow> CommandList = null;
        public List<CommandTypeHead> NormalList = null;
        public bool isCommandList = false;

        /// <summary>
        /// The lists are created before analytical runs so that it can fill them. An empty array
        /// makes analytical throw IndexOutOfRangeException on RawData[0].
        /// </summary>
        public TelnetPacket(byte[] data)
        {
            CommandList = new List<TelnetCommandRow>();
            NormalList = new List<CommandTypeHead>();
            RawData = data;
            analytical();
        }

        void analytical()
        {
            if (RawData[0] == 255)
            {
                CommandList.Clear();
                isCommandList = true;
                int position = 0;
                while (position < RawData.Length)
                {
                    // The current byte is always taken first, so each run starts with a 255 and
                    // extends up to, but not including, the next 255. For example, 255 251 1 255
                    // 253 3 gives runs at offsets 0 and 3.
                    List<byte> ll = new List<byte>();
                    do
                    {
                        ll.Add(RawData[position]); position++;
                    } while ((position < RawData.Length) && RawData[position] != 255);

                    // position minus the run length is the run's start offset within RawData.
                    this.CommandList.Add(TelnetCommandRow.CreatCommandRow(ll.ToArray(),position-ll.Count));
                }

            }
            else
            {
                NormalList.Clear();
                isCommandList = false;
                // ASCII decoding keeps one character per byte, so the offsets below match RawData.
                // Null bytes are turned into '.' before the split.
                string txt = Encoding.ASCII.GetString(RawData);
                txt = txt.Replace('\0', '.');
                string[] lines = txt.Split('\n');
                int position = 0;
                foreach (var item in lines)
                {
                    // Empty pieces, such as the one after a trailing '\n', add no entry.
                    if(string.IsNullOrEmpty(item) == true) { continue; }
                    CommandTypeHead newLine;
                    newLine.Postion = position;
                    // Length counts the '\n' that Split removed. A line "USER x\r" at offset 0
                    // gets Length 8, and the next line starts at 8.
                    position += item.Length+1;
                    newLine.Length = item.Length + 1;
                    // Any piece containing '\r' gets "\r\n" appended to its Content, while Postion
                    // and Length still describe the bytes as they were split.
                    if (item.Contains('\r'))
                    {
                        newLine.Content = item + "\r\n";
                    }
                    else
                    {
                        newLine.Content = item;
                    }
                    this.NormalList.Add(newLine);
                }

            }




        }
    }

    public class TelnetCommandRow
    {
        public byte[] CommandRawData { get; set; }
        public TelnetCommandType TelnetCommadn;
        public TelnetOptions TelnetOption;
        public int Postion = 0;
        public string SubOptionStrValue = null;
        public int SubOptionLength = 0;

        public override string ToString()
        {
            return TelnetCommadn.ToString()+" | "+ TelnetOption.ToString();
        }

        /// <summary>
        /// Byte 1 is read as the command and byte 2 as the option. A run shorter than 2 bytes comes
        /// back with only the raw data and offset set, so both enums keep their default of 0.
        /// </summary>
        public static TelnetCommandRow CreatCommandRow(byte[] data,int postion)
        {
            TelnetCommandRow newRow = new TelnetCommandRow();
            newRow.CommandRawData = data;
            newRow.Postion = postion;
            if (data.Length < 2)
            {
                return newRow;
            }
            if (data.Length <= 2)
            {
               newRow.TelnetCommadn = (TelnetCommandType)data[1];
            }
            else
            {
                newRow.TelnetCommadn = (TelnetCommandType)data[1];
                newRow.TelnetOption = (TelnetOptions)data[2];
            }
            // 250 marks a subnegotiation run. Its option data starts at offset 3, so
            // SubOptionLength is the run length minus 3.
            if (data[1] == 250)
            {
                switch (newRow.TelnetOption)
                {
                    // Window-size negotiation reads bytes 3 to 4 and 5 to 6 as two 16-bit values.
                    // Every other option's data is shown as hex text.
                    case TelnetOptions.NegotiateAboutWindowSize:
                        {
                            newRow.SubOptionStrValue = "协商窗口长度: 宽"+ByteToEntity.H2NUShort(ByteToEntity.GetBytes(data,3,2)).ToString()+" 长"+ ByteToEntity.H2NUShort(ByteToEntity.GetBytes(data, 5, 2)).ToString();
                        }
                        break;
                    default:
                        {
                            newRow.SubOptionStrValue = ByteToEntity.GetHexText(data.Skip(3).ToArray());
                        }
                        break;
                }
                newRow.SubOptionLength = newRow.CommandRawData.Length - 3;
            }

            return newRow;
        }
    }
}
