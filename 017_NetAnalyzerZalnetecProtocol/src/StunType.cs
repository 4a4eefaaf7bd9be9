/*
 * Lists STUN message types as 16-bit values; each response adds 0x0100 to its request and each
 * error response adds 0x0110, e.g. 0x0001 to 0x0101 to 0x0111.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// STUN Message Type.
    /// </summary>
    /// <remarks>http://www.networksorcery.com/enp/protocol/stun.htm</remarks>
    public enum StunType : ushort
    {
        BindingRequest = 0x0001,
        SharedSecretRequest = 0x0002,
        BindingResponse = 0x0101,
        SharedSecretResponse = 0x0102,
        BindingErrorResponse = 0x0111,
        SharedSecretErrorResponse = 0x0112
    }
}
