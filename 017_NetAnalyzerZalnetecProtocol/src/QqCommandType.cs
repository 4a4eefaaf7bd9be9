/*
 * Names the 16-bit command codes carried in QQ packets, so a parsed command field can be cast to a
 * readable value; codes not listed here stay as bare numbers after the cast.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Command types used in a QQ packet.
    /// </summary>
    public enum QqCommandType : ushort
    {
        Logout = 0x0001,
        HeartBeatMessage = 0x0002,
        UpdateUserInfoation = 0x0004, 
        SerachUser = 0x0005,
        GetUserInfomation = 0x0006,
        AddBuddyWithoutAuthentication = 0x0009,
        RemoveBuddy = 0x000a,
        AddBuddyWithAuthentication = 0x000b,
        SetStealthorBusyStatus = 0x000d,
        ConfirmReceiveSystemMessages = 0x0012, 
        SendMessage = 0x0016,
        ReceivedMessage = 0x0017,
        RemoveYourselfOnFriendList = 0x001c,
        Login = 0x0022,
        GetFriendsList = 0x0026,
        GetOnlineFriends = 0x0027,
        GroupInstructions = 0x0030, 
        GroupNameOperation = 0x003c, 
        
        DownloadGroupFriend = 0x0058,
        RequestExtraInfomation = 0x0065,
        SignatureOperation = 0x0067,
        ReceiveSystemMessages = 0x0050,
        GetStatusOfFriend = 0x0081,
        TouchInformation = 0x0091,
        
        LoginRequest = 0x00BA,
        LoginVerify = 0x00DD,
        LoginGetInformation = 0x00E5,
        LoginVerifyE3 = 0x00E3,
        /// <summary>
        /// Shares 0x0030 with GroupInstructions, so a field of 0x0030 matches both names and
        /// Enum.ToString may return either one.
        /// </summary>
        LoginSend = 0x0030
    }
}
