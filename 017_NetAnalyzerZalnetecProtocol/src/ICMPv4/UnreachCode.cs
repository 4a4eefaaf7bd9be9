namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
    /// <summary>Codes for contents within a ICMP Destination Unreachable packet.</summary>
    /// <remarks>http://www.iana.org/assignments/icmp-parameters/icmp-parameters.xml#icmp-parameters-codes-3</remarks>
    public enum UnreachCode : byte
    {
        ///<name>Network Unreachable</name>
        ///<value>0</value>
        Network = 0,
        
        ///<name>Host Unreachable</name>
        ///<value>1</value>
        Host = 1,
        
        ///<name>Protocol Unreachable</name>
        ///<value>2</value>
        Protocol = 2,

        ///<name>Port Unreachable</name>
        ///<value>3</value>
        Port = 3,
        
        ///<name>Fragmentation Needed and Don't Fragment Was Set</name>
        ///<value>4</value>
        FragmentationNeeded = 4,
        
        ///<name>Source Route Failed</name>
        ///<value>5</value>
        SourceRouterFailed = 5,
        
        ///<name>Destination Network Unknown</name>
        ///<value>6</value>
        DestinationNetworkUnknown = 6,
        
        ///<name>Destination Host Unknown</name>
        ///<value>7</value>
        DestinationHostUnknown = 7,
        
        ///<name>Source Host Isolated</name>
        ///<value>8</value>
        SourceHostIsolated = 8,

        ///<name>Communication with Destination Network is Administratively Prohibited</name>
        ///<value>9</value>
        NetworkProhibited = 9,
        
        ///<name>Communication with Destination Host is Administratively Prohibited</name>
        ///<value>10</value>
        HostProhibited = 10,
        
        ///<name>Destination Network Unreachable for Type of Service</name>
        ///<value>11</value>
        NetworkUnreachableToS = 11,
        
        ///<name>Destination Host Unreachable for Type of Service</name>
        ///<value>12</value>
        HostUnreachableToS = 12,
        
        ///<name>Communication Administratively Prohibited</name>
        ///<value>13</value>
        CommunicationAdminProhibited = 13,
        
        ///<name>Host Precedence Violation</name>
        ///<value>14</value>
        HostPrecedenceViolation = 14,

        ///<name>Precedence cutoff in effect</name>
        ///<value>15</value>
        PrecedenceCutoffInEffect = 15
    }
}
