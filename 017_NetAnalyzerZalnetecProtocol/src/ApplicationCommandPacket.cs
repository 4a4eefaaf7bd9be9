/*
 * Splits a text-based application payload into lines and records each line's byte offset, its
 * length and a display string. The constructor rejects an empty array and keeps the given array as
 * DataArry. CreatHeadList decodes that array as ASCII on each call and returns a new list.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>应用层命令行数据包</summary>
    public class ApplicationCommandPacket
    {
        protected byte[] DataArry;

        /// <summary>使用原始数据数组构造应用层命令行数据包</summary>
        /// <param name="rawData">原始数据数组</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ApplicationCommandPacket(byte[] rawData)
        {
            // A null array fails on .Length with NullReferenceException before this check is
            // reached.
            if (rawData.Length == 0)
            {
                throw new System.ArgumentException("INVALID_ARGUMENT");
            }
            DataArry = rawData;
        }

        /// <summary>获取应用层命令行数据包完整正文内容长度</summary>
        public int DataLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // -1 can appear only if a derived class sets DataArry to null, because the
                // constructor never stores null.
                if (DataArry != null)
                    return DataArry.Length;
                else
                    return -1;
            }
        }

        /// <summary>创建应用层命令行数据包的组成部分列表</summary>
        /// <returns>应用层命令行数据包的组成部分列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual List<CommandTypeHead> CreatHeadList()
        {
            List<CommandTypeHead> tCommand = new List<CommandTypeHead>();

            // ASCII decoding gives one character per byte (non-ASCII bytes become '?'), so the
            // character counts below match byte offsets in DataArry.
            string AllDatas = Encoding.ASCII.GetString(DataArry);

            string[] pMessageArry = AllDatas.Split('\n'); //命令行以'\r\n'分割

            int nCommandPostion = 0;

            foreach (var pMessage in pMessageArry)
            {
                // Empty pieces are skipped without advancing nCommandPostion.
                if (string.IsNullOrEmpty(pMessage))
                    continue;
                CommandTypeHead tCommandTypeHead = new CommandTypeHead();
                tCommandTypeHead.Postion = nCommandPostion;
                nCommandPostion = nCommandPostion + pMessage.Length + 1;
                // Adding 1 counts the '\n' that Split removed. For GET / CR LF Host: a CR LF, the
                // lines get Postion 0 with Length 7 and Postion 7 with Length 9, and the empty
                // piece after the last LF is skipped.
                tCommandTypeHead.Length = pMessage.Length + 1;
                // A line ending in CR gets a literal backslash and n appended to its Content,
                // followed by CR LF; other lines are kept as they are.
                if (pMessage.EndsWith("\r"))
                {
                    tCommandTypeHead.Content = pMessage + "\\n\r\n";
                }
                else
                {
                    tCommandTypeHead.Content = pMessage;
                }
                tCommand.Add(tCommandTypeHead);
            }
            return tCommand;
        }
    }
}
