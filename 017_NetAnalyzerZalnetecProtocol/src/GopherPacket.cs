/*
 * Gives Gopher data its own ApplicationCommandPacket type. The class adds no fields, and its
 * constructor just hands the bytes on to the base class.
 */
using NetAnalyzer;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    public class GopherPacket : ApplicationCommandPacket
    {
        
        /// <summary>
        /// The diagram inside shows no fixed header: the whole body is data in a format the
        /// protocol defines, so no field offsets are set here.
        /// </summary>
        public GopherPacket(byte[] data)
            : base(data)
        {
            /*
             0                   1                   2                   3
             0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1
             +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
             |                                                               |
             |                  Data in Protocol Defined Format              |
             |                                                               |
             ~                                                               ~
             |                                                               |
             |                                                               |
             |                                                               |
             |                                                               |
             +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+

             */
        }
    }
}
