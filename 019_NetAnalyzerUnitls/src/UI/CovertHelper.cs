/*
 * Turns the commands in Config.Cmd.CmdList into WPF controls, either as buttons in a Fluent ribbon
 * group or as submenus of a context menu. Both builders use one static cache that groups the
 * commands by GroupName and is filled on first use while it is empty. Each control keeps the
 * command's FunStr in its Tag and calls the caller's click handler, which can read the sender's
 * Tag to tell the commands apart.
 */
using Fluent;
using NetAnalyzer.Unitls.FileModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace NetAnalyzer.Unitls.UI
{
    public class CovertHelper
    {
        /// <summary>
        /// This cache is shared by all callers. Once it is filled it is not rebuilt, so later
        /// changes to Config.Cmd.CmdList do not appear here.
        /// </summary>
        private static Dictionary<string, List<CmdItemModel>> CmdGroupList = new Dictionary<string, List<CmdItemModel>>();
        private static void IniteGroupList()
        {
            // A group's list is created the first time its name is seen, and commands keep the
            // order in which CmdList yields them.
            foreach (KeyValuePair<string, CmdItemModel> item in Config.Cmd.CmdList)
            {
                if (CmdGroupList.Keys.Contains(item.Value.GroupName))
                {
                    CmdGroupList[item.Value.GroupName].Add(item.Value);
                }
                else
                {
                    CmdGroupList.Add(item.Value.GroupName, new List<CmdItemModel>());
                    CmdGroupList[item.Value.GroupName].Add(item.Value);
                }
            }
        }
        public static void InitConvert(RibbonTabItem host, BitmapImage icon, RoutedEventHandler ClickMethond, string SizeModel = "Middle", int Insertidx = 0)
        {
            RibbonControlSizeDefinition size = new RibbonControlSizeDefinition(SizeModel);
            RibbonGroupBox ConvertSelect = new RibbonGroupBox();
            ConvertSelect.Header = "转换";
            // The box is inserted at Insertidx before any buttons are added. SizeModel, Middle by
            // default, builds one size definition that every button shares.
            host.Groups.Insert(Insertidx, ConvertSelect);
            if (CmdGroupList == null || CmdGroupList.Count == 0)
            {
                IniteGroupList();
            }
            foreach (KeyValuePair<string, List<CmdItemModel>> group in CmdGroupList)
            {
                foreach (CmdItemModel item in group.Value)
                {
                    Fluent.Button cmd = new Fluent.Button();
                    cmd.Header = item.Title;
                    cmd.Icon = icon;
                    cmd.LargeIcon = icon;
                    cmd.SizeDefinition = size;
                    cmd.Tag = item.FunStr;
                    cmd.Click += ClickMethond;
                    ConvertSelect.Items.Add(cmd);
                }
                ConvertSelect.Items.Add(new System.Windows.Controls.Separator());
            }
            // A separator follows every group, so when there is at least one group the last item
            // is always a separator and it is removed here. With no commands the box stays empty.
            if (ConvertSelect.Items.Count > 0)
            {
                ConvertSelect.Items.RemoveAt(ConvertSelect.Items.Count - 1);
            }
        }
        public static void InitConvertMenu(System.Windows.Controls.ContextMenu host, BitmapImage icon, RoutedEventHandler ClickMethond, int Insertidx = 0)
        {
            if (CmdGroupList == null || CmdGroupList.Count == 0)
            {
                IniteGroupList();
            }
            foreach (KeyValuePair<string, List<CmdItemModel>> group in CmdGroupList)
            {
                System.Windows.Controls.MenuItem MenuGroup = new System.Windows.Controls.MenuItem();
                MenuGroup.Header = group.Key;
                foreach (CmdItemModel citem in group.Value)
                {
                    System.Windows.Controls.MenuItem item = new System.Windows.Controls.MenuItem();
                    item.Header = citem.Title;
                    item.Icon = icon;
                    item.Tag = citem.FunStr;
                    item.Click += ClickMethond;
                    item.BorderThickness = new Thickness(0);
                    // Menu items take the Config.Theme menu colours, and the border uses the
                    // background colour.
                    item.Background = new SolidColorBrush(Config.Theme.Menu_Background);
                    item.Foreground = new SolidColorBrush(Config.Theme.Menu_Foreground);
                    item.BorderBrush = new SolidColorBrush(Config.Theme.Menu_Background);
                    MenuGroup.Items.Add(item);
                }
                // Post-increment keeps the groups in cache order from Insertidx onward: with index
                // 0 and two groups they land at 0 and 1, and the separator at 2. The separator is
                // added even when there are no groups.
                host.Items.Insert(Insertidx++, MenuGroup);
            }
            host.Items.Insert(Insertidx++, new System.Windows.Controls.Separator());
        }
    }
}
