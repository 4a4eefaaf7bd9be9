/*
 * A static facade. It forwards formatting to MangoScriptLib.FormatTools and byte decoding to
 * ByteToObjectConvert, and adds gzip entries in the same six-slot result shape. It also looks up
 * IPv4 locations in a local binary database. The database is read once into a static array on
 * first use and kept for the process; while the file is missing, nothing is cached and each call
 * checks for it again.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using NetAnalyzer.Unitls.Postion;

namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// 数据格式化工具: 格式化由 MangoScriptLib.FormatTools 完成, 字节解码由 ByteToObjectConvert 完成,
    /// 这里只转交; 字节数组的格式化也可作扩展方法调用
    /// </summary>
    public static class FormatTools
    {
        public static string GetPacketSize(double size) => MangoScriptLib.FormatTools.GetPacketSize(size);
        public static string RawDataFormat(this byte[] data) => MangoScriptLib.FormatTools.RawDataFormat(data);
        public static byte[] StrToArry(string str) => MangoScriptLib.FormatTools.StrToArry(str);
        public static string getArryStringWithSpace(this byte[] data) => MangoScriptLib.FormatTools.getArryStringWithSpace(data);
        public static string getArryStringWithSpace(this byte[] data, int LineCount) => MangoScriptLib.FormatTools.getArryStringWithSpace(data, LineCount);
        public static string getIPv4Address(this byte[] rawData, int offset) => MangoScriptLib.FormatTools.getIPv4Address(rawData, offset);
        public static string GetString(string str) => MangoScriptLib.FormatTools.GetString(str);
        public static string UnGetString(string str) => MangoScriptLib.FormatTools.UnGetString(str);
        public static string GetCodeArryString(byte[] data) => MangoScriptLib.FormatTools.GetCodeArryString(data);
        public static string ConvertToHexText(byte[] data, bool shortLine = false) => MangoScriptLib.FormatTools.ConvertToHexText(data, shortLine);

        public static void SetSeq(bool isUnSingle, bool isAntitone) => ByteToObjectConvert.SetSeq(isUnSingle, isAntitone);
        public static string[] PopInfoNumbic(byte[] data) => ByteToObjectConvert.PopInfoNumbic(data);
        public static string[] PopIPAddress(byte[] data) => ByteToObjectConvert.PopIPAddress(data);
        public static string[] PopString(byte[] data) => ByteToObjectConvert.PopString(data);
        public static string[] PopBinString(byte[] data) => ByteToObjectConvert.PopBinString(data);
        public static string[] PopCodeTree(byte[] data) => ByteToObjectConvert.PopCodeTree(data);

        /// <summary>
        /// PopCodeTree 使用的 MangoScript 脚本文件路径
        /// </summary>
        public static string FenlerenCodePath
        {
            get { return ByteToObjectConvert.FenlerenCode; }
            set { ByteToObjectConvert.FenlerenCode = value; }
        }

        /// <summary>
        /// Gzip压缩, 槽位同 ByteToObjectConvert: 0源数据,1值,2内容,3类型,4字节码长度,5解码说明
        /// </summary>
        public static string[] PopGzip(byte[] data) => PopBytes(data, Common.GzipHelper.Gzip(data), "GZIP", "Gzip压缩");

        /// <summary>
        /// Gzip解压
        /// </summary>
        public static string[] PopUnGzip(byte[] data) => PopBytes(data, Common.GzipHelper.UnGzip(data), "UGZIP", "Gzip解压");

        static string[] PopBytes(byte[] data, byte[] result, string type, string desc)
        {
            // The value slot stays empty and slot 4 holds the input length. When the gzip helper
            // returns null, the content slot holds the conversion-failure text instead of data.
            return new string[] { RawDataFormat(data), "", result == null ? "转换异常" : RawDataFormat(result), type, data.Length.ToString(), desc };
        }

        /// <summary>
        /// The whole IP database file, loaded by GetIPLoaction and never reloaded, so a file
        /// replaced while running is not seen.
        /// </summary>
        private static byte[] ipData;

        /// <summary>
        /// 从本地IP库(17mon格式, Config.IPLocationFilePath)查询IPv4地址的位置; 库文件不存在时返回空串。
        /// 文件头4字节(大端)为索引区长度, 其后256个首字节索引(小端), 再后每8字节一条:
        /// 段末IP(大端)、数据偏移(3字节小端)、数据长度; 数据为以Tab分隔的 国家/省/市。
        /// </summary>
        public static string GetIPLoaction(string ip)
        {
            if (ipData == null)
            {
                if (!File.Exists(Config.IPLocationFilePath)) return "";
                ipData = File.ReadAllBytes(Config.IPLocationFilePath);
            }
            // IPAddress.Parse throws a FormatException on text that is not an address.
            byte[] b = IPAddress.Parse(ip).GetAddressBytes();
            uint val = BigEndian(b, 0);
            int offset = (int)BigEndian(ipData, 0);
            // The first-byte index entry, a little-endian int at 4 + 4*b[0], is a record number.
            // Records start after the 4-byte header and the 1024-byte index and take 8 bytes each,
            // so entry 10 gives i = 10*8 + 1028 = 1108. The record area ends 1024 bytes before
            // offset.
            for (int i = BitConverter.ToInt32(ipData, 4 + b[0] * 4) * 8 + 1024 + 4; i < offset - 1024; i += 8)
            {
                // The first record whose end IP is not below the target is taken as the range that
                // holds it.
                if (BigEndian(ipData, i) >= val)
                {
                    // For example, an offset of 5000 and stored bytes 00 01 00 (256) give pos =
                    // 5000 + 256 - 1024 = 4232.
                    int pos = offset + (ipData[i + 4] | ipData[i + 5] << 8 | ipData[i + 6] << 16) - 1024;
                    string[] f = Encoding.UTF8.GetString(ipData, pos, ipData[i + 7]).Split('\t');
                    // Country is the first tab field. The rest are deduplicated and joined with no
                    // separator, so a city named like its province appears once.
                    return new IPLocaModle { IP = ip, Country = f[0], Area = string.Join("", f.Skip(1).Distinct()) }.Location;
                }
            }
            // Also returned when no record's end IP reaches the target.
            return "";
        }

        /// <summary>
        /// For example, the bytes 01 02 03 04 give 0x01020304.
        /// </summary>
        static uint BigEndian(byte[] d, int i) => (uint)(d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]);
    }
}
