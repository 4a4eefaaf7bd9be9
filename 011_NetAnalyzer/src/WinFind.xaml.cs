/*
 * Runs the packet search window. Five radio buttons pick a search type numbered 0 to 4 (number,
 * protocol, address, port, content). A query starts from the button or the Enter key in a hosted
 * WinForms text box and calls findpacketHandler with that number and the text. Each radio check
 * also sets the same index on an optional external combo box. Suggestions are rebuilt for the
 * current type whenever the mouse enters the box. IsClosed tracks whether the window is showing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WINDOWSEVENTS = System.Windows.Forms;
using WINDOWS = System.Windows;
using DRAWING = System.Drawing;
using NetAnalyzer.Unitls;
using NetAnalyzer.Core;
using Fluent;

namespace NetAnalyzer
{
    /// <summary>
    /// WinFind.xaml 的交互逻辑
    /// </summary>
    public partial class WinFind : Fluent.RibbonWindow
    {
        /// <summary>
        /// The getter returns the number of the first checked radio button in the order listed, or
        /// -1 if none is checked. The setter ignores any value outside 0–4. Setting it checks a
        /// radio button, which fires that button's Checked handler and so updates comType as well.
        /// </summary>
        public int typeIndex
        {
            get
            {
                if (radId.IsChecked.Value) return 0;
                else if (radProtocol.IsChecked.Value) return 1;
                else if (radAddress.IsChecked.Value) return 2;
                else if (radPort.IsChecked.Value) return 3;
                else if (radKeys.IsChecked.Value) return 4;
                else return -1;
            }
            set
            {
                switch (value)
                {
                    case 0: radId.IsChecked = true; break;
                    case 1: radProtocol.IsChecked = true; break;
                    case 2: radAddress.IsChecked = true; break;
                    case 3: radPort.IsChecked = true; break;
                    case 4: radKeys.IsChecked = true; break;
                }
            }
        }

        /// <summary>
        /// This must be assigned by the owner before a query runs; both query paths invoke it
        /// without a null check.
        /// </summary>
        public FindPacketHandler findpacketHandler;
        /// <summary>
        /// True from construction until Loaded, and true again once the window has closed.
        /// </summary>
        public bool IsClosed;
        /// <summary>
        /// This combo box is optional; when it is null the radio handlers skip the sync.
        /// </summary>
        public WINDOWSEVENTS.ToolStripComboBox comType;
        public WinFind()
        {
            IsClosed = true;
            InitializeComponent();
            //设置查找文本框自动提示
            this.txtSearch.AutoCompleteMode = WINDOWSEVENTS.AutoCompleteMode.SuggestAppend;
            this.txtSearch.AutoCompleteSource = WINDOWSEVENTS.AutoCompleteSource.CustomSource;
            this.txtSearch.MouseEnter += new EventHandler(txtSearch_MouseEnter);
            this.txtSearch.KeyDown += new WINDOWSEVENTS.KeyEventHandler(txtSearch_KeyDown);

            //设置控件主题
            this.txtSearch.BackColor = ConvertTools.ColorConvert(Config.Theme.General_Background);
            this.txtSearch.ForeColor = ConvertTools.ColorConvert(Config.Theme.General_Foreground);
            btnQuery.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            btnQuery.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
        }

        #region 窗体下拉框事件
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            //检查输入值的合法性
            if (string.IsNullOrEmpty(this.txtSearch.Text)) return;

            // typeIndex can be -1 here if no radio button is checked, and the handler receives it
            // unchanged.
            this.findpacketHandler.Invoke(this.typeIndex, this.txtSearch.Text);
        }

        private void txtSearch_MouseEnter(object sender, EventArgs e)
        {
            InputLoadAutoSuggest();
        }

        private void txtSearch_KeyDown(object sender, WINDOWSEVENTS.KeyEventArgs e)
        {
            // Only Return starts a search, with the same empty-text guard as the query button.
            if (e.KeyCode == WINDOWSEVENTS.Keys.Return)
            {
                //检查输入值的合法性
                if (string.IsNullOrEmpty(this.txtSearch.Text)) return;

                this.findpacketHandler.Invoke(this.typeIndex, this.txtSearch.Text);
            }
        }
        #endregion

        #region 菜单控件选中事件处理
        /// <summary>
        /// The index follows typeIndex numbering, so the combo box items must be in the same order
        /// as the radio buttons.
        /// </summary>
        private void SelectedComBoxItem(int a)
        {
            if (comType != null)
            {
                comType.SelectedIndex = a;
            }
        }
        private void radId_Checked(object sender, RoutedEventArgs e)
        {
            SelectedComBoxItem(0);
        }
        private void radProtocol_Checked(object sender, RoutedEventArgs e)
        {
            SelectedComBoxItem(1);
        }
        private void radAddress_Checked(object sender, RoutedEventArgs e)
        {
            SelectedComBoxItem(2);
        }
        private void radPort_Checked(object sender, RoutedEventArgs e)
        {
            SelectedComBoxItem(3);
        }
        private void radKeys_Checked(object sender, RoutedEventArgs e)
        {
            SelectedComBoxItem(4);
        }
        #endregion

        #region 函数
        /// <summary>
        /// 在文本输入是加载自动提示
        /// </summary>
        private void InputLoadAutoSuggest()
        {
            // A fresh collection each time stops the previous type's suggestions from lingering.
            // Types 0 and 4 leave it empty, so they get no suggestions. For example, with the
            // address radio checked, typeIndex is 2 and the current address list is loaded.
            WINDOWSEVENTS.AutoCompleteStringCollection source = new WINDOWSEVENTS.AutoCompleteStringCollection();

            switch (typeIndex)
            {
                case 0: break;
                case 1: source.AddRange(AutoSuggest.serachProtocolType); break;
                // ToArray copies the list as it is at this moment; later additions appear at the
                // next mouse entry.
                case 2: source.AddRange(AutoSuggest.addressList.ToArray()); break;
                case 3: source.AddRange(AutoSuggest.portList.ToArray()); break;
                case 4: break;
            }

            this.txtSearch.AutoCompleteCustomSource = source;
        }
        #endregion

        #region 窗体状态获取
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IsClosed = false;
        }

        private void WindFindClosed(object sender, EventArgs e)
        {
            IsClosed = true;
        }

        #endregion
    }
}
