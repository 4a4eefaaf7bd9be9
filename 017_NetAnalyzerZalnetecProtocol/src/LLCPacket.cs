/*
 * Decodes an LLC header from a byte array. LLCFields describes three one-byte fields: DSAP at 0,
 * SSAP at 1 and Control at 2. That gives a 3-byte header with the payload starting at offset 3.
 * LLCPacket reads each field on demand from the stored array, without copying the array or
 * checking its length.
 */
using System.Diagnostics;

using System.Linq;


using System.Runtime.CompilerServices;

using NetAnalyzer.Unitls.Extensions;



namespace NetAnalyzer.ZalnetecProtocol

{
    /// <summary>

    /// LLC数据包字段长度与位置

    /// </summary>

    public struct LLCFields

    {

        public static readonly int DSAP = 1;

        public static readonly int SSAP = 1;

        public static readonly int Control = 1;



        /// <summary>
        /// Positions chain from the widths, and static initializers run in textual order, so each
        /// line must stay below the widths it uses.
        /// </summary>
        public static readonly int DSAPPostion = 0;

        public static readonly int SSAPPostion = DSAPPostion + DSAP;

        public static readonly int ControlPostion = SSAPPostion + SSAP;

        public static readonly int PacketHeadLength = ControlPostion + Control;

        public static readonly int PayloadPostion = ControlPostion + Control;

    }

    /// <summary>

    /// LLC(Logic Link Control) 逻辑链路控制

    /// </summary>

    public class LLCPacket

    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private byte[] _rawData = null;



        public byte[] rawData

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return this._rawData; }

            [MethodImpl(MethodImplOptions.NoInlining)]

            set { this._rawData = value; }

        }



        /// <summary>
        /// Keeps the caller's array as it is; a single-byte getter throws IndexOutOfRangeException
        /// if the array is shorter than its offset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public LLCPacket(

            byte[] data)

        {

            this.rawData = data;

        }



        /// <summary>

        /// LLC数据包头部长度

        /// </summary>

        public int PacketHeadLength

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return LLCFields.PacketHeadLength; }

        }



        public NetAnalyzer.ZalnetecProtocol.LlcSapType DSAP

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return (LlcSapType)rawData[LLCFields.DSAPPostion]; }

        }



        public NetAnalyzer.ZalnetecProtocol.LlcSapType SSAP

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return (NetAnalyzer.ZalnetecProtocol.LlcSapType)rawData[LLCFields.SSAPPostion]; }

        }

        public byte Control

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return rawData[LLCFields.ControlPostion]; }

        }

        /// <summary>

        /// 下一个应用层数据包

        /// </summary>

        public byte[] PayloadData

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return rawData.Skip(LLCFields.PayloadPostion).ToArray(); }

        }

    }

}
