/*
 * Adds BVCP meaning to a PPP payload packet whose Code and PayloadData come from the base class.
 * The code is exposed as a BVCTType, and the payload is parsed into a BVCPConfigurePacket.
 */
using NetAnalyzer.ZalnetecProtocol.BVCP;

using System.Runtime.CompilerServices;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>路由层BVCP协议PPP数据包</summary>
    public class BVCPPacket:RawPppPayloadPacketPacket
    {
        BVCPConfigurePacket _BVCPPacketData;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BVCPPacket(byte[] data): base(data){}

        /// <summary>获取BVCP协议代码类型</summary>
        public BVCTType CodeType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (BVCTType)this.Code; }
        }

        /// <summary>获取 BVCP 报文的选项部分</summary>
        public BVCPConfigurePacket ConfigureOptions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The parsed options are cached after the first successful build. While
                // PayloadData is null or empty, the property returns null and tries again on each
                // later get.
                if (_BVCPPacketData == null)
                {
                    if (this.PayloadData != null && this.PayloadData.Length != 0)
                    {
                        _BVCPPacketData = new BVCPConfigurePacket(this.PayloadData);
                    }
                }
                return _BVCPPacketData;
            }
        }
    }
}
