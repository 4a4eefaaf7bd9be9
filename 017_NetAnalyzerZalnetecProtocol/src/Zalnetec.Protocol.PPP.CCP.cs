/*
 * Wraps a PPP payload packet whose Code and PayloadData come from the base class, and parses its
 * payload as CCP configure options on demand.
 */
using NetAnalyzer.Unitls;
using NetAnalyzer.ZalnetecProtocol.CCP;

namespace NetAnalyzer.ZalnetecProtocol
{
    public class CCPPacket : RawPppPayloadPacketPacket
    {
        public CCPPacket(byte[] data)
            : base(data)
        {

        }
        public CcpCodeTtyep CodeType
        {
            get
            {
                return (CcpCodeTtyep)Code;
            }
        }
        /// <summary>
        /// Public cache for ConfigureOptions; anything assigned here is returned without reparsing.
        /// </summary>
        public CcpConfigurePacket _configure;
        public CcpConfigurePacket ConfigureOptions
        {
            get
            {
                if (_configure == null)
                {
                    // A null or empty payload leaves the cache null, so the getter returns null
                    // and tries again on the next read.
                    if (PayloadData != null && PayloadData.Length > 0)
                    {
                        _configure = new CcpConfigurePacket(this.PayloadData);
                    }
                }
                return _configure;
            }
        }
    }
}
