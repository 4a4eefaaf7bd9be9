/*
 * Passes a raw byte array unchanged to the ApplicationCommandPacket base as a Kismet packet and
 * adds no fields of its own.
 */
using System.Runtime.CompilerServices;

using NetAnalyzer.Unitls.Extensions;





namespace NetAnalyzer.ZalnetecProtocol

{
    /// <summary>

    /// 应用程序命令数据包类

    /// 用于主机管理和服务管理的命令

    /// </summary>

    public class KismetPacket : ApplicationCommandPacket

    {

        [MethodImpl(MethodImplOptions.NoInlining)]

        public KismetPacket(byte[] data)

            : base(data)

        {

        }

    }

}
