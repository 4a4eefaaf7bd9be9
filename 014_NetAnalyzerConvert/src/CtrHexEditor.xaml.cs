/*
 * Hosts a user control whose layout and behaviour come entirely from its XAML; the constructor
 * only loads that markup.
 */
using Fluent;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Convert
{
    /// <summary>
    /// CtrHexEditor.xaml 的交互逻辑
    /// </summary>
    public partial class CtrHexEditor : UserControl
    {
        /// <summary>
        /// 十六进制转换器
        /// </summary>
        public CtrHexEditor()
        {
            InitializeComponent();
        }
    }
}
