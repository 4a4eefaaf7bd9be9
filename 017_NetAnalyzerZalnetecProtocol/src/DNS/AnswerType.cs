namespace NetAnalyzer.ZalnetecProtocol.DNS
{
    /// <summary>
    /// Where a particular answer resides within a DNS message packet.
    /// </summary>
    public enum AnswerType
    {
        /// <summary>Answers section within the DNS message</summary>
        Answers,
        /// <summary>Authoritative Nameservers section within the DNS message</summary>
        AuthoritativeNameservers,
        /// <summary>Additional Records section within the DNS message</summary>
        AdditionalRecords
    }
}
