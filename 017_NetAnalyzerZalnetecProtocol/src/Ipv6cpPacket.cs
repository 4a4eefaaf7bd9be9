/*
 * Reads a PPP payload as IPv6CP. CodeType casts the base's Code to Ipv6cpCodeType.
 * ConfigureOptions parses the base's PayloadData into an Ipv6cpConfigurePacket once, keeps it in
 * _configure, and returns that object from then on.
 */
using System.Runtime.CompilerServices;

using NetAnalyzer.ZalnetecProtocol.IPv6CP;

using NetAnalyzer.Unitls.Extensions;



namespace NetAnalyzer.ZalnetecProtocol

{
    /// <summary>

    /// IPv6控制协议 (IP Control Protocol) 数据包类

    /// 负责选择和配置用于连接的IP协议，并且监控连接的质量，它被集成在网络层,负责建立、维护与终止端点间的链路连接。

    /// </summary>

    public class Ipv6cpPacket : RawPppPayloadPacketPacket

    {

        /// <summary>
        /// Cache for ConfigureOptions; because the field is public, a value set from outside is
        /// returned as it is and no parse happens.
        /// </summary>
        public Ipv6cpConfigurePacket _configure = null;



        [MethodImpl(MethodImplOptions.NoInlining)]

        public Ipv6cpPacket(byte[] data)

            : base(data)

        {

            this.rawData = data;

        }



        /// <summary>

        /// IPCP数据包的代码类型

        /// </summary>

        public Ipv6cpCodeType CodeType

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                return (Ipv6cpCodeType)this.Code;

            }

        }



        /// <summary>

        /// IPCP配置子包

        /// </summary>

        public Ipv6cpConfigurePacket ConfigureOptions

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                // A null or empty payload leaves the cache null, so null is returned and the check
                // runs again on the next read.
                if (_configure == null)

                {

                    if (this.PayloadData != null && this.PayloadData.Length != 0)

                    {

                        _configure = new Ipv6cpConfigurePacket(this.PayloadData);

                    }

                }

                return _configure;

            }

        }

    }

}
