using NetAnalyzer.ZalnetecProtocol.Utility;
using System;
using System.Linq;

namespace NetAnalyzer.ZalnetecProtocol.BGP
{
    /// <summary>BGP OPEN (RFC 4271 4.2): Version 0, MyAs 1, HoldTime 3, Identifier 5, 可选参数长度 9</summary>
    public struct OpenMessageFields
    {
        public static readonly int Version = 1;
        public static readonly int MyAs = 2;
        public static readonly int HoldTime = 2;
        public static readonly int Identifier = 4;
        public static readonly int OptionalParametersLength = 1;

        public static readonly int VersionPostion = 0;
        public static readonly int MyAsPostion = VersionPostion + Version;
        public static readonly int HoldTimePostion = MyAsPostion + MyAs;
        public static readonly int IdentifierPostion = HoldTimePostion + HoldTime;
        public static readonly int OptionalParametersLengthPostion = IdentifierPostion + Identifier;
        public static readonly int PayloadPostion = OptionalParametersLengthPostion + OptionalParametersLength;
    }

    /// <summary>
    /// Analysis of OPENpackets
    /// </summary>
    public class OpenMessage
    {
        /// <summary>
        /// All fields are read on demand from this array at offsets given by OpenMessageFields.
        /// </summary>
        public byte[] rawData { get; set; }
        
        /// <summary>
        /// Constructs an OpenMessage class object to analyze the data
        /// </summary>
        /// <param name="data">The original data used for packet resolution</param>
        public OpenMessage(byte[] data)
        {
            rawData = data;
        }

        /// <summary>
        /// Version number
        /// </summary>
        public byte Version
        {
            get
            {
                // Throws IndexOutOfRangeException if the array is empty.
                return rawData[OpenMessageFields.VersionPostion];
            }
        }

        public ushort MyAs
        {
            get
            {
                // The two-byte result of ToInt16 is returned as ushort, so the conversion decides
                // whether values above 32767 survive.
                return (rawData.CopyBytes(OpenMessageFields.MyAsPostion, OpenMessageFields.MyAs)).ToInt16();
            }
        }

        public ushort HoldTime
        {
            get
            {
                return (rawData.CopyBytes(OpenMessageFields.HoldTimePostion, OpenMessageFields.HoldTime)).ToInt16();
            }
        }

        public System.Net.IPAddress Identifier
        {
            get
            {
                // The identifier bytes are turned into a string and parsed back, so a malformed
                // string makes Parse throw FormatException.
                return System.Net.IPAddress.Parse(rawData.GetIpString(OpenMessageFields.IdentifierPostion));
            }
        }

        public byte OptionalParametersLength 
        {
            get
            {
                // Only the single byte at this offset is read, so values range from 0 to 255.
                return rawData[OpenMessageFields.OptionalParametersLengthPostion];
            }
        }

        /// <summary>
        /// Payload
        /// </summary>
        public byte[] PayloadData
        {
            get
            {
                // Everything after the fixed fields, regardless of OptionalParametersLength.
                return rawData.Skip(OpenMessageFields.PayloadPostion).ToArray();
            }
        }
    }
}
