/*
 * Opens the separate data-conversion window in one of three ways: empty, preloaded with text, or
 * preloaded with raw bytes. Each call creates a new, independent window, attaches the caller's
 * encoding-change callback, loads any data and then shows the window without blocking.
 */
using System;

namespace NetAnalyzer
{
    public class ConvertManager
    {
        /// <summary>
        /// 转换工具打开
        /// </summary>
        public static void Show(NetAnalyzer.Core.OptionHandler changeEncode)
        {
            NetAnalyzer.Convert.MainWindow main = new NetAnalyzer.Convert.MainWindow();
            main.ChangeEnocde = changeEncode;       //编码变更回调
            // Show is non-modal, so control returns to the caller at once and several conversion
            // windows can be open together.
            main.Show();
        }
        /// <summary>
        /// 转换工具打开(传入文本数据)
        /// </summary>
        /// <param name="text"></param>
        public static void Show(string text, NetAnalyzer.Core.OptionHandler changeEncode)
        {
            NetAnalyzer.Convert.MainWindow main = new NetAnalyzer.Convert.MainWindow();
            main.ChangeEnocde = changeEncode;       //编码变更回调
            // The text is loaded before Show, so the window already holds it when it first
            // appears.
            main.Input(text);
            main.Show();
        }
        /// <summary>
        /// 转换工具打开(传入二进制数据包)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="changeEncode"></param>
        public static void Show(byte[] data, NetAnalyzer.Core.OptionHandler changeEncode)
        {
            NetAnalyzer.Convert.MainWindow main = new NetAnalyzer.Convert.MainWindow();
            main.ChangeEnocde = changeEncode;       //编码变更回调
            main.Print(data);
            main.Show();
        }
    }
}
