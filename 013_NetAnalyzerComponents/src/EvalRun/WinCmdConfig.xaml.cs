/*
 * Ribbon window for editing the saved commands. On load it colours its list and buttons from
 * Config.Theme and fills the list with one CtrCmdItem per entry of Config.Cmd.CmdList. The add,
 * delete and up/down buttons change only the list items, and Config is untouched until SaveCmd
 * rebuilds the command dictionary from the items in list order, swaps it into Config and writes it
 * with Config.SaveCmdLst. Save closes a modal window on success, while Apply saves and leaves the
 * window open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using NetAnalyzer.Components.EvalRun  ;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using Fluent;

namespace NetAnalyzer.Components.EvalRun
{
    /// <summary>
    /// WinCmdConfig.xaml 的交互逻辑
    /// </summary>
    public partial class WinCmdConfig : RibbonWindow
    {
        public WinCmdConfig()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ChangeTheme();
            LoadCmd();
        }
        /// <summary>
        /// 更换主题
        /// </summary>
        private void ChangeTheme()
        {
            this.LstCmd.Background = new SolidColorBrush(Config.Theme.General_Background);
            this.LstCmd.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);

            this.btnApp.Background = btnAdd.Background = btnSave.Background = btnDel.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            this.btnApp.Foreground = btnAdd.Foreground = btnSave.Foreground = btnDel.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            AddNewCmd();
        }

        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            DelCmd();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // WPF only allows DialogResult on a window opened with ShowDialog and throws
            // otherwise. When the window is modeless it stays open after saving; a refused save
            // leaves it open either way.
            if (SaveCmd() && ComponentDispatcher.IsThreadModal)
            {
                this.DialogResult = true;
            }
        }

        private void BtnApp_Click(object sender, RoutedEventArgs e)
        {
            // The one-second confirmation appears only when the save passed, because a refused
            // save has already shown its own tip.
            if (SaveCmd()) NTips.Show(this, "保存成功。", 1000);
            return;
        }
        private void BtnUp_Click(object sender, RoutedEventArgs e)
        {
            ChangeIndex(true);
        }
        private void BtnDown_Click(object sender, RoutedEventArgs e)
        {
            ChangeIndex(false);
        }

        #region 子方法
        /// <summary>
        /// The list is cleared before it is filled, so calling this again discards unsaved edits.
        /// The dictionary key is ignored, and the title is read from each value.
        /// </summary>
        public void LoadCmd()
        {
            LstCmd.Items.Clear();
            foreach (var item in Config.Cmd.CmdList)
            {
                CtrCmdItem ctr = new CtrCmdItem();
                ctr.txtCmdName.Text = item.Value.Title;
                ctr.txtGroupName.Text = item.Value.GroupName;
                ctr.txtCode.Text = item.Value.FunStr;
                LstCmd.Items.Add(ctr);
            }
        }
        public void AddNewCmd()
        {
            // The new item starts with empty fields and is appended last. SaveCmd refuses to save
            // while its name or expression is still blank.
            CtrCmdItem ctr = new CtrCmdItem();
            LstCmd.Items.Add(ctr);
        }
        public void DelCmd()
        {
            CtrCmdItem ctr = LstCmd.SelectedItem as CtrCmdItem; //当前选择的命令
            if (ctr == null)
            {
                NTips.Show(this, "请选择要删除的命令。", 3000);
            }
            else
            {
                // The item is removed only after a Yes answer, and the removal reaches Config only
                // when a save follows.
                if (NMessageBox.Show(this, "是否删除命名：“" + ctr.txtCmdName.Text + "”?", "命令提示", NMessageButton.YesNo) == NDialogResult.Yes)
                {
                    LstCmd.Items.Remove(ctr);
                }
            }
        }
        public bool SaveCmd()
        {
            // The entries are checked into a new list, which replaces Config's only when all of
            // them pass, so a refused save leaves the commands in memory and on disk as they were.
            var cmdList = new SerDictionary<string, Unitls.FileModel.CmdItemModel>();

            //全部添加进去
            foreach (CtrCmdItem ctr in LstCmd.Items)
            {
                // Trim makes a whitespace-only name or expression count as empty, but the
                // untrimmed text is what gets stored. The group name may be empty, and the first
                // failing item aborts the whole save.
                if (string.IsNullOrEmpty(ctr.txtCmdName.Text.Trim()) || string.IsNullOrEmpty(ctr.txtCode.Text.Trim()))
                {
                    NTips.Show(this, "命令：" + ctr.txtCmdName.Text + " 表达式：" + ctr.txtCode.Text + " 为空。", 3000);
                    return false;
                }
                try
                {
                    // The command name is the key. Any exception from Add is shown as a tip and
                    // aborts the save with Config unchanged.
                    cmdList.Add(ctr.txtCmdName.Text, new Unitls.FileModel.CmdItemModel() { Title = ctr.txtCmdName.Text, GroupName = ctr.txtGroupName.Text, FunStr = ctr.txtCode.Text });
                }
                catch (Exception ex)
                {
                    NTips.Show(this, "添加命令：" + ctr.txtCmdName.Text + " 表达式：" + ctr.txtCode.Text + " 异常--" + ex.Message + " 。", 3000);
                    return false;
                }
            }
            // This runs only after every item passed. Items were added in list order, so the order
            // set with the up/down buttons is what gets written.
            Config.Cmd.CmdList = cmdList;
            Config.SaveCmdLst();
            return true;
        }
        /// <summary>
        /// 改变Index
        /// </summary>
        /// <param name="isUp"></param>
        private void ChangeIndex(bool isUp)
        {
            // The index and item are captured before Remove, which can change the selection. With
            // nothing selected, nothing happens.
            int index = this.LstCmd.SelectedIndex;
            object obj = this.LstCmd.SelectedItem;
            if (obj != null)
            {
                if (isUp)  //往上移动
                {
                    if (index == 0)
                    {
                        NTips.Show(this, "已经到达开始", 3000);
                    }
                    else
                    {
                        // Example: with A, B, C and B at index 1 moving up, Remove leaves A, C,
                        // Insert at 0 gives B, A, C, and the selection follows to index 0, so
                        // repeated clicks keep moving the same item.
                        this.LstCmd.Items.Remove(obj);
                        this.LstCmd.Items.Insert(index - 1, obj);
                        this.LstCmd.SelectedIndex = index - 1;    
                    }
                }
                else
                {
                    // At the last index the move is refused with a tip, which also keeps
                    // Insert(index + 1) within the item count.
                    if (index == (this.LstCmd.Items.Count - 1))
                    {
                        NTips.Show(this, "已经到达末尾", 3000);
                    }
                    else
                    {
                        this.LstCmd.Items.Remove(obj);
                        this.LstCmd.Items.Insert(index + 1, obj);
                        this.LstCmd.SelectedIndex = index + 1;    
                    }
                }
            }
        }
        #endregion
    }
}
