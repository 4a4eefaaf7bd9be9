/*
 * Holds shared UI resources: pack URIs for the icons used by the device list, tree and payload
 * views, and fixed Chinese text for the find and data-conversion features. The URIs are built once
 * in the static constructor. Several constants are composite format strings that callers fill with
 * string.Format.
 */
using System;

namespace NetAnalyzer
{
    public class CommonResource
    {
        /// <summary>
        /// These fields are public and writable, but nothing here assigns them except the static
        /// constructor.
        /// </summary>
        public static Uri DeviceIconURL;
        public static Uri RemoteDeviceIconURL;

        public static Uri PsMarkIconURL;
        public static Uri UNPsMarkIconURL;

        public static Uri PayloadIconURL;
        public static Uri PayloadAllIconURL;

        public static Uri FileIconURL;
        public static Uri MangoIconURL;

        //查找与数据转换的提示文本
        public const string FindResultEmpty = "没有找到符合条件的数据包。";
        public const string FindResultTypeFrameNum = "编号";
        public const string FindResultTypeFrameProtocol = "协议";
        public const string FindResultTypeFrameIP = "地址";
        public const string FindResultTypeFramePort = "端口";
        public const string FindResultTypeFrameContext = "内容";
        public const string FindResultTypeFrameByte = "字节";
        //字节查找：位置?字节，如 12?0a 0b
        public const string BytePositionQFollowedByBytes = "?";
        /// <summary>
        /// Joins a position ({0}) and a byte list ({1}) with the separator above.
        /// </summary>
        public const string FindFrameByteIndex = "{0}?{1}";
        public const string LittleEndianInteger = "小端整数：";
        public const string LittleEndianUnsignedInteger = "小端无符号整数：";
        public const string BitEndianInteger = "大端整数：";
        public const string BitEndianUnsignedInteger = "大端无符号整数：";
        /// <summary>
        /// The placeholders are out of order: argument 0 is the column and argument 1 the row.
        /// Format(…, 5, 2, 21, 4) yields "转换位置：第2行第5列（偏移21），长度4".
        /// </summary>
        public const string TranslatedValueStart = "转换位置：第{1}行第{0}列（偏移{2}），长度{3}";
        /// <summary>
        /// Uses the same column, row, offset argument order as TranslatedValueStart, without a
        /// length.
        /// </summary>
        public const string OriginValueStartOffset = "数据位置：第{1}行第{0}列（偏移{2}）";
        public const string UnselectedData = "未选择数据";
        public const string UnregisteredValue = "尚未执行任何转换，请先选中数据并选择一种转换方式。";
        public const string InvalidCharacter = "只能输入十六进制字节，如 0a 0b-0c,0d。";
        public const string Version = "版本：";
        /// <summary>
        /// Runs once, before the first access to any static field; reading the const strings does
        /// not trigger it because they are compiled into the callers.
        /// </summary>
        static CommonResource()
        {
            DeviceIconURL = new Uri("pack://application:,,,/Images/adapter.png", UriKind.Absolute);
            RemoteDeviceIconURL = new Uri("pack://application:,,,/Images/adapter-remote.png", UriKind.Absolute);

            PsMarkIconURL = new Uri("pack://application:,,,/Images/TreeImg_Up.png", UriKind.Absolute);
            UNPsMarkIconURL = new Uri("pack://application:,,,/Images/TreeImg_Down.png", UriKind.Absolute);

            PayloadIconURL = new Uri("pack://application:,,,/Images/icon_10.png", UriKind.Absolute);
            PayloadAllIconURL = new Uri("pack://application:,,,/Images/all-protocol.png", UriKind.Absolute);

            FileIconURL = new Uri("pack://application:,,,/Images/open-file.png", UriKind.Absolute);
            MangoIconURL = new Uri("pack://application:,,,/Images/mango.png", UriKind.Absolute);
        }
    }
}
