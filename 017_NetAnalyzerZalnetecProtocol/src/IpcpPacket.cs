/*
 * Reads a PPP payload as IPCP. The RawPppPayloadPacketPacket base supplies Code and PayloadData,
 * and CodeType casts Code to IpcpCodeType. ConfigureOptions parses PayloadData into an
 * IpcpConfigurePacket the first time it is read, then returns that cached object.
 */
using System.Runtime.CompilerServices;

using NetAnalyzer.Unitls.Extensions;

using NetAnalyzer.ZalnetecProtocol.IPCP;



namespace NetAnalyzer.ZalnetecProtocol

{
    /// <summary>

    /// IP 控制协议 (IP Control Protocol) 数据包类

    /// 负责协商点对点链路上的IP地址和参数

    /// </summary>

    public class IpcpPacket : RawPppPayloadPacketPacket

    {

        private IpcpConfigurePacket _configure = null;



        [MethodImpl(MethodImplOptions.NoInlining)]

        public IpcpPacket(byte[] data)

            : base(data)

        {

            this.rawData = data;

        }



        /// <summary>

        /// IPCP数据包的代码类型

        /// </summary>

        public IpcpCodeType CodeType

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                return (IpcpCodeType)this.Code;

            }

        }



        /// <summary>

        /// IPCP配置子包

        /// </summary>

        public IpcpConfigurePacket ConfigureOptions

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                // If PayloadData is null or empty, no parse happens and null is returned; the
                // cache stays null, so each later read checks again.
                if (_configure == null)

                {

                    if (this.PayloadData != null && this.PayloadData.Length != 0)

                    {

                        _configure = new IpcpConfigurePacket(this.PayloadData);

                    }

                }

                return _configure;

            }

        }

    }

}
