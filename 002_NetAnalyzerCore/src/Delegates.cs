/*
 * Declares the callback types that core classes use to reach the UI: status text, capture-state
 * switches, the progress bar, packet search, hex conversion, payload display and opacity.
 */
using System;
using System.Windows.Documents;

namespace NetAnalyzer.Core
{
    public delegate void OptionHandler();
    public delegate void OptionHandlerStr(string msg);
    /// <summary>
    /// PacketFileRead calls this with (true, true) while a file loads and with (false, false) when
    /// it ends.
    /// </summary>
    public delegate void OptionHandlerBool(bool isStart, bool isLockAll);
    //显示进度条 isMaxValue为真时value为最大值
    public delegate void delProgressBar(bool visible, bool isMaxValue, uint value);
    //查找方式 0编号 1协议 2地址 3端口 4内容 5字节
    public delegate void FindPacketHandler(int typeIndex, string info);
    public delegate void ConvertFormShow_hex(byte[] data, OptionHandler callBack);
    public delegate void CvrtRegisterClickHandler(object sender, EventArgs e);
    public delegate void ShowPayloadHandler(Paragraph para);
    public delegate void SetOpacityHandler(double opacity);
}
