using System.Runtime.CompilerServices;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>HTTP协议头部常量集合</summary>
    public class ApplicationHeadFlags
    {
        // HTTP请求字段
        public static string[] HttpHeadFlags = { "GET", "PUT", "HEAD", "HEAD", "CONNECT", "OPTIONS", "TRACE", "POST", "Host:", "Proxy-Connection:" };
    }
}
