/*
 * Maps the one-byte RTP payload type number to a codec name; a byte cast to this type keeps its
 * number even where no member exists.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Content types of a RtpDatagram.
    /// </summary>
    /// <remarks>http://www.iana.org/assignments/rtp-parameters</remarks>
    public enum RtpPayloadType : byte
    {
        PCMU = 0,           
        _1016 = 1,          
        G721 = 2,           
        GSM = 3,            
        G723 = 4,           
        DVI4_1 = 5,         
        DVI4_2 = 6,         
        LPC = 7,            
        PCMA = 8,           
        G722 = 9,           
        L16 = 10,           
        L16_ = 11,          
        QCELP = 12,         
        CN = 13,            
        MPA = 14,           
        G728 = 15,          
        DVI4_3 = 16,        
        DVI4_4 = 17,        
        G729 = 18,          
        reserved = 19,      
        /// <summary>
        /// Only 19 is named between 18 and 25, so payload types 20 to 24, like 27, 29 and 30, are
        /// undefined members and print as plain numbers.
        /// </summary>
        CellB = 25,         
        JPEG = 26,          
        nv = 28,            
        H261 = 31,          
        MPV = 32,           
        MP2T = 33,          
        H263 = 34 
    }
}
