/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
using NetAnalyzer;


namespace NetAnalyzer.ZalnetecProtocol
{
    public class ExtraDataPacket
    {
        public ExtraDataPacket()
        { 
        }
            
        }
    }
